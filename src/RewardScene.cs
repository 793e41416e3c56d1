/*
 * Shows reward progress as a vertical list of slots. Until the player has opened the secret key
 * popup once, it plays an attention animation on that button after a delay. The opened flag is
 * saved through ES, so the nudge stops for good after the first OpenKeyPopup.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class RewardScene : SceneBase
{
    private const string EVER_OPENED_SECRET_KEY_POPUP_KEY = "EVER_OPENED_SECRET_KEY_POPUP";

    public RewardSlot RewardSlotPrefab;
    public UIScrollView ScrollView;
    public TweenScale SecretKeyAttention;
    private Coroutine _secretKeyAttentionCoroutine;

    public override void Opened(object[] freeParams)
    {
        this.ScrollView.transform.KillAllChildren<RewardSlot>();

        // The scroll position is saved and restored around the rebuild so that reopening keeps the
        // user's place.
        var savedPosition = this.ScrollView.transform.localPosition;

        var slots = GameplayRewardsManager.GetAllRewardsProgress().ToArray();

        this.ScrollView.ResetPosition();

        for (var i = 0; i < slots.Length; i++)
        {
            var slot = Object.Instantiate(this.RewardSlotPrefab);
            // Slots stack downward 100 units apart, so slot 2 sits at y = -200.
            slot.transform.RepositionToParent(this.ScrollView.transform, new Vector3(0, -i * 100));
            slot.Init(slots[i]);
        }

        this.ScrollView.ResetPosition();
        this.ScrollView.transform.localPosition = savedPosition;
        // The clip offset is set to the negated y so the panel's visible area matches the restored
        // position.
        this.ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, -savedPosition.y);

        // A pending nudge from an earlier open is stopped so that two cannot run at once.
        if (this._secretKeyAttentionCoroutine != null)
        {
            this.StopCoroutine(this._secretKeyAttentionCoroutine);
        }

        var everOpened = ES.LoadBool(EVER_OPENED_SECRET_KEY_POPUP_KEY, false);
        if (!everOpened)
        {
            this._secretKeyAttentionCoroutine = this.StartCoroutine(this.SecretKeyAttentionCoroutine());
        }
    }

    public IEnumerator SecretKeyAttentionCoroutine()
    {
        // A realtime wait, so it still elapses if timeScale is 0.
        yield return new WaitForSecondsRealtime(2);

        this.SecretKeyAttention.ResetToBeginning();
        this.SecretKeyAttention.PlayForward();

        this._secretKeyAttentionCoroutine = null;
    }

    public override void Back()
    {
        ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
    }

    public void OpenKeyPopup()
    {
        ES.Save(EVER_OPENED_SECRET_KEY_POPUP_KEY, true);
        GameWidePopupController.Instance.Show("GiftKey");
    }
}
