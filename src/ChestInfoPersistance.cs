/// <summary>
/// Stores a chest's claimed flag under the key Chest_&lt;id&gt;_Claimed, e.g.
/// Chest_OneTimeGift1_Claimed. Get builds an instance from ES.LoadBool with false as the default.
/// Update calls ES.Save under the same key but leaves IsClaimed unchanged, so call Get again to see
/// the new value.
/// </summary>
public class ChestInfoPersistance : BasePersistance
{
    private ChestInfoPersistance(string key, bool claimed) : base(key)
    {
        IsClaimed = claimed;
    }

    public bool IsClaimed { get; private set; }

    public static ChestInfoPersistance Get(int id)
    {
        string key = "Chest_" + id + "_Claimed";
        bool claimed = ES.LoadBool(key, false);
        return new ChestInfoPersistance(key, claimed);
    }

    public static ChestInfoPersistance Get(ContentUnlockType type)
    {
        string key = "Chest_" + type.ToString() + "_Claimed";
        bool claimed = ES.LoadBool(key, false);
        return new ChestInfoPersistance(key, claimed);
    }

    public void Update(bool claimed)
    {
        ES.Save(Key, claimed);
    }
}
