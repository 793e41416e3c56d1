/*
 * Pause-menu popup whose buttons resume, restart or quit the level through the gameplay scene, and
 * switch sound and music; after each switch it reads both managers again so the icons show their
 * current state.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class InGameMenuPopup : MonoBehaviour
{
    public UISprite soundSprite;
    public UISprite musicSprite;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Start()
    {
        RefreshButtonsDim();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// An icon is fully opaque when its channel is on and drops to alpha 0.1 when off, so a muted
    /// icon stays faintly visible.
    /// </summary>
    private void RefreshButtonsDim()
    {
        soundSprite.alpha = SoundsManager.Instance.IsSoundOn ? 1.0f : 0.1f;
        musicSprite.alpha = MusicManager.Instance.IsMusicOn ? 1.0f : 0.1f;
    }

    public void Continue()
    {
        GamePlayScene.Instance.HideIngameMenuPopup();
    }

    /// <summary>
    /// The menu is hidden first, then wave state is cleared, the level-choice scene loads and menu
    /// music starts; the quit event reads CurrentLevelId after the cleanup call.
    /// </summary>
    public void Surrender()
    {
        GamePlayScene.Instance.HideIngameMenuPopup();
        WaveManager.Instance.CleanupAfterGame();
        ScreenManager.Instance.SwitchScene(typeof(ChooseLevelScene));
        MusicManager.Instance.PlayMenu(false, false, 0f);
        GameAnalytics.NewDesignEvent("LevelQuit:" + WaveManager.Instance.CurrentLevelId);
    }

    public void Restart()
    {
        GamePlayScene.Instance.HideIngameMenuPopup();
        GamePlayScene.Instance.RestartLevel();
    }

    public void ToggleMusic()
    {
        MusicManager.Instance.SwapSound();
        RefreshButtonsDim();
    }

    public void ToggleSound()
    {
        SoundsManager.Instance.SwapSound();
        RefreshButtonsDim();
    }
}
