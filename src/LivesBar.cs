using System.Collections;
using UnityEngine;

/// <summary>
/// Shield counter for a run. Reaching zero starts a defeat that shows the result popup 2 seconds
/// later.
/// </summary>
public class LivesBar : MonoBehaviour
{
    public UIPlayTween playLostLive;
    public UIPlayTween playDefeatLive;
    public UILabel livesCountText;

    int _livesLeft;

    public static LivesBar Instance;
    bool _interruptedInevitableDeath; //The Livesbar can interrupt the defeat if the only way to win is killing a guardian within the next 2s

    public void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // The starting count also serves as the denominator in PercentShieldsLeft. A defeat still
        // pending from the last attempt is dropped.
        StopAllCoroutines();
        _interruptedInevitableDeath = false;
        _livesLeft = StatsCalculator.CalculateStartingShieldCount();
        playDefeatLive.ResetTweensToBeginning();
        playLostLive.ResetTweensToBeginning();
        Refresh();
    }

    public void Refresh()
    {
        livesCountText.text = _livesLeft.ToString();
    }

    public void LooseAllLifes()
    {
        _livesLeft = 0;
        playDefeatLive.Play(true);
        StartCoroutine(DelayedDefeat());
        Refresh();
    }

    public void LooseLife(int amount = 1)
    {
        if (InventoryManager.HasOwned(UpgradeItemType.Guardian_ShieldDodgeChance))
        {
            // With the dodge upgrade, the chance to ignore a hit is twice the shields left, in
            // percent: 10 shields gives 20%, and 50 or more dodges every hit. The roll comes
            // before the zero check and ignores amount.
            if (UnityEngine.Random.Range(0, 100) < Instance._livesLeft * 2)
            {
                return; //Avoid the Loose
            }
        }
        
        // At zero, further hits return here, so this path starts the defeat only once.
        if (_livesLeft <= 0) return;
        _livesLeft -= amount;
        if (_livesLeft < 0) _livesLeft = 0;

        if (_livesLeft > 0)
        {
            playLostLive.Play(true);
        }
        else
        {
            playDefeatLive.Play(true);
            StartCoroutine(DelayedDefeat());
        }
        Refresh();
    }

    public void AddLife(int count = 1)
    {
        _livesLeft += count;
        Refresh();
    }

    public void MakeSureNotDefeated()
    {
        // While a defeat's 2 second window is still open, this restarts it with a full 2 second
        // delay in place of the earlier one.
        if (GamePlayScene.Instance.AlreadyLost && _interruptedInevitableDeath)
        {
            StopAllCoroutines();
            StartCoroutine(DelayedDefeat());
        }
    }

    IEnumerator DelayedDefeat()
    {
        // AlreadyLost is set at once, while the result popup waits 2 seconds of scaled time.
        GamePlayScene.Instance.AlreadyLost = true;
        _interruptedInevitableDeath = true;
        yield return new WaitForSeconds(2f);
        _interruptedInevitableDeath = false;
        GamePlayScene.Instance.ShowResultPopup(false, 0f);
    }

    public float PercentShieldsLeft(int penalty = 0)
    {
        int shieldsLeft = _livesLeft - penalty;
        // Capped at 1 when shields were added beyond the starting count; e.g. 3 left of 10 with
        // penalty 1 gives 0.2.
        return Mathf.Min(1f, (float) shieldsLeft / StatsCalculator.CalculateStartingShieldCount());
    }

    public int ShieldsLeft()
    {
        return _livesLeft;
    }
}
