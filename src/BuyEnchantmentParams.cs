/*
 * Bundles a key string and a VirtualPurchaseItem into one object, set once through the
 * constructor.
 */
using UnityEngine;

public class BuyEnchantmentParams
{
    public string boughtTimesKey;
    public VirtualPurchaseItem purchaseItem;
    
    public BuyEnchantmentParams(string boughtTimesKey, VirtualPurchaseItem purchaseItem)
    {
        this.boughtTimesKey = boughtTimesKey;
        this.purchaseItem = purchaseItem;
    }
}
