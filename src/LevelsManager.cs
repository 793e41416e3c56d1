/*
 * Builds the level order once from DataManager's list and caches it. A level is unlocked when the
 * entry just before it in that array reports IsDone, so unlocking chains down the list.
 */
using System.Collections.Generic;
using System.Linq;

public class LevelsManager
{
    private static LevelInfo[] _levelInfos;

    public static LevelInfo[] LevelInfos
    {
        get
        {
            // Built on first access and never rebuilt, so the instances stay the same and IndexOf
            // finds them by reference.
            if (_levelInfos == null) _levelInfos = MakeLevelInfos().ToArray();
            return _levelInfos;
        }
    }

	public static IEnumerable<LevelInfo> MakeLevelInfos()
    {
        foreach (var levelData in DataManager.Instance.LevelsList)
        {
            // Only the Chest type becomes a chest entry, with the level id used as the chest id;
            // every other type becomes a play level.
            if (levelData.LevelType == LevelType.Chest.ToString())
            {
                yield return new ChestLevelInfo(levelData.World, levelData.LevelId);
            }
            else
            {
                yield return new PlayLevelInfo(levelData);
            }
        }
    }

    public static bool IsUnlocked(LevelInfo levelInfo)
    {
        int index = System.Array.IndexOf(LevelInfos, levelInfo);

        if (index == 0)
        {
            return true;
        }

        LevelInfo prevLevel = LevelInfos[index - 1];

        return prevLevel.IsDone;
    }

    public static LevelInfo NextLevel(LevelInfo levelInfo)
    {
        int index = System.Array.IndexOf(LevelInfos, levelInfo);

        // The last entry has no next level, so null is returned.
        if (index >= LevelInfos.Length-1)
        {
            return null;
        }

        return LevelInfos[index + 1];
    }
}
