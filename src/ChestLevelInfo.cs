/*
 * Chest entry: the id must name a ContentUnlockType member, or Enum.Parse throws. IsDone rereads
 * the claimed flag on every access.
 */
using System;

public class ChestLevelInfo: LevelInfo
{
    public ChestLevelInfo(int world, string chestId) : base(world)
    {
        ChestId = chestId;
        UnlockType = (ContentUnlockType)Enum.Parse(typeof(ContentUnlockType), chestId);
    }

    public ContentUnlockType UnlockType { get; set; }
    public string ChestId { get; private set; }
    public override bool IsDone { get { return ChestInfoPersistance.Get(UnlockType).IsClaimed; } }
}
