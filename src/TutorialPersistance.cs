/// <summary>
/// The player's tutorial stage, kept with Easy Save; a new save starts at t0_None.
/// </summary>
public static class TutorialPersistance
{
    private const string Key = "TutorialProgress";

    /// <summary>
    /// From this stage on the level map stops guiding the player to the first chest and shows its
    /// back button.
    /// </summary>
    public const TutorialProgress StartedBossFight = TutorialProgress.t2_GiftResolved;

    public static TutorialProgress Value
    {
        get { return ES.LoadEnum(Key, TutorialProgress.t0_None); }
    }

    public static void Update(TutorialProgress progress)
    {
        ES.Save(Key, progress);
    }
}
