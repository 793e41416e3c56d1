/*
 * Builds the scrolling row of buttons for one shop tab. FillPanel clears the old buttons and lays
 * out each catalog item left to right as a button with a matching icon. It then moves a spacer to
 * the end of the row. For valuables it first waits, as a coroutine, for the store fetch to finish,
 * showing a loading icon or an error.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Gameplay.Shop;

public class ShopManager : MonoBehaviour
{
    public static ShopManager Instance;
    public UIWidget postScrollViewSpacer;
    public ShopButton magicButtonPrefab;
    public ShopButton permanentButtonPrefab;
    public ShopButton crystalButtonPrefab;
    public ShopButton rubyButtonPrefab;
    public ShopButton specialPackButtonPrefab;
    public List<GameObject> iconTypes;

    public UISprite loadingIcon;
    public UILabel loadingError;

    public void Awake()
    {
        Instance = this;
        loadingIcon.gameObject.SetActive(false);
        loadingError.gameObject.SetActive(false);
    }

    public IEnumerator FillPanel(Transform dynamicTarget, ShopType type)
    {
        loadingIcon.gameObject.SetActive(false);
        loadingError.gameObject.SetActive(false);
        // Running x position in local units; it is passed by ref so each Fill advances it for the
        // next button.
        var positionX = 100;
        dynamicTarget.transform.KillAllChildren<ShopButton>();

        if(type == ShopType.Valuables)
        {
            if(Purchaser.Instance.FetchingState == StoreFetchingState.Fetching)
            {
                loadingIcon.gameObject.SetActive(true);
                while (Purchaser.Instance.FetchingState == StoreFetchingState.Fetching)
                {
                    yield return null;
                }
            }
            // On failure the error shows, but the packs below are still listed.
            if (Purchaser.Instance.FetchingState == StoreFetchingState.Failure)
            {
                loadingIcon.gameObject.SetActive(false);
                loadingError.gameObject.SetActive(true);
            }
            if (Purchaser.Instance.FetchingState == StoreFetchingState.Success)
            {
                loadingIcon.gameObject.SetActive(false);
            }
            // Special packs appear only while the saved one-time purchase flag is false.
            if(!ES.LoadBool("OneTimePackAlreadyPurchased"))
                ItemPricesRepository.GetSpecialPacks().Each(
                    x => Fill(dynamicTarget, x, specialPackButtonPrefab, ref positionX, 190));
            ItemPricesRepository.GetRubyPacks().Each(
                x => Fill(dynamicTarget, x, rubyButtonPrefab, ref positionX, 190));
            ItemPricesRepository.GetCrystalPacks().Each(
                x => Fill(dynamicTarget, x, crystalButtonPrefab, ref positionX, 190));
            
        }
        else if(type == ShopType.Specials)
        {
            // The wider permanent buttons are placed 220 apart, starting 85 further right at 185.
            positionX += 85;
            ItemPricesRepository.GetPermanentItems().Each(
                x => Fill(dynamicTarget, x, permanentButtonPrefab, ref positionX, 220));
        }
        else if(type == ShopType.MagicItems)
        {
            ItemPricesRepository.GetMagicItems().Each(
                x => Fill(dynamicTarget, x, magicButtonPrefab, ref positionX, 190));
        }
        // Puts the spacer 85 before the next free slot: three valuables buttons at 100, 290 and
        // 480 leave positionX at 670 and the spacer at 585.
        postScrollViewSpacer.transform.localPosition = new Vector3(positionX - 85, 0);
    }

    private void Fill(Transform target, BasePurchaseEntity item, ShopButton prefab, ref int positionX, int increase)
    {
        var newItem = Object.Instantiate(prefab);
        newItem.transform.RepositionToParent(target);
        newItem.transform.localPosition = new Vector3(positionX, 62, 0);
        newItem.Init(item);
        positionX += increase;
        SetIcon(item.IconName, newItem);
    }

    private void SetIcon(string iconName, ShopButton parent)
    {
        // First throws if no icon prefab has the item's IconName, so every icon name must exist in
        // iconTypes.
        var prefab = iconTypes.First(y => y.name == iconName);
        var icon = Instantiate(prefab);
        icon.transform.parent = parent.transform;
        icon.transform.localPosition = new Vector3(0, -30, 0);
        icon.transform.localRotation = Quaternion.identity;
        icon.transform.localScale = Vector3.one;
    }
}
