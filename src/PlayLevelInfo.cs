/// <summary>
/// A play level counts as done once any star is stored for its level id.
/// </summary>
public class PlayLevelInfo: LevelInfo
{
    public PlayLevelInfo(WorldLayoutData levelData) : base(levelData.World)
    {
        LevelData = levelData;
    }

    public WorldLayoutData LevelData { get; private set; }
    public override bool IsDone { get { return (LevelStarsPersistance.Get(LevelData.LevelId).StarCount != 0); } }
}
