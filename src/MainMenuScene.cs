/*
 * Drives the main menu. It starts menu music once and dims the sound and music buttons to match
 * their state. It also toggles both settings and routes Play to the scene that matches tutorial
 * progress.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class MainMenuScene : SceneBase
{
    public UISprite soundSprite;
    public UISprite musicSprite;
    /// <summary>
    /// Held per instance, so reopening the menu does not restart the music.
    /// </summary>
    private bool alreadyLaunchedMusic;

    public override void Opened(object[] freeParams)
    {
        if (!this.alreadyLaunchedMusic)
        {
            this.alreadyLaunchedMusic = true;
            MusicManager.Instance.PlayMenu(true, true, 0f);
        }

        this.RefreshButtonsDim();
        GameAnalytics.NewDesignEvent("FirstInteraction");
    }

    private void RefreshButtonsDim()
    {
        // Full opacity means the setting is on; 0.1 means it is off.
        this.soundSprite.alpha = SoundsManager.Instance.IsSoundOn ? 1 : 0.1f;
        this.musicSprite.alpha = MusicManager.Instance.IsMusicOn ? 1 : 0.1f;
    }

    public override void Back()
    {
        Application.Quit();
    }

    public void Play()
    {
        // A fresh player goes straight into the first level with 80 crystals and 5 rubies. Later
        // stages lead to level selection, then the skill tree, and from then on the armory.
        if (TutorialPersistance.Value == TutorialProgress.t0_None)
        {
            ScreenManager.Instance.SwitchScene(typeof(GamePlayScene), LevelsManager.LevelInfos[0]);
            InventoryManager.GrantItems(InventoryItemType.Crystal, 80, false);
            InventoryManager.GrantItems(InventoryItemType.Ruby, 5, false);
            GameAnalytics.NewDesignEvent("TutorialStart");
        }
        else if (TutorialPersistance.Value == TutorialProgress.t1_MissionFinished)
        {
            ScreenManager.Instance.SwitchScene(typeof(ChooseLevelScene));
        }
        else if (TutorialPersistance.Value == TutorialProgress.t2_GiftResolved)
        {
            ScreenManager.Instance.SwitchScene(typeof(SkillTreeScene));
        }
        else
        {
            ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
        }
    }

    public void OpenCredits()
    {
        GameWidePopupController.Instance.Show("Credits");
    }

    public void ToggleMusic()
    {
        // The button dim is refreshed right after each swap so it always shows the new state.
        MusicManager.Instance.SwapSound();
        this.RefreshButtonsDim();
    }

    public void ToggleSound()
    {
        SoundsManager.Instance.SwapSound();
        this.RefreshButtonsDim();
    }

    public void SkipTutorial()
    {
    }

    public void ClearPrefs()
    {
    }

    public void UnlockGame()
    {
    }
}
