/*
 * Tracks bolts in hand, bolts in flight, shots and misses for one round, and writes the total to a
 * label after each change. Once none remain in hand or air, it asks the scene for the out-of-bolts
 * popup. Init must run before play.
 */
using System.Collections;
using UnityEngine;

public class BallBar : MonoBehaviour
{
	public UILabel additionalBallsText;
	public static BallBar Instance;
	public TweenColor lostResponse;

	private int _ballsCount;
	private int _ballsInAir;
	private int _shootsCount;
	private int _missCount;

	public void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		_ballsCount = StatsCalculator.CalculateStartingBoltCount();
		
		_ballsInAir = 0;
		Refresh();
	}

	public void Refresh()
	{
		additionalBallsText.text = BallsInGame.ToString();
}

	public int BallsInGame
	{
		get
		{
			return _ballsCount + _ballsInAir;
		}
	}

	public bool HasAmmo
	{
		get
		{
			return _ballsCount > 0;
		}
	}

	public bool HasLastShot
	{
		get
		{
			return _ballsCount + _ballsInAir <= 1;
		}
	}

	public void ShootBall()
	{
		if (!HasAmmo)
		{
			return;
		}

		_ballsCount--;
		_ballsInAir++;
		_shootsCount++;

		Refresh();
	}

	public void GiveBalls(int count)
	{
		_ballsCount += count;

		Refresh();
	}

	public void RetrievedBall()
	{
		_ballsCount++;
		_ballsInAir--;

		Refresh();
	}

	public void LostBall()
	{
		_ballsInAir--;

		Refresh();
		HandleAmmoAmount();

		lostResponse.ResetToBeginning();
		lostResponse.PlayForward();
	}

	public void ReportMiss()
	{
		_missCount++;
	}

	public void HandleAmmoAmount()
	{
		// Bolts still in flight count too, so the popup waits until the last flying bolt is lost.
		if (_ballsCount + _ballsInAir <= 0)
		{
			StartCoroutine(ShowOutOfBoltsDelayed());
		}
	}

	private IEnumerator ShowOutOfBoltsDelayed()
	{
		yield return new WaitForSecondsRealtime(0.5f);

		if (!GamePlayScene.Instance.AlreadyLost)
		{
			GamePlayScene.Instance.ShowOutOfRocksPopup();
		}
	}

	public bool IsHighAccuracy()
	{
		// Example: 2 misses in 20 shots gives 0.1, which is high accuracy. With no shots, the
		// ratio is NaN or infinite and the result is false.
		return ((float)_missCount / _shootsCount) < 0.15f;
	}
}
