/*
 * Shows a play level on the map: its label and earned stars, plus mist and a color tween while it
 * is unlocked but has no stars yet. Clicked opens gameplay only for unlocked levels.
 */
using UnityEngine;

public class PlayLevelButton: BaseLevelButton<PlayLevelInfo>
{
    public UILabel number;
    public UISprite stars;
    public UISprite image;
    public GameObject mist;

    protected override void Init(PlayLevelInfo info)
    {
        number.text = info.LevelData.Display;
        int nbStars = LevelStarsPersistance.Get(info.LevelData.LevelId).StarCount;
        stars.gameObject.SetActive(nbStars > 0);
        // The star strip is 90 wide per star, e.g. 270 for all three.
        stars.width = nbStars * 90;

        if (LevelsManager.IsUnlocked(info))
        {
            image.color = new Color(0.5f, 0, 0);
        }
        else
        {
            image.color = new Color(0.1f, 0.1f, 0.1f);
        }

        bool toDisplay = LevelsManager.IsUnlocked(info) && !info.IsDone;
        image.GetComponent<TweenColor>().enabled = toDisplay;
        mist.SetActive(toDisplay);

        ColorTheLid();
    }

    public void Clicked()
    {
        if (LevelsManager.IsUnlocked(Info))
        {
            ScreenManager.Instance.SwitchScene(typeof(GamePlayScene), Info);
        }
    }
}
