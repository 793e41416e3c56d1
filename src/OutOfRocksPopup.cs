/*
 * Popup shown when the player has no bolts left, offering either a video or only surrender. A
 * video played to the end grants five bolts; any other result opens an interruption notice.
 * Surrender plays an animation comparing the player's shields with the enemies' remaining shields,
 * then opens the result popup with a win flag and a rating.
 */
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class OutOfRocksPopup : MonoBehaviour
{
    public GameObject canRetry;
    public GameObject noHope;

    public TryShowAdPopup tryShowAdPopup;

    public SurrenderAnimation surrenderAnimation;

    public GameObject VideoInterruptedPopup;

    /// <summary>
    /// canWatchVideo picks which of the two panels is visible, and the ad offer is logged only when
    /// the video choice is shown.
    /// </summary>
    public void Show(bool canWatchVideo)
    {
        gameObject.SetActive(true);
        canRetry.SetActive(canWatchVideo);
        noHope.SetActive(!canWatchVideo);
        GameAnalytics.NewDesignEvent("LostAllBolts");
        if (canWatchVideo)
        {
            AnalyticsEvent.AdOffer(true, AdvertisingNetwork.UnityAds, "outOfBoltsHelper");
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Surrender()
    {
        StartCoroutine(DelayedSurrender());
    }

    public IEnumerator DelayedSurrender()
    {
        int enemiesLeft = WaveManager.Instance.CountEnemiesShieldLeft();
        int shieldsLeft = LivesBar.Instance.ShieldsLeft();
        // A tie counts as a loss: with 3 shields and 3 enemy shields left, victory is false.
        bool victory = shieldsLeft > enemiesLeft;

        yield return surrenderAnimation.Play(shieldsLeft, enemiesLeft);

        GamePlayScene.Instance.HideOutOfRocksPopup();
        if (victory)
        {
            float shieldRatio = LivesBar.Instance.PercentShieldsLeft(enemiesLeft);
            float scoreRatio = GameplayScoreManager.GetScoreRatio();
            // The rating weights shields at 60% and score at 40%, so a shield ratio of 0.5 and a
            // score ratio of 1.0 give 0.5 * 0.6 + 1.0 * 0.4 = 0.7.
            float averageVal = shieldRatio * 0.6f + scoreRatio * 0.4f;
            GamePlayScene.Instance.ShowResultPopup(true, averageVal);
        }
        else
        {
            GamePlayScene.Instance.ShowResultPopup(false, 0.0f);
        }
    }

    public void ShowVideo()
    {
        tryShowAdPopup.Init("outOfBoltsHelper", (result) =>
        {
            // Any result other than Finished, such as skipped or failed, is treated as an
            // interrupted video.
            if (result == ShowResult.Finished)
            {
                GamePlayScene.Instance.HideOutOfRocksPopup();
                GamePlayScene.Instance.Show5BoltsPopup();
                BallBar.Instance.GiveBalls(5);
                AnalyticsEvent.AdComplete(true, AdvertisingNetwork.UnityAds, "outOfBoltsHelper");
            }
            else
            {
                VideoInterruptedPopup.SetActive(true);
                AnalyticsEvent.AdSkip(true, AdvertisingNetwork.UnityAds, "outOfBoltsHelper");
            }
        });
    }

    public void HideVideoInterruptedPopup()
    {
        VideoInterruptedPopup.SetActive(false);
    }
}
