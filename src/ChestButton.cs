/*
 * Drives one chest entry on the level map. Init sets the colors, ribbon, sprite and position tween
 * from two facts: whether LevelsManager reports the chest unlocked and whether info.IsDone says it
 * is already claimed. Clicked acts only on unlocked chests. On the first click it grants the
 * chest's one-time reward and then writes the claimed flag through ChestInfoPersistance, so later
 * clicks and later Init calls treat the chest as done.
 */
using UnityEngine;

public class ChestButton: BaseLevelButton<ChestLevelInfo>
{
    public UISprite ribbon;
    public UISprite chest;
    public UISprite image;
    /// <summary>
    /// Set only in Init, so Clicked depends on Init having run first; until then it stays false.
    /// </summary>
    private bool isGift;

    protected override void Init(ChestLevelInfo info)
    {
        // Any id with this prefix counts as a gift, e.g. OneTimeGift2, while an id such as
        // Boltsmith does not.
        isGift = info.ChestId.StartsWith("OneTimeGift");

        if (LevelsManager.IsUnlocked(info))
            {
                image.color = new Color(0.5f, 0, 0);
                if (info.IsDone)
                {
                    chest.color = new Color(0.4f, 0.28f, 0.28f);
                }
                else
                {
                    chest.color = Color.white;
                }
                // On an unlocked gift the ribbon shows only until it is claimed; the locked branch
                // below always shows it on gifts, dimmed.
                ribbon.gameObject.SetActive(isGift && !info.IsDone);
                ribbon.color = Color.white;
            }
        else
            {
                image.color = new Color(0.1f, 0.1f, 0.1f);
                chest.color = new Color(0.25f, 0.25f, 0.25f);
                ribbon.gameObject.SetActive(isGift);
                ribbon.color = new Color(0.25f, 0.25f, 0.25f);
            }
        
        // The chest animates only while it is both available and unclaimed.
        chest.GetComponent<TweenPosition>().enabled = LevelsManager.IsUnlocked(info) && !info.IsDone;
        chest.spriteName = info.IsDone ? "chestOpened" : "chestClosed";
        // MakePixelPerfect comes after the sprite swap so the size matches the sprite now shown,
        // and the 1.2 scale is set last.
        chest.MakePixelPerfect();
        chest.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        ColorTheLid();
    }

    /// <summary>
    /// IsDone is read fresh from ChestInfoPersistance on each use. Every read in this method before
    /// the Update call still sees the state from before this click.
    /// </summary>
    public void Clicked()
    {
        if (LevelsManager.IsUnlocked(Info))
        {
            if (!isGift)
            {
                // Gift chests skip this popup, since their reward opens its own SpinShield popup.
                // The IsDone passed here is the value from before this click.
                GameWidePopupController.Instance.Show("ContentUnlock", new ContentUnlockPopupParams(Info.UnlockType, Info.IsDone));
            }

            if(!Info.IsDone)
            {
                GrantOneTimeBonus(Info.UnlockType);

                // After this write, later reads of IsDone report the chest as claimed, so the next
                // click takes the else branch instead of granting again.
                ChestInfoPersistance.Get(Info.UnlockType).Update(claimed: true);

                if (Info.UnlockType == ContentUnlockType.Boltsmith)// first chest
                {
                    TutorialPersistance.Update(TutorialProgress.t2_GiftResolved);
                }
            }
	        else
            {
                // Non-gift chests have already reopened the unlock popup above, so only gifts need
                // this message.
                if (isGift)
                {
                    GameWidePopupController.Instance.Show("MessageBox", "This chest contained high quality rewards wheel. It is now empty, no matter how deep you check.");
                }
            }
        }
    }

    /// <summary>
    /// Each unlock type matches at most one branch, and a type without a branch grants nothing.
    /// Boltsmith adds its items straight away. Each of the three gifts passes a list of eight
    /// grants and ScreenManager.Instance.Reload as the callback to the SpinShield popup.
    /// </summary>
    private void GrantOneTimeBonus(ContentUnlockType type)
    {
        // Bonus for the boltsmith at the end of tutorial.
        if (type == ContentUnlockType.Boltsmith)
        {
            InventoryManager.GrantItems(InventoryItemType.Skill_Fire, 2, false);
            InventoryManager.GrantItems(InventoryItemType.Skill_Shock, 2, false);
            InventoryManager.GrantItems(InventoryItemType.Skill_Ice, 2, false);

            return;
        }

        if (type == ContentUnlockType.OneTimeGift1)
        {
            // All three gift tiers keep the same slot order and raise the counts with each tier;
            // OneTimeGift1 has Magic_2 in the slot where the later tiers have Ruby.
            ItemGrant[] itemGrants = { new ItemGrant(InventoryItemType.Magic_5, 2, true), new ItemGrant(InventoryItemType.Skill_Fire, 3, true), new ItemGrant(InventoryItemType.Magic_3, 3, true), new ItemGrant(InventoryItemType.Skill_Ice, 3, true), new ItemGrant(InventoryItemType.Crystal, 2500, true), new ItemGrant(InventoryItemType.Magic_2, 4, true), new ItemGrant(InventoryItemType.Skill_Shock, 3, true), new ItemGrant(InventoryItemType.Magic_4, 2, true) };
            SpinShieldPopupParams param = new SpinShieldPopupParams(itemGrants, () =>
                {
                    ScreenManager.Instance.Reload();
                }, "downArrow");
            GameWidePopupController.Instance.Show("SpinShield", param);
            return;
        }

        if (type == ContentUnlockType.OneTimeGift2)
        {
            ItemGrant[] itemGrants = { new ItemGrant(InventoryItemType.Magic_5, 3, true), new ItemGrant(InventoryItemType.Skill_Fire, 4, true), new ItemGrant(InventoryItemType.Magic_3, 4, true), new ItemGrant(InventoryItemType.Skill_Ice, 4, true), new ItemGrant(InventoryItemType.Crystal, 3500, true), new ItemGrant(InventoryItemType.Ruby, 15, true), new ItemGrant(InventoryItemType.Skill_Shock, 4, true), new ItemGrant(InventoryItemType.Magic_4, 3, true) };
            SpinShieldPopupParams param = new SpinShieldPopupParams(itemGrants, () =>
                 {
                     ScreenManager.Instance.Reload();
                 }, "downArrow");
            GameWidePopupController.Instance.Show("SpinShield", param);
            return;
        }

        if (type == ContentUnlockType.OneTimeGift3)
        {
            ItemGrant[] itemGrants = { new ItemGrant(InventoryItemType.Magic_5, 4, true), new ItemGrant(InventoryItemType.Skill_Fire, 5, true), new ItemGrant(InventoryItemType.Magic_3, 4, true), new ItemGrant(InventoryItemType.Skill_Ice, 5, true), new ItemGrant(InventoryItemType.Crystal, 5000, true), new ItemGrant(InventoryItemType.Ruby, 20, true), new ItemGrant(InventoryItemType.Skill_Shock, 5, true), new ItemGrant(InventoryItemType.Magic_4, 4, true) };
            SpinShieldPopupParams param = new SpinShieldPopupParams(itemGrants, () =>
                 {
                     ScreenManager.Instance.Reload();
                 }, "downArrow");
            GameWidePopupController.Instance.Show("SpinShield", param);
            return;
        }
    }
}
