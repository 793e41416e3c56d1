using UnityEngine;

/// <summary>
/// One gameplay reward on the rewards screen: its progress toward the next tier and, once reached,
/// a claim worth rubies that grow with the tier.
/// </summary>
public class RewardSlot : MonoBehaviour
{
    public UILabel descriptionLabel;
    public UILabel progressLabel;
    public UILabel rewardLabel;
    public GameObject claimButton;
    public GameObject doneMark;

    private GameplayRewardProgress _progress;

    /// <summary>
    /// 5 rubies for the first tier, 5 more for each tier after it.
    /// </summary>
    private int Rubies
    {
        get { return (this._progress.claimedLevel + 2) * 5; }
    }

    public void Init(GameplayRewardProgress progress)
    {
        this._progress = progress;
        this.descriptionLabel.text = progress.meta.description;
        this.progressLabel.text = progress.meta.progressPrefix + ": " + progress.current + "/" + progress.target;
        this.rewardLabel.text = "{R}" + this.Rubies;
        this.rewardLabel.gameObject.SetActive(progress.state != GameplayReward.State.Done);
        this.claimButton.SetActive(progress.state == GameplayReward.State.Unclaimed);
        this.doneMark.SetActive(progress.state == GameplayReward.State.Done);
    }

    /// <summary>
    /// The claim button: claims the reached tier once, then the screen reloads with the next tier.
    /// </summary>
    public void Claim()
    {
        if (this._progress.state != GameplayReward.State.Unclaimed)
        {
            return;
        }

        this._progress.state = GameplayReward.State.Progressing;
        GameplayRewardsManager.IncrementLevelClaimed(this._progress.meta.type);
        InventoryManager.GrantItems(InventoryItemType.Ruby, this.Rubies, true);
        ScreenManager.Instance.Reload();
    }
}
