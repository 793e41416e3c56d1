/// <summary>
/// Sells ice, fire and shock enchantments. Opening the scene refreshes owned counts and price
/// labels. Each Buy method hands its saved purchase-count key and price item to the shared
/// BuyEnchantment popup. GetSkillPrice turns a saved count into a price that starts at 100 and
/// rises by 20 per purchase.
/// </summary>
public class RockSmithScene : SceneBase
{
    /// <summary>
    /// ES keys holding how many times each skill was bought; each is passed to the popup together
    /// with the matching price item.
    /// </summary>
    private const string IceSkillBoughtTimesKey = "IceSkillBoughtTimes";
    private const string FireSkillBoughtTimesKey = "FireSkillBoughtTimes";
    private const string ShockSkillBoughtTimesKey = "ShockSkillBoughtTimes";

    public UILabel IcePriceLabel;
    public UILabel FirePriceLabel;
    public UILabel ShockPriceLabel;

    public UILabel IceAmountLabel;
    public UILabel FireAmountLabel;
    public UILabel ShockAmountLabel;

    public override void Opened(object[] freeParams)
    {
        this.RefreshSkills();
    }

    public override void Back()
    {
        ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
    }

    public static int GetSkillPrice(InventoryItemType type)
    {
        string keyToUse = null;

        if (type == InventoryItemType.Skill_Ice)
        {
            keyToUse = IceSkillBoughtTimesKey;
        }

        if (type == InventoryItemType.Skill_Fire)
        {
            keyToUse = FireSkillBoughtTimesKey;
        }

        if (type == InventoryItemType.Skill_Shock)
        {
            keyToUse = ShockSkillBoughtTimesKey;
        }

        // Example: 3 earlier purchases give 3 * 20 + 100 = 160, and with no saved count the price
        // is 100.
        var boughtTimes = ES.LoadInt(keyToUse, 0);
        return boughtTimes * 20 + 100;
    }

    /// <summary>
    /// Labels are read from the inventory and the price repository, so calling this again shows the
    /// current counts and prices.
    /// </summary>
    public void RefreshSkills()
    {
        this.IceAmountLabel.text = InventoryManager.GetOwnedCount(InventoryItemType.Skill_Ice).ToString();
        this.IcePriceLabel.text = ItemPricesRepository.SkillIce.PricesToString();

        this.FireAmountLabel.text = InventoryManager.GetOwnedCount(InventoryItemType.Skill_Fire).ToString();
        this.FirePriceLabel.text = ItemPricesRepository.SkillFire.PricesToString();

        this.ShockAmountLabel.text = InventoryManager.GetOwnedCount(InventoryItemType.Skill_Shock).ToString();
        this.ShockPriceLabel.text = ItemPricesRepository.SkillShock.PricesToString();
    }

    public void BuyIceSkill()
    {
        GameWidePopupController.Instance.Show("BuyEnchantment",
            new BuyEnchantmentParams(IceSkillBoughtTimesKey, ItemPricesRepository.SkillIce));
    }

    public void BuyFireSkill()
    {
        GameWidePopupController.Instance.Show("BuyEnchantment",
            new BuyEnchantmentParams(FireSkillBoughtTimesKey, ItemPricesRepository.SkillFire));
    }

    public void BuyShockSkill()
    {
        GameWidePopupController.Instance.Show("BuyEnchantment",
            new BuyEnchantmentParams(ShockSkillBoughtTimesKey, ItemPricesRepository.SkillShock));
    }
}
