/*
 * Init stores the purchase entity; the generic subclass casts it to its item type and adds name
 * and price labels.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    protected BasePurchaseEntity baseInfo;

    public virtual void Init(BasePurchaseEntity info)
    {
        baseInfo = info;
    }
}

public class ShopButton<T> : ShopButton
    where T : BasePurchaseEntity
{
    public T Info { get { return (T) baseInfo; } }

    public UILabel name;
    public UILabel price;

    public virtual void Clicked()
    {
    }
}
