/*
 * Builds the shop's catalogue as purchase entries, each pairing a grant (an item amount or a
 * permanent upgrade) with one or more item prices made by the small cost helpers. Most entries are
 * static readonly and built once with the type, but skill entries are rebuilt on every read so
 * their crystal price follows RockSmithScene.GetSkillPrice. The rubyGrants table, keyed by
 * Purchaser's product ids, feeds both the ruby packs and the starter pack. The getters hand the
 * entries to the shop UI, and GetPermanentItems asks SpecialOfferManager which Superior upgrade,
 * if any, to list at its discounted price.
 */
using System.Collections.Generic;

/// <summary>
/// The shop's catalogue. Magic items and crystal packs cost rubies, guardians cost crystals and
/// magic items, Superior upgrades cost rubies, ruby packs cost real money.
/// </summary>
public static class ItemPricesRepository
{
    static ItemCost Crystals(int amount) { return new ItemCost(InventoryItemType.Crystal, amount); }
    static ItemCost Rubies(int amount) { return new ItemCost(InventoryItemType.Ruby, amount); }
    /// <summary>
    /// Any item type is accepted here, but BaseItemCost.ToString turns the type's distance from
    /// Magic_1 into the label token, so only Magic_1 to Magic_5 give the {M1} to {M5} labels.
    /// </summary>
    static ItemCost Magic(InventoryItemType type, int amount) { return new ItemCost(type, amount); }

    const string MagicDescription = "An offering that Forest Spirits accept as part of their hire.";

    /// <summary>
    /// Each magic entry grants 3 of its item, as a non-mighty grant, and its icon name matches the
    /// item type's name; for example, 3 Acorns cost 10 rubies.
    /// </summary>
    public static readonly VirtualPurchaseItem Magic1 = new VirtualPurchaseItem("Acorn", MagicDescription, "Magic_1",
        new ItemGrant(InventoryItemType.Magic_1, 3, false), Rubies(10));
    public static readonly VirtualPurchaseItem Magic2 = new VirtualPurchaseItem("Feather", MagicDescription, "Magic_2",
        new ItemGrant(InventoryItemType.Magic_2, 3, false), Rubies(20));
    public static readonly VirtualPurchaseItem Magic3 = new VirtualPurchaseItem("Mushroom", MagicDescription, "Magic_3",
        new ItemGrant(InventoryItemType.Magic_3, 3, false), Rubies(30));
    public static readonly VirtualPurchaseItem Magic4 = new VirtualPurchaseItem("Amber", MagicDescription, "Magic_4",
        new ItemGrant(InventoryItemType.Magic_4, 3, false), Rubies(50));
    public static readonly VirtualPurchaseItem Magic5 = new VirtualPurchaseItem("Moonstone", MagicDescription, "Magic_5",
        new ItemGrant(InventoryItemType.Magic_5, 3, false), Rubies(80));

    /// <summary>
    /// Larger packs give more crystals per ruby: A gives 500 / 20 = 25, B gives 2000 / 70 ≈ 28.6,
    /// and C gives 5000 / 150 ≈ 33.3.
    /// </summary>
    public static readonly VirtualPurchaseItem CrystalsPackA = new VirtualPurchaseItem("Crystal Pouch", "500 crystals for skills and guardians.",
        "CrystalsPackA", new ItemGrant(InventoryItemType.Crystal, 500, false), Rubies(20));
    public static readonly VirtualPurchaseItem CrystalsPackB = new VirtualPurchaseItem("Crystal Sack", "2000 crystals for skills and guardians.",
        "CrystalsPackB", new ItemGrant(InventoryItemType.Crystal, 2000, false), Rubies(70));
    public static readonly VirtualPurchaseItem CrystalsPackC = new VirtualPurchaseItem("Crystal Chest", "5000 crystals for skills and guardians.",
        "CrystalsPackC", new ItemGrant(InventoryItemType.Crystal, 5000, false), Rubies(150));

    /// <summary>
    /// Skill charges are built on every read: their crystal price grows with each purchase
    /// (RockSmithScene.GetSkillPrice).
    /// </summary>
    public static VirtualPurchaseItem SkillFire
    {
        get { return Skill("Fire Enchantment", "One use of the fire skill: for a while your bolts set enemies on fire.", InventoryItemType.Skill_Fire); }
    }

    public static VirtualPurchaseItem SkillIce
    {
        get { return Skill("Ice Enchantment", "One use of the ice skill: for a while your bolts freeze and slow enemies.", InventoryItemType.Skill_Ice); }
    }

    public static VirtualPurchaseItem SkillShock
    {
        get { return Skill("Shock Enchantment", "One use of the shock skill: for a while your bolts shock enemies and the shock jumps to others.", InventoryItemType.Skill_Shock); }
    }

    static VirtualPurchaseItem Skill(string name, string description, InventoryItemType type)
    {
        // The item type's enum name doubles as the icon name. Each purchase grants one charge,
        // priced in crystals at whatever GetSkillPrice returns at the moment the property is read.
        return new VirtualPurchaseItem(name, description, type.ToString(), new ItemGrant(type, 1, false), Crystals(RockSmithScene.GetSkillPrice(type)));
    }

    /// <summary>
    /// The full-price and discounted entries share these texts, so both listings of an upgrade read
    /// the same.
    /// </summary>
    const string WealthDescription = "Every battle result gets a wealth star: twice the collected crystals on top.";
    const string SupplyDescription = "Start every battle with twice as many bolts and shields.";
    const string RewardWheelDescription = "Every reward wheel grants twice as much.";

    /// <summary>
    /// The full-price entries are private and reach the shop only through GetPermanentItems.
    /// </summary>
    static readonly VirtualPurchaseUpgrade SuperiorWealth = new VirtualPurchaseUpgrade("Superior Wealth", WealthDescription,
        "shopSpecWealth", UpgradeItemType.SuperiorWealth, Rubies(300));
    static readonly VirtualPurchaseUpgrade SuperiorSupply = new VirtualPurchaseUpgrade("Superior Supply", SupplyDescription,
        "shopSpecSupplies", UpgradeItemType.SuperiorSupply, Rubies(300));
    static readonly VirtualPurchaseUpgrade SuperiorRewardWheel = new VirtualPurchaseUpgrade("Superior Reward Wheel", RewardWheelDescription,
        "shopSpecWheel", UpgradeItemType.SuperiorRewardWheel, Rubies(200));

    /// <summary>
    /// Each discounted entry has the same icon and UpgradeItemType as its full-price twin, so
    /// buying either one grants the same upgrade. Only the class and the price differ: 300 becomes
    /// 150 rubies, and 200 becomes 100.
    /// </summary>
    public static readonly VirtualPurchaseUpgrade SuperiorWealthDiscount = new VirtualPurchaseDiscountedUpgrade("Superior Wealth", WealthDescription,
        "shopSpecWealth", UpgradeItemType.SuperiorWealth, Rubies(150));
    public static readonly VirtualPurchaseUpgrade SuperiorSupplyDiscount = new VirtualPurchaseDiscountedUpgrade("Superior Supply", SupplyDescription,
        "shopSpecSupplies", UpgradeItemType.SuperiorSupply, Rubies(150));
    public static readonly VirtualPurchaseUpgrade SuperiorRewardWheelDiscount = new VirtualPurchaseDiscountedUpgrade("Superior Reward Wheel", RewardWheelDescription,
        "shopSpecWheel", UpgradeItemType.SuperiorRewardWheel, Rubies(100));

    /// <summary>
    /// The upgrade's enum name becomes the icon name. The params array lets a guardian carry
    /// several costs: the last two guardians list crystals plus two kinds of magic item.
    /// </summary>
    static VirtualPurchaseUpgrade Guardian(string name, string description, UpgradeItemType type, params BaseItemCost[] prices)
    {
        return new VirtualPurchaseUpgrade(name, description, type.ToString(), type, prices);
    }

    /// <summary>
    /// Listed from the cheapest.
    /// </summary>
    static readonly VirtualPurchaseUpgrade[] Guardians =
    {
        Guardian("George", "A poet spirit who sits by your ballista and shares a verse at the start of every battle.",
            UpgradeItemType.Guardian_George, Crystals(300), Magic(InventoryItemType.Magic_1, 1)),
        Guardian("Spirit of Sight", "A laser sight on your ballista shows where your bolts fly, up to the first thing in their way.",
            UpgradeItemType.Guardian_Laser, Crystals(500), Magic(InventoryItemType.Magic_1, 2)),
        Guardian("Spirit of Timber", "The first heavy bolt of every battle breaks through the first tree in its way.",
            UpgradeItemType.Guardian_TreeBuster, Crystals(1000), Magic(InventoryItemType.Magic_2, 2)),
        Guardian("Spirit of Memory", "Untutor gives back 95% of the crystals and rubies spent on skills instead of 80%.",
            UpgradeItemType.Guardian_UntutorFee, Crystals(1500), Magic(InventoryItemType.Magic_2, 3)),
        Guardian("Spirit of Return", "After a bolt misses, every bolt that misses in the next 5 seconds comes back.",
            UpgradeItemType.Guardian_BoltInsurance, Crystals(2000), Magic(InventoryItemType.Magic_3, 2)),
        Guardian("Spirit of Shelter", "When an enemy gets through, your shield may hold: 2% chance for every shield left.",
            UpgradeItemType.Guardian_ShieldDodgeChance, Crystals(3000), Magic(InventoryItemType.Magic_3, 3)),
        Guardian("Spirit of the Earth", "Lays mines along the path in every battle; each blows up under the first enemy to reach it.",
            UpgradeItemType.Guardian_Minefield, Crystals(4000), Magic(InventoryItemType.Magic_4, 2)),
        Guardian("Spirit of Time", "When an enemy nears the end of the path, time slows down for 20 seconds, once a battle.",
            UpgradeItemType.Guardian_SlowMo, Crystals(5000), Magic(InventoryItemType.Magic_4, 3)),
        Guardian("Spirit of Mischief", "A Healer's heal may hurt the enemies around it instead.",
            UpgradeItemType.Guardian_HealerInverseChance, Crystals(6000), Magic(InventoryItemType.Magic_5, 2)),
        Guardian("Spirit of Plunder", "Bosses give twice as many crystals.",
            UpgradeItemType.Guardian_BossDoubleRewards, Crystals(8000), Magic(InventoryItemType.Magic_5, 3)),
        Guardian("Spirit of Might", "Bolts deal 2% more damage for every bolt you have.",
            UpgradeItemType.Guardian_BoltDamageIncrease, Crystals(10000), Magic(InventoryItemType.Magic_4, 2), Magic(InventoryItemType.Magic_5, 4)),
        Guardian("Spirit of Thrift", "Scrambly invests your rubies: every day you get rubies, more the more you own.",
            UpgradeItemType.Guardian_Bank, Crystals(15000), Magic(InventoryItemType.Magic_3, 5), Magic(InventoryItemType.Magic_5, 5)),
    };

    /// <summary>
    /// Rubies granted by each store product, the one-time pack's included (its extras are granted
    /// by Purchaser).
    /// </summary>
    public static Dictionary<string, ItemGrant> rubyGrants = new Dictionary<string, ItemGrant>
    {
        { Purchaser.rubyPackA, new ItemGrant(InventoryItemType.Ruby, 50, false) },
        { Purchaser.rubyPackB, new ItemGrant(InventoryItemType.Ruby, 150, false) },
        { Purchaser.rubyPackC, new ItemGrant(InventoryItemType.Ruby, 400, false) },
        { Purchaser.rubyPackD, new ItemGrant(InventoryItemType.Ruby, 1000, false) },
        { Purchaser.rubyPackE, new ItemGrant(InventoryItemType.Ruby, 2500, false) },
        { Purchaser.rubyPackOneTime, new ItemGrant(InventoryItemType.Ruby, 100, false) },
    };

    /// <summary>
    /// The id must be a key of rubyGrants, or the indexer throws KeyNotFoundException. The
    /// description comes from the grant, so rubyPackC gives "400 rubies.", and all packs share the
    /// "RubyPack" icon.
    /// </summary>
    static CashPurchaseItem RubyPack(string name, string id)
    {
        return new CashPurchaseItem(name, rubyGrants[id].Amount + " rubies.", "RubyPack", id, rubyGrants[id]);
    }

    public static IEnumerable<VirtualPurchaseItem> GetMagicItems()
    {
        // A new array is returned on each call, in the order Magic1 to Magic5.
        return new[] { Magic1, Magic2, Magic3, Magic4, Magic5 };
    }

    public static IEnumerable<VirtualPurchaseItem> GetCrystalPacks()
    {
        return new[] { CrystalsPackA, CrystalsPackB, CrystalsPackC };
    }

    /// <summary>
    /// The Superior upgrades; while the special offer runs, its upgrade is listed at the offer's price.
    /// </summary>
    public static IEnumerable<VirtualPurchaseUpgrade> GetPermanentItems()
    {
        // Fresh arrays are built on each call, so the swap below lasts only for this call; once
        // the offer ends, the next call lists full prices again.
        var items = new[] { SuperiorWealth, SuperiorSupply, SuperiorRewardWheel };
        var discounts = new[] { SuperiorWealthDiscount, SuperiorSupplyDiscount, SuperiorRewardWheelDiscount };
        // For example, while a SuperiorSupply offer runs, offered is 1, so the list becomes Wealth
        // at 300, Supply at 150 and Reward Wheel at 200.
        if (SpecialOfferManager.IsOfferActive())
        {
            // Both arrays follow UpgradeItemType's numbers: SuperiorWealth 0, Supply 1, RewardWheel 2.
            var offered = (int)SpecialOfferManager.GetOfferType();
            items[offered] = discounts[offered];
        }
        return items;
    }

    public static IEnumerable<VirtualPurchaseUpgrade> GetGuardianItems()
    {
        // Unlike the other getters, this one returns the stored array itself, the same instance on
        // every call, rather than a new one.
        return Guardians;
    }

    /// <summary>
    /// From the smallest pack to the largest.
    /// </summary>
    public static IEnumerable<CashPurchaseItem> GetRubyPacks()
    {
        // The packs are rebuilt on each call, so their descriptions reflect rubyGrants as it
        // stands at that moment.
        return new[]
        {
            RubyPack("Ruby Handful", Purchaser.rubyPackA),
            RubyPack("Ruby Pouch", Purchaser.rubyPackB),
            RubyPack("Ruby Sack", Purchaser.rubyPackC),
            RubyPack("Ruby Chest", Purchaser.rubyPackD),
            RubyPack("Ruby Vault", Purchaser.rubyPackE),
        };
    }

    public static IEnumerable<CashPurchaseItem> GetSpecialPacks()
    {
        // The description here is fixed text, not built from rubyGrants the way RubyPack builds
        // it, so changing the starter pack's 100 rubies means editing both this text and the table
        // entry.
        return new[]
        {
            new CashPurchaseItem("Starter Pack", "100 rubies, 500 crystals, 3 Acorns and 3 Feathers. Once only.",
                "RubyPackOneTime", Purchaser.rubyPackOneTime, rubyGrants[Purchaser.rubyPackOneTime]),
        };
    }
}
