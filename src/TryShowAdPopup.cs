/*
 * Plays a video ad for a placement, waiting up to about four seconds for it to load. Init stores
 * the placement and the result callback. If the ad is ready it plays at once; otherwise this popup
 * opens with animated dots and polls readiness. The poll then either closes the popup and plays
 * the ad, or reports that none is available. The stored callback receives the ad result.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class TryShowAdPopup : MonoBehaviour
{
    public GameObject button;
    private Coroutine loadingCoroutine;
    private Coroutine fetchingCoroutine;
    public UILabel status;
    private string adPlacement;
    private Action<ShowResult> callback;

    public void ShowAd()
    {
        AnalyticsEvent.AdStart(true, AdvertisingNetwork.UnityAds, adPlacement);
        Advertisement.Show(adPlacement, new ShowOptions {resultCallback = callback});
    }

    public void Init(string adPlacement, Action<ShowResult> callback)
    {
        this.adPlacement = adPlacement;
        this.callback = callback;
        if (Advertisement.IsReady(adPlacement))
        {
            ShowAd();
        }
        else
        {
            Show();
            // Stopping the earlier poll keeps a repeated Init from running two loops on the same
            // status label.
            if (loadingCoroutine != null)
            {
                StopCoroutine(loadingCoroutine);
            }
	        loadingCoroutine = StartCoroutine(DoLoading());
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    IEnumerator DoLoading()
    {
        button.SetActive(false);
        // Twelve checks 0.33 real seconds apart add up to roughly four seconds, and realtime waits
        // keep polling even when the game's time scale is zero.
        for (int i = 0; i < 12; i++)
        {
            if (Advertisement.IsReady(adPlacement))
            {
	            Close();
	            ShowAd();
                yield break;
            }
            else
            {
                if (i % 3 == 0)
                {
                    status.text = ".";
                }
                if (i % 3 == 1)
                {
                    status.text = "..";
                }
                if (i % 3 == 2)
                {
                    status.text = "...";
                }
                yield return new WaitForSecondsRealtime(0.33f);
            }
        }

        SetStatusAndShowButton("Sorry, there are no videos available at this moment.");
    }

    void SetStatusAndShowButton(string text)
    {
        status.text = text;
        button.SetActive(true);
    }
}
