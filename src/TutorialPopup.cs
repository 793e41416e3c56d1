using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the tutorial level, where Catapult holds its fire: the mascot explains the defence, then
/// each touch on the field fires one bolt.
/// </summary>
public class TutorialPopup : MonoBehaviour
{
    public MascottController pet;

    private readonly string[] _lines =
    {
        "[251806]Demons! They crawl out of that portal and walk the road to your ballista.[-]",
        "[251806]Each one that gets through breaks a shield. Lose them all and you lose.[-]",
        "[251806]Tap where you want a bolt to fly. The ballista does the rest.[-]",
        "[251806]A bolt that hits comes back to you. One that misses is gone.[-]",
        "[251806]Now go. Try not to embarrass me.[-]",
    };

    /// <summary>
    /// Run by GamePlayScene on the paused level; each line waits for a touch on the mascot's text.
    /// Ends when the level's result shows.
    /// </summary>
    public IEnumerator RunTutorial()
    {
        this.gameObject.SetActive(true);
        this.pet.CloseTextBox();
        yield return this.pet.WaitForOpenTextBox(this._lines[0], FaceSprite.faceSarcastic);
        yield return this.pet.WaitForTextTouched();
        for (var i = 1; i < this._lines.Length; i++)
            yield return this.pet.WaitForTextTouched(this._lines[i]);

        yield return this.pet.WaitForCloseTextBox(true);
        GamePlayScene.Instance.ToggleProgress(false);

        while (!GamePlayScene.Instance.resultPopup.gameObject.activeSelf)
        {
            yield return null;
            if (Input.GetMouseButtonDown(0) && !GamePlayScene.Instance.IsPaused && BallBar.Instance.HasAmmo)
            {
                BallBar.Instance.ShootBall();
                var direction = NGUIMath.ScreenToPixels(UICamera.lastTouchPosition, Catapult.Instance.transform).normalized;
                var interval = StatsCalculator.CalculateAttackRate(LivesBar.Instance.ShieldsLeft() == 1);
                Catapult.Instance.StartCoroutine(Catapult.Instance.ShotDelayed(direction, interval));
            }
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The skip button: GamePlayScene stops the tutorial's coroutine and shows the victory itself.
    /// </summary>
    public void StopTutorial()
    {
        this.pet.CloseTextBox();
        this.gameObject.SetActive(false);
    }
}
