/*
 * Offers to forget all learned skills for a partial refund. InitPopup chooses 80% or, with the
 * Guardian_UntutorFee upgrade, 95% of the crystals and rubies already spent, rounds each amount
 * and lists only the nonzero ones. RefundSkills grants exactly those stored amounts, clears the
 * purchased skills, then reloads the screen.
 */
using UnityEngine;

public class UnlearnSkillsPopup : ParametrisedPopup
{
    public UILabel summary;

    private int crystalsRestored;
    private int rubiesRestored;

    public override void InitPopup(object arg)
    {
        var restoreQuota = 0.8f;
        var description = "Do you want to forget all skills and regain 80% of spent crystals and rubies?"
            + "\n\nYou will forget all skills and get:";

        if (InventoryManager.HasOwned(UpgradeItemType.Guardian_UntutorFee))
        {
            restoreQuota = 0.95f;
            description = "Do you want to forget all skills and regain 95% of spent crystals and rubies?"
            + "\n\nYou will forget all skills and get:";
        }

        // For example, 1234 crystals spent gives 987 at 0.8 (987.2 rounded) and 1172 at 0.95
        // (1172.3 rounded).
        crystalsRestored = Mathf.RoundToInt(
            SkillPriceManager.GetCrystalsAlreadySpent() * restoreQuota);
        rubiesRestored = Mathf.RoundToInt(
            SkillPriceManager.GetRubiesAlreadySpent() * restoreQuota);

        // When both amounts are zero, the summary says "nothing" instead of listing zero amounts.
        if (crystalsRestored == 0 && rubiesRestored == 0)
        {
            description += "\nnothing";
        }
        else
        {
            if (crystalsRestored > 0)
            {
                description += "\n{TC}" + crystalsRestored;
            }

            if (rubiesRestored > 0)
            {
                description += "\n{R}" + rubiesRestored;
            }
        }

        summary.text = description;
    }

    public void Close()
    {
        GameWidePopupController.Instance.Hide();
    }

    /// <summary>
    /// Uses the amounts computed when the popup opened, so spending after that is not reflected.
    /// The refund is granted before the skills are cleared and the screen reloads.
    /// </summary>
    public void RefundSkills()
    {
        InventoryManager.GrantItems(InventoryItemType.Crystal, crystalsRestored, true);
        InventoryManager.GrantItems(InventoryItemType.Ruby, rubiesRestored, true);
        SkillPriceManager.ClearPurchasedSkills();
        ScreenManager.Instance.Reload();
        GameWidePopupController.Instance.Hide();
    }
}
