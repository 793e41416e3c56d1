/*
 * Runs startup work for the game. Awake caps the frame rate at 60. Start then makes sure a
 * persisted analytics id exists and passes it to GameAnalytics and Unity Analytics, writes fixed
 * promotion flags, and initializes Unity Ads on supported platforms.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using GameAnalyticsSDK;

public class ImmortalManager : MonoBehaviour
{
    public static ImmortalManager Instance { get; private set; }

    public TweenAlpha Boss3SacrificeLake;
    public UIPlayTween Boss3SacrificeAnimation;
    public UITexture Boss3TitanCap;
    public UITexture Boss2LevelMask;
    public UITexture Boss4Background;

    public const string AnalyticsIDKey = "GUIDAnalyticsID";

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        HandleAnalytics();

        // Instance is assigned only after analytics setup, so anything reading it during
        // HandleAnalytics does not yet see this object.
        ImmortalManager.Instance = this;

        HandlePromotions();
        HandleAds();
    }

    private void HandleAnalytics()
    {
        // A new id is generated only when none is stored, so every later launch reuses and reports
        // the same id.
        if(!ES.Exists(AnalyticsIDKey))
        {
            ES.Save(AnalyticsIDKey, Utils.GenerateShortGuid());
        }
        var id = ES.LoadString(AnalyticsIDKey, String.Empty);
        GameAnalytics.Initialize();
        GameAnalytics.SetCustomId(id);
        Analytics.SetUserId(id);
    }

    private void HandleAds()
    {
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
    }

    public void GoToFacebook()
    {
        // The app link is tried first; the web page opens when the level clock shows at most one
        // second between the two reads.
        var time = Time.timeSinceLevelLoad;
        Application.OpenURL("fb://page/000000000000000");
        if (Time.timeSinceLevelLoad - time <= 1)
        {
            Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
        }
    }

    public void SetToOwned(string id)
    {
    }

    void RefreshLocal()
    {

    }

    public void SharedFacebook()
    {
    }

    void HandlePromotions()
    {
        // These four values are written on every Start, overwriting whatever was stored under
        // those keys before.
        ES.Save("WAS_PART_OF_BETA_ACCESS", true);
        ES.Save("PROMOTION_1_UNLOCKED", false);
        ES.Save("PROMOTION_2_UNLOCKED", false);
        ES.Save("PROMOTION_3_UNLOCKED", false);
    }
}
