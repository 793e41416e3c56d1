/*
 * Drives the end-of-level result popup, which marks earned stars, counts up the crystal reward and
 * routes the player to the armory, the spin wheel, the next level or a retry. Show sets up the
 * stars, buttons and reward indicators, then starts two coroutines: one for the mascot's remark
 * and AddPoints for the reward count. AddPoints grants the full reward at once and saves the star
 * flags and total in fields. InterruptAddingPoints, ContineToSpin and FinishAddingPoints read
 * those fields later. So the popup must be shown before any of the finishing or spin methods are
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameEndedResultPopup : MonoBehaviour
{
    public UILabel title;
    public UILabel crystalRewardValue;
    public TweenPosition pet;
    public MascottController actualPet;
    public TweenColor victory;
    public TweenColor accuracy;
    public TweenColor flawless;
    public TweenScale wealth;
    public GameObject buttonFinishSuccess;
    public GameObject buttonFinishFailure;
    public GameObject buttonFinishTutorial;
    public TweenScale buttonSpin;
    public GameObject rewardToClaimIndicator1;
    public GameObject rewardToClaimIndicator2;
    public GameObject CrystalsRewardPanel;
    /// <summary>
    /// Final crystal total, already rounded to a whole number, so its ToString shows no decimals;
    /// it is set when AddPoints starts and read by every finishing path.
    /// </summary>
    private float targetCrystalsReward;
    /// <summary>
    /// These four flags copy the star results passed to AddPoints, so later button handlers can
    /// replay or snap the matching tweens without the original arguments.
    /// </summary>
    private bool hasVictory;
    private bool hasFullScore;
    private bool hasHalfScore;
    private bool hasWealth;
    /// <summary>
    /// Handle of the running AddPoints coroutine, kept so the interrupt and spin handlers can stop
    /// the count-up early.
    /// </summary>
    private Coroutine addPointsCoroutine;

    private PlayLevelInfo currentLevel;

    /// <summary>
    /// Save key for a failure counter that persists across sessions; it chooses how specific the
    /// mascot's defeat advice is.
    /// </summary>
    private const string FailureWisdomSharedCountKey = "FailureWisdomSharedCount";

    /// <summary>
    /// True only while AddPoints is still counting; it stops InterruptAddingPoints from doing
    /// anything after the count has already finished or been stopped.
    /// </summary>
    private bool addingInProgress;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private readonly string[] SuccessWisdoms =
    {
        "[3C290E]Acceptable performance.[-]",
        "[3C290E]Not bad. Not perfect either, but not bad.[-]",
        "[3C290E]Did I see some good planning there? Probably not. Still, it worked.[-]",
        "[3C290E]I tought you so well.[-]",
        "[3C290E]You did ok.[-]",
        "[3C290E]Hi. Just checking on your progress.[-]",
        "[3C290E]Still alive? Good.[-]",
        "[3C290E]Not bad, if we take into account state of your ballista.[-]",
        "[3C290E]Nice pile of crystals. I am sure you will not forget who taught you everything, right?[-]",
    };

    /// <summary>
    /// Lazily yields the advice pool for a defeat, checked in this order: the two listed level ids,
    /// a first-ever failure, then whether the gift code was redeemed. Every branch yields at least
    /// one line, so the caller can always pick a random index safely. For example, with the code
    /// unused and failureCount 3 or more, the pool holds four lines.
    /// </summary>
    private IEnumerable<string> GetFailureWisdoms(string levelId, int failureCount)
    {
        var usedCode = GiftRedeemPopup.WasAlreadyUsed("axolotl");
        var elementalsSomeTimeAgo = levelId.IsOneOf("2-9", "2-10");
        
        if (elementalsSomeTimeAgo)
        {
            yield return "[3C290E]Remember to use elemental skills. They can make great difference.[i]";
            yield break;
        }
        
        if (failureCount == 0)
        {
            yield return "[3C290E]That was not worse than how I did when I started.\n I recommend upgrading skills.[-]";
            yield break;
        }

        if (!usedCode)
        {
            if (failureCount == 1)
            {
                yield return "[3C290E]Need more funds to upgrade skills? Have you tried secret code [006600]axolotl[-]?[-]";
                yield break;
            }
                
            if (failureCount == 2)
            {
                yield return "[3C290E]If you did not try it yet, secret code [006600]axolotl[-] can help you.[-]";
                yield break;
            }

            yield return "[3C290E]There is a place where you can use secret code [006600]axolotl[-] to help you.[-]";
            yield return "[3C290E]If you need more crystals, you can try secret code [006600]axolotl[-].[-]";
            yield return "[3C290E]Did you find a place to enter secret codes? Try to enter [006600]axolotl[-].[-]";
            yield return "[3C290E]Find a way to use secret code [006600]axolotl[-]. It will help a little.[-]";
        }
        else
        {
            yield return "[3C290E]Remember to keep upgrading your skills every time you have some spare crystals.[-]";
            yield return "[3C290E]Often even single upgraded skill can do great difference.[-]";

            // Once level 2-16 has its victory star, this yields four later-game hints instead of
            // the three generic upgrade lines below.
            if (LevelStarsPersistance.Get("2-16").VictoryStar)
            {
                yield return "[3C290E]Trees get in your way? I heard there is a Forest Spirit that can remove trees.[-]";
                yield return "[3C290E]Feel like your progression stopped? Consider visiting Untutor to change your skills.[-]";
                yield return "[3C290E]Things happening too fast? One of Forest Spirits can slow down time when needed.[-]";
                yield return "[3C290E]I heard augmenting skills with rubies gives them spectacular boost in power.[-]";
                    
                yield break;
            }
                
            yield return "[3C290E]Maybe failure is a way to success.\n But upgrading skills is much better way.[-]";
            yield return "[3C290E]Some say failure is a stepping stone.\nI say, go upgrade your skills and stop failing.[-]";
            yield return "[3C290E]They got you outnumbered? Upgrade your skills and get them... out-ballisted..?[-]";
        }
    }

    /// <summary>
    /// Decides whether the mascot speaks after a level and what it says, then slides it in and
    /// shows the text. All waits use real time, so the sequence still runs if game time is scaled
    /// or paused.
    /// </summary>
    private IEnumerator PlayPetWisdom(PlayLevelInfo level, bool victory)
    {
        string toSay = "[006600]Not bad.[-]";
        // Random.Range with int bounds excludes the upper bound, so this is true for 0 only, a
        // 1-in-3 chance.
        var isWilling = UnityEngine.Random.Range(0, 3) == 0;
        var elementalsRecently = level.LevelData.LevelId.IsOneOf("1-7", "1-8");

        if (elementalsRecently)
        {
            toSay = "[3C290E]Remember to use elemental skills. They can make great difference.[i]";
        }
        else if (!victory)
        {
            // The counter is saved incremented before the silence check below, so defeats where
            // the mascot stays quiet still count toward later advice.
            var failureCount = ES.LoadInt(FailureWisdomSharedCountKey, 0);
            ES.Save(FailureWisdomSharedCountKey, failureCount + 1);
            // ToArray materialises the lazy iterator so it can be indexed by a random position.
            var wisdoms = GetFailureWisdoms(level.LevelData.LevelId, failureCount).ToArray();

            // From the fourth recorded defeat on, the mascot speaks only on the 1-in-3 chance.
            if (failureCount >= 3 && !isWilling)
                yield break;

            toSay = wisdoms[UnityEngine.Random.Range(0, wisdoms.Length)];
        }
        else if (!level.LevelData.LevelId.IsOneOf("1-1", "1-2"))
        {
            if (!isWilling)
                yield break;
            
            toSay = SuccessWisdoms[UnityEngine.Random.Range(0, SuccessWisdoms.Length)];
        }
        else
        {
            yield break;
        }


        
        // Clears any text box left from an earlier showing before the mascot tween replays.
        actualPet.CloseTextBox();
        pet.gameObject.SetActive(true);
        pet.PlayForward();
        // Gives the slide-in tween two seconds before the text opens; the text then stays up for
        // seven seconds before closing.
        yield return new WaitForSecondsRealtime(2);
        
        yield return actualPet.WaitForOpenTextBox(toSay, null);
        yield return new WaitForSecondsRealtime(7);
        yield return actualPet.WaitForCloseTextBox(false);
    }

    /// <summary>
    /// Entry point that resets the popup for a finished level. The order matters: the star sprites
    /// are reset before AddPoints starts, because AddPoints plays their tweens forward during the
    /// count.
    /// </summary>
    public void Show(PlayLevelInfo level, bool victoryFlag, bool halfScoreStar, bool fullScoreStar, float score)
    {

        currentLevel = level;
        // Accuracy and flawless stars only count on a victory, so a defeat clears both even if the
        // caller passed true.
        halfScoreStar = victoryFlag && halfScoreStar;
        fullScoreStar = victoryFlag && fullScoreStar;

        title.text = victoryFlag ? "Victory!" : "Defeat";

        var wealthStar = InventoryManager.HasOwned(UpgradeItemType.SuperiorWealth);

        gameObject.SetActive(true);
        // Hiding the mascot and rewinding its tween lets PlayPetWisdom play the slide-in again
        // from the start on every showing.
        pet.gameObject.SetActive(false);
        pet.ResetToBeginning();
        StartCoroutine(PlayPetWisdom(level, victoryFlag));

        if (victoryFlag)
        {
            victory.ResetToBeginning();
        }
        else
        {
            // Stars not earned are shown dimmed in black; earned ones are rewound so AddPoints can
            // play them in one after another.
            victory.GetComponent<UISprite>().color = Color.black;
        }

        if (halfScoreStar)
        {
            accuracy.ResetToBeginning();
        }
        else
        {
            accuracy.GetComponent<UISprite>().color = Color.black;
        }

        if (fullScoreStar)
        {
            flawless.ResetToBeginning();
        }
        else
        {
            flawless.GetComponent<UISprite>().color = Color.black;
        }

        wealth.ResetToBeginning();

        // The spin button appears on a victory only after the wheel chest is claimed; the plain
        // success button covers victories before that.
        var spinChestForWin = ChestInfoPersistance.Get(ContentUnlockType.Wheel).IsClaimed;
        buttonSpin.gameObject.SetActive(victoryFlag && spinChestForWin &&
                                        !WaveManager.Instance.IsTutorialLevel);
        CrystalsRewardPanel.SetActive(!WaveManager.Instance.IsTutorialLevel);
        buttonFinishTutorial.gameObject.SetActive(false);
        // The tutorial finish button appears only after five real seconds, giving the mascot and
        // the popup time to play first.
        if (WaveManager.Instance.IsTutorialLevel)
            StartCoroutine(ShowTutorialButtonsDelayed());

        buttonFinishSuccess.gameObject.SetActive(!WaveManager.Instance.IsTutorialLevel &&
                                                 !spinChestForWin && victoryFlag);
        buttonFinishFailure.gameObject.SetActive(!WaveManager.Instance.IsTutorialLevel &&!victoryFlag);

        // StartCoroutine runs AddPoints at once up to its first yield, so the reward is granted
        // and the star fields are set before Show returns.
        addPointsCoroutine = StartCoroutine(AddPoints(level, victoryFlag,
            halfScoreStar, fullScoreStar, wealthStar));

        // Both indicators light up if a gameplay reward is unclaimed or the player can afford a
        // purchase.
        var hasReward = GameplayRewardsManager.HasUnclaimed() || AffordabilityManager.CanAffordSomething();
        rewardToClaimIndicator1.SetActive(hasReward);
        rewardToClaimIndicator2.SetActive(hasReward);
    }

    public IEnumerator ShowTutorialButtonsDelayed()
    {
        yield return new WaitForSecondsRealtime(5);
        buttonFinishTutorial.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Works out the reward, grants it, then animates the on-screen number in stages: the pending
    /// crystals first, then one bonus per earned star.
    /// </summary>
    public IEnumerator AddPoints(PlayLevelInfo level, bool victoryFlag, bool halfScore, bool fullScore, bool wealthFlag)
    {
        float coins = WaveManager.Instance.CrystalsPending;
        const float victoryRatio = 0.1f;
        const float halfScoreRatio = 0.2f;
        const float fullScoreRatio = 0.3f;
        const float wealthRatio = 2;

        float pointsCounter = 0;
        float nextMax = 0;
        int slot = 0;

        hasVictory = victoryFlag;
        hasHalfScore = halfScore;
        hasFullScore = fullScore;
        hasWealth = wealthFlag;

        addingInProgress = true;
        // Bonuses are fractions of the pending crystals. Example: 100 pending with victory,
        // accuracy and flawless gives 100 + 10 + 20 + 30 = 160; adding wealth gives another 200,
        // for 360.
        targetCrystalsReward = coins;
        if (victoryFlag) targetCrystalsReward += coins * victoryRatio;
        if (halfScore) targetCrystalsReward += coins * halfScoreRatio;
        if (fullScore) targetCrystalsReward += coins * fullScoreRatio;
        if (wealthFlag) targetCrystalsReward += coins * wealthRatio;
        targetCrystalsReward = Mathf.RoundToInt(targetCrystalsReward);
        
        if (WaveManager.Instance.IsTutorialLevel)
            targetCrystalsReward = 0;

        // The reward is granted before any animation, so stopping the coroutine early never
        // changes what the player receives. Tutorial levels grant zero but still clear the pending
        // crystals.
        InventoryManager.GrantItems(InventoryItemType.Crystal, (int)targetCrystalsReward, false);
        WaveManager.Instance.CrystalsPending = 0;
        crystalRewardValue.text = "0";

        while (true)
        {
            var performCounting = false;

            // Slots 0 to 4 run in a fixed order of base, victory, accuracy, flawless and wealth. A
            // slot whose flag is false adds nothing and skips its wait.
            if (slot == 0)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.8f));
                performCounting = true;

                nextMax = coins;
            }
            else if (slot == 1 && victoryFlag)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
                performCounting = true;

                victory.PlayForward();
                nextMax += coins * victoryRatio;
                SoundsManager.Instance.PlayOneShot("WonStar1");
            }
            else if (slot == 2 && halfScore)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.3f));
                performCounting = true;

                accuracy.PlayForward();
                nextMax += coins * halfScoreRatio;
                SoundsManager.Instance.PlayOneShot("WonStar2");
            }
            else if (slot == 3 && fullScore)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.3f));
                performCounting = true;

                flawless.PlayForward();
                nextMax += coins * fullScoreRatio;
                SoundsManager.Instance.PlayOneShot("WonStar3");
            }
            else if (slot == 4 && wealthFlag)
            {
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.3f));
                performCounting = true;

                wealth.PlayForward();
                nextMax += coins * wealthRatio;
                SoundsManager.Instance.PlayOneShot("CoinRattle");
            }

            // Post-increment: the loop exits only after slots 0 to 4 have run. Counting below sees
            // slot already advanced, so slot 1 there means the base stage.
            if (slot++ == 5)
            {
                break;
            }

            if (performCounting)
            {
                var stageStartPoints = pointsCounter;
                
                var addedThisSlot = nextMax - pointsCounter;
                var currentTime = TimeSpan.Zero;
                // The base stage counts up over two seconds and each bonus over one second.
                var targetTime = TimeSpan.FromSeconds(slot == 1 ? 2 : 1);
                while (currentTime <= targetTime)
                {
                    currentTime += TimeSpan.FromSeconds(Time.unscaledDeltaTime);
                    // The amount grows with the share of elapsed time. With 60 added over 1
                    // second, 0.5 seconds in shows stageStartPoints + 30.
                    var stepCrystals = Mathf.RoundToInt((float)(currentTime.TotalSeconds / targetTime.TotalSeconds) * addedThisSlot);
                    pointsCounter = stageStartPoints + stepCrystals;

                    // The last frame can pass the target time, so the fraction can go above 1;
                    // clamping keeps the shown number from exceeding the stage total.
                    if (pointsCounter > Mathf.RoundToInt(nextMax)) 
                        pointsCounter = Mathf.RoundToInt(nextMax);

                    crystalRewardValue.text = Mathf.RoundToInt(pointsCounter).ToString();
                    yield return null;
                }
                // Sets the counter exactly to the stage total, removing rounding drift before the
                // next stage begins.
                pointsCounter = stageStartPoints + addedThisSlot;
            }
        }

        addingInProgress = false;

        FinishAddingPoints();
    }

    /// <summary>
    /// Lets the player skip the count-up. It stops the coroutine, plays every earned star tween
    /// forward and jumps to the final total. The reward itself was already granted.
    /// </summary>
    public void InterruptAddingPoints()
    {
        if (!addingInProgress)
        {
            return;
        }

        if (addPointsCoroutine != null)
        {
            StopCoroutine(addPointsCoroutine);
        }

        addingInProgress = false;

        SoundsManager.Instance.PlayOneShot("CoinRattle");

        if (hasVictory)
            victory.PlayForward();
        if (hasHalfScore)
            accuracy.PlayForward();
        if (hasFullScore)
            flawless.PlayForward();
        if (hasWealth)
            wealth.PlayForward();

        FinishAddingPoints();
    }

    /// <summary>
    /// Shows the final total and the next action: on a victory the spin button tween replays from
    /// the start, on a defeat the failure button is shown.
    /// </summary>
    public void FinishAddingPoints()
    {
        crystalRewardValue.text = targetCrystalsReward.ToString();

        if (hasVictory)
        {
            buttonSpin.ResetToBeginning();
            buttonSpin.PlayForward();
        }
        else
        {
            buttonFinishFailure.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Jumps straight to the final total and moves on to the wheel, whether or not the count-up has
    /// finished.
    /// </summary>
    public void ContineToSpin()
    {
        if (addPointsCoroutine != null)
        {
            StopCoroutine(addPointsCoroutine);
        }

        addingInProgress = false;

        crystalRewardValue.text = targetCrystalsReward.ToString();

        StartCoroutine(ContinueToSpinDelayed());
    }

    /// <summary>
    /// Snaps the earned star tweens to their end state, pauses 0.3 real seconds, then opens the
    /// wheel on a victory or shows the failure button on a defeat.
    /// </summary>
    public IEnumerator ContinueToSpinDelayed()
    {
        if (hasVictory)
            victory.SetToEnd();
        if (hasFullScore)
            flawless.SetToEnd();
        if (hasHalfScore)
            accuracy.SetToEnd();
        if (hasWealth)
            wealth.SetToEnd();
        yield return new WaitForSecondsRealtime(.3f);

        if (hasVictory)
        {
            StartWheel();
        }
        else
        {
            buttonFinishFailure.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds the wheel for the current level, passing the accuracy, victory and flawless flags in
    /// that order as reward slots. Returning from the wheel leads to the armory.
    /// </summary>
    private void StartWheel()
    {
        var rewards = LevelSpinRewardsManager.RewardsForLevel(currentLevel.LevelData.LevelId);
        var popupParams = new SpinShieldPopupParams(rewards, AfterSpinCallback,
            new SpinRewardSlot(hasHalfScore, "rewardStar"),
            new SpinRewardSlot(hasVictory, "rewardStar"),
            new SpinRewardSlot(hasFullScore, "rewardStar"));
        
        GameWidePopupController.Instance.Show("SpinShield", popupParams);
    }

    /// <summary>
    /// Runs once the wheel popup finishes and leaves the result screen for the armory.
    /// </summary>
    private void AfterSpinCallback()
    {
        GamePlayScene.Instance.HideResultPopup();
        ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
    }

    public void GoToArmory()
    {
        GamePlayScene.Instance.HideResultPopup();
        ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
    }

    public void GoToNextLevel()
    {
        GamePlayScene.Instance.HideResultPopup();

        // Before the tutorial reaches the gift step, marks the mission finished and goes back to
        // level selection instead of the next level.
        if (TutorialPersistance.Value < TutorialProgress.t2_GiftResolved)
        {
            TutorialPersistance.Update(TutorialProgress.t1_MissionFinished);
            ScreenManager.Instance.SwitchScene(typeof(ChooseLevelScene));
        }
        else
        {
            // The end of the level list and chest entries both lead back to level selection; a
            // playable level is passed on to the gameplay scene.
            var nextLevel = LevelsManager.NextLevel(currentLevel);
            if (nextLevel == null || nextLevel is ChestLevelInfo)
                ScreenManager.Instance.SwitchScene(typeof(ChooseLevelScene));
            else if (nextLevel is PlayLevelInfo)
                ScreenManager.Instance.SwitchScene(typeof(GamePlayScene), nextLevel);
        }
    }

    /// <summary>
    /// Hides the popup before restarting, so it does not stay open over the replayed level.
    /// </summary>
    public void RetryLevel()
    {
        GamePlayScene.Instance.HideResultPopup();
        GamePlayScene.Instance.RestartLevel();
    }
}
