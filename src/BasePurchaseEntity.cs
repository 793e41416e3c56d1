using System.Collections;
using System.Linq;

/// <summary>
/// Something the shop sells. Prices holds BaseItemCost entries, all of which are charged.
/// </summary>
public abstract class BasePurchaseEntity
{
    public string Name { get; private set; }
    public string Description { get; private set; }
    public string IconName { get; private set; }
    public IEnumerable Prices { get; private set; }

    protected BasePurchaseEntity(string name, string description, string iconName, BaseItemCost[] prices)
    {
        Name = name;
        Description = description;
        IconName = iconName;
        Prices = prices;
    }

    /// <summary>
    /// The prices one after another, e.g. "{TC}500 {M1}2".
    /// </summary>
    public virtual string PricesToString()
    {
        return string.Join(" ", Prices.OfType<BaseItemCost>().Select(x => x.ToString()));
    }
}
