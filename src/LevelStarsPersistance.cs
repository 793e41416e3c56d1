/*
 * Stores a level's three stars as bit flags under Level_<id>_Stars: victory is 1, accuracy 2 and
 * flawless 4. Get decodes the int from ES.LoadInt, which defaults to 0, and counts the set flags
 * into StarCount; for example, 5 means victory plus flawless, so StarCount is 2. Update ORs the
 * new results with the loaded ones, so a star once earned stays set.
 */
using System.Linq;

public class LevelStarsPersistance: BasePersistance
{
    private LevelStarsPersistance(string key, bool victory, bool accuracy, bool flawless) : base(key)
    {
        VictoryStar = victory;
        AccuracyStar = accuracy;
        FlawlessStar = flawless;
        if (VictoryStar) StarCount++;
        if (AccuracyStar) StarCount++;
        if (FlawlessStar) StarCount++;
    }

    public bool VictoryStar { get; private set; }
    public bool AccuracyStar { get; private set; }
    public bool FlawlessStar { get; private set; }
    public int StarCount { get; private set; }

    public static LevelStarsPersistance Get(string id)
    {
        string key = "Level_" + id + "_Stars";
        int flags = ES.LoadInt(key, 0);
        bool victory = (flags & 1) != 0;
        bool accuracy = (flags & 2) != 0;
        bool flawless = (flags & 4) != 0;

        return new LevelStarsPersistance(key, victory, accuracy, flawless);
    }

    public void Update(bool victory, bool accuracy, bool flawless)
    {
        int flags = 0;
        if (victory || VictoryStar) flags |= 1;
        if (accuracy || AccuracyStar) flags |= 2;
        if (flawless || FlawlessStar) flags |= 4;

        // The instance keeps its old flags; call Get again to read what was saved.
        ES.Save(Key, flags);
    }

    /// <summary>
    /// Only play levels are summed; OfType skips chest entries.
    /// </summary>
    public static int TotalEarnedStars()
    {
        return LevelsManager.LevelInfos
            .OfType<PlayLevelInfo>()
            .Sum(x => Get(x.LevelData.LevelId).StarCount);
    }
}
