/*
 * Hosts the skill tree and its one-time guided tutorial. Opening rebuilds the skill buttons. At
 * the gift-resolved stage, opening also clears purchased skills, shows the dark mask and runs
 * Tutorial. Tutorial scripts the pet's moves and lines, grants a crystal gift, waits for a first
 * purchase through SkillJustPurchased, then saves the blocking-tutorials-done stage. Until that
 * stage is saved, the back button is hidden and Back does nothing. Untutor either opens the
 * unteach popup once its chest is claimed or plays a short timed speech.
 */
using System.Collections;
using GameAnalyticsSDK;
using UnityEngine;

public class SkillTreeScene : SceneBase
{
    public Transform skillPanel;
    public SkillDescriptionPanel SkillDescriptionPanel;

    public GameObject tutorialPopup;
    public BoxCollider2D tutorialCollider;
    public UITexture darkMask;
    public MascottController pet;

    public TweenScale untutorTextBox;
    public UILabel untutorDialogue;

    public GameObject BackButton;

    /// <summary>
    /// Set in Awake so other scripts can reach this scene, for example to call SkillJustPurchased.
    /// </summary>
    public static SkillTreeScene Instance;

    public void Awake()
    {
        Instance = this;
    }

    public void ReInitButtons()
    {
        SkillsManager.Instance.FillPanel(this.skillPanel.transform);
    }

    public override void Opened(object[] freeParams)
    {
        if (TutorialPersistance.Value == TutorialProgress.t2_GiftResolved)
        {
            // At this stage purchased skills are cleared before the buttons are built, so the
            // tutorial starts from an empty tree.
            SkillPriceManager.ClearPurchasedSkills();
        }

        this.ReInitButtons();

        // Compares stages as ints, relying on the tutorial stages being declared in progress
        // order.
        this.BackButton.SetActive((int)TutorialPersistance.Value >= (int)TutorialProgress.t3_BlockingTutorialsDone);
        if (TutorialPersistance.Value == TutorialProgress.t2_GiftResolved)
        {
            // The mask is active but nearly invisible at first; later steps fade it in and out.
            this.darkMask.alpha = 0.01f;
            this.darkMask.cachedGameObject.SetActive(true);
            this.tutorialPopup.SetActive(true);
            this.StartCoroutine(this.Tutorial());
        }
        else
        {
            this.darkMask.cachedGameObject.SetActive(false);
            this.tutorialPopup.SetActive(false);
        }
    }

    /// <summary>
    /// Set by SkillJustPurchased and polled by WaitForSkillPurchased.
    /// </summary>
    private bool anySkillPurchased;

    public void SkillJustPurchased()
    {
        this.anySkillPurchased = true;
    }

    IEnumerator WaitForSkillPurchased()
    {
        // Cleared on entry so that a purchase made before the wait began does not end it.
        this.anySkillPurchased = false;
        while (!this.anySkillPurchased)
        {
            // Checks the flag once per frame.
            yield return null;
        }
    }

    public IEnumerator Tutorial()
    {
        // The pet is placed at a fixed start point and then moved with a duration of 3.
        this.pet.TeleportTo(new Vector2(-255, 337));
        this.tutorialCollider.enabled = true;
        yield return this.pet.WaitForReposition(-200, -150, 3, UITweener.Method.EaseOut);
        yield return this.pet.WaitForOpenTextBox("[251806]This is skill maze. It allows you to buy and upgrade your skills.[-]",
            FaceSprite.faceSarcastic);

        yield return this.pet.WaitForTextTouched();
        yield return this.pet.WaitForTextTouched("[251806]All the skills are quite unique. Some even introduce new mechanics.[-]");
        yield return this.pet.WaitForTextTouched("[251806]Here, I will give you some crystals[-]", FaceSprite.faceDispleased);
        yield return this.pet.WaitForCloseTextBox();

        // The coroutine does not wait for the gift popup to close before moving the pet on.
        GameWidePopupController.Instance.Show("GiftReceived", new[] { "x", "A selfless gift from Fuzzy.. Who would have thought.", "100C" });

        yield return this.pet.WaitForReposition(300, 200, 3, UITweener.Method.EaseInOut);

        yield return this.pet.WaitForOpenTextBox("[251806]Choose one of the available skills and buy it[-]", FaceSprite.faceSarcastic);

        // The mask is hidden only for the purchase step and shown again once a skill is bought.
        this.darkMask.cachedGameObject.SetActive(false);

        yield return this.WaitForSkillPurchased();

        this.darkMask.cachedGameObject.SetActive(true);

        yield return this.pet.WaitForCloseTextBox();
        yield return this.pet.WaitForOpenTextBox("[251806]That was not a bad choice.[-]");
        yield return this.pet.WaitForTextTouched();
        yield return
            this.pet.WaitForTextTouched(
                "[251806]After you buy a skill all inactive ones connected to it became available for purchase.[-]");

        yield return
            this.pet.WaitForTextTouched("[251806]You can also upgrade skills you already bought to increase their power.[-]");

        // Progress is saved before the closing lines, so leaving the scene from here on still
        // counts the tutorial as done.
        TutorialPersistance.Update(TutorialProgress.t3_BlockingTutorialsDone);
        GameAnalytics.NewDesignEvent("TutorialComplete");

        this.tutorialCollider.enabled = false;

        this.BackButton.SetActive(true);

        // Fades the mask to 0.8 alpha over 2 seconds and moves it to a fixed spot.
        TweenAlpha.Begin(this.darkMask.gameObject, 2, 0.8f);
        this.darkMask.transform.localPosition = new Vector3(-377, 250);

        yield return
            this.pet.WaitForTextTouched("[251806]That's it. You can go back by clicking this arrow thingy.[-]");

        yield return this.pet.WaitForCloseTextBox();

        // Started without waiting, so the pet moves off while the mask fades and the last line
        // plays.
        this.StartCoroutine(this.pet.WaitForReposition(600, 537, 12, UITweener.Method.EaseInOut));
        TweenAlpha.Begin(this.darkMask.gameObject, 2f, 0f);
        yield return new WaitForSecondsRealtime(.5f);
        yield return this.pet.WaitForOpenTextBox("[251806]Stay alive. I don't want to repeat it with your successor...[-]");
        yield return new WaitForSecondsRealtime(1.5f);
        this.darkMask.cachedGameObject.SetActive(false);
        // The popup stays up 10 seconds after the mask disappears, then closes.
        yield return new WaitForSecondsRealtime(10);

        this.tutorialPopup.SetActive(false);
    }

    public override void Back()
    {
        if ((int)TutorialPersistance.Value >= (int)TutorialProgress.t3_BlockingTutorialsDone)
        {
            ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
        }
    }

    public void OpenTipRanks()
    {
        var message = "Did you know?\n\n"
        + "There are more than 3 ranks for every skill. After unlocking third rank you can augment your skill to DOUBLE it's power!";
        GameWidePopupController.Instance.Show("MessageBox", message);
    }


    /// <summary>
    /// Non-null while the Untutor speech runs, which keeps the speech from starting twice.
    /// </summary>
    private Coroutine _untutorSpeech;

    public void OpenUntutor()
    {
        if (ChestInfoPersistance.Get(ContentUnlockType.Untutor).IsClaimed)
        {
            GameWidePopupController.Instance.Show("UnteachSkills");
        }
        else if (this._untutorSpeech == null)
        {
            this._untutorSpeech = this.StartCoroutine(this.OpenTextBox());
        }
    }

    IEnumerator OpenTextBox()
    {
        yield return this.ShowMessage(4, "[251806]Hi, I'm Untutor.\nI can unteach skills to get your crystals and rubies back.[-]");
        yield return this.ShowMessage(3, "[251806]..Well, at least most of them.[-]");
        yield return this.ShowMessage(3, "[251806]Beat level 13 to use my services.[-]");
        this._untutorSpeech = null;
    }

    /// <summary>
    /// Each message takes its duration plus the box tween's duration; the first one shows for 4
    /// seconds and then waits for the close tween.
    /// </summary>
    IEnumerator ShowMessage(float duration, string message)
    {
        SoundsManager.Instance.PlayOneShot("Paper");

        this.untutorDialogue.text = message;
        this.ShowTweener(this.untutorTextBox);
        yield return new WaitForSecondsRealtime(duration);
        this.HideTweener(this.untutorTextBox);
        yield return new WaitForSecondsRealtime(this.untutorTextBox.duration);
    }

    /// <summary>
    /// The first PlayForward sets the forward direction so that ResetToBeginning rewinds to the
    /// start. The second call then plays from there, restarting the tween even if it was midway.
    /// </summary>
    private void ShowTweener(UITweener tweener)
    {
        tweener.PlayForward();
        tweener.ResetToBeginning();
        tweener.PlayForward();
    }

    /// <summary>
    /// Mirror of ShowTweener: it sets the reverse direction, jumps to the end and then plays back
    /// to the start.
    /// </summary>
    private void HideTweener(UITweener tweener)
    {
        tweener.PlayReverse();
        tweener.SetToEnd();
        tweener.PlayReverse();
    }
}
