/*
 * Moves a fired projectile each frame and resolves what happens when it leaves the screen or
 * touches a Hitable, rolling StatsCalculator chances to update balls, lives and enemy marks. Shoot
 * sets the direction and clears isMenu; until then Update does nothing. Small rocks never cost a
 * ball, while large ones go through ShotMissed, which may still save it. Pierce rolls decide
 * whether one rock hits several targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Rock : MonoBehaviour
{
	public const int SpearSpriteWidth = 30;

	public SelfDestruct boomPrefab;
	public SelfDestruct lostBallPrefab;

	public bool isMenu;
	private Vector3 direction;
	/// <summary>
	/// Every Hitable this rock has touched, so re-entering a collider never hits the same target
	/// twice.
	/// </summary>
	private List<Hitable> alreadyHit = new List<Hitable>();
	/// <summary>
	/// Cleared on each hit and set again only by a successful pierce, so a non-piercing rock
	/// resolves at most one hit.
	/// </summary>
	private bool canHitAnythingElse = true;

	public bool isSmallRock;
	public bool everPierced;

	public bool alreadyDichargedElement;

	public bool isElementFire;
	public bool isElementIce;
	public bool isElementShock;

	public bool isTreeBuster;

	public UISprite elementGlow;

	public void Update()
	{
		if (isMenu)
			return;

		transform.localPosition += direction * Time.deltaTime * StatsCalculator.StatRockSpeed;

		if (IsOutScreen())
		{
			if (!isSmallRock)
			{
				ShotMissed();
			}
			else
			{
				// A small rock leaving the screen may grant a new ball, but only if it never
				// pierced.
				bool newRockOnLost = StatsCalculator.DetermineSucess(StatsCalculator.StatNewRockOnLostSmallRockChance);
				if (!everPierced && newRockOnLost)
				{
					BallBar.Instance.GiveBalls(1);
				}
			}
			Destroy(gameObject);
		}
	}

	public void Tint(bool small, bool fire, bool ice, bool shock)
	{
		// Small rocks never glow, and the element flags are only written when the glow is shown.
		bool showGlow = !small && (fire || ice || shock);
		elementGlow.gameObject.SetActive(showGlow);
		if (!showGlow) return;

		isElementFire = fire;
		isElementIce = ice;
		isElementShock = shock;

		if (fire && ice && shock) {
			elementGlow.color = new Color (0f, 0f, 0f, 1f);
		} else if (fire && ice) {
			elementGlow.color = new Color (0f, .5f, 1f, .8f);
		} else if (shock && ice) {
			elementGlow.color = new Color (.15f, 0f, 1f, .8f);
		} else if (fire && shock) {
			elementGlow.color = new Color (1f, 0f, .6f, .8f);
		} else if (fire) {
			elementGlow.color = new Color (1f, .25f, 0f, .5f);
		} else if (ice) {
			elementGlow.color = new Color (0f, .5f, 1f, .5f);
		} else if (shock) {
			elementGlow.color = new Color (1f, 0f, .85f, .5f);
		}
	}

	private void ShotMissed()
	{
		bool retrieveBall = StatsCalculator.DetermineSucess(StatsCalculator.StatNotLooseRockChance);
		bool hadBallProtected = false;
		if (InventoryManager.HasOwned(UpgradeItemType.Guardian_BoltInsurance))
		{
			hadBallProtected = Catapult.Instance.InsureBolt();
		}

		// The ball is lost only if the rock never pierced, the retrieve roll failed and insurance
		// did not cover it.
		if (!everPierced && !retrieveBall && !hadBallProtected)
		{
			RockLost();
		}
		else
		{
			BallBar.Instance.RetrievedBall();
		}
	}

	private void RockLost()
	{
		bool getToShield = StatsCalculator.DetermineSucess(StatsCalculator.StatGetToShieldOnMissChance);
		bool massMark = StatsCalculator.DetermineSucess(StatsCalculator.StatMassMarkOnMissChance);
		
		if (getToShield)
		{
			LivesBar.Instance.AddLife(1);
		}
		if (massMark)
		{
			WaveManager.Instance.LeftEnemies.Each(x=>x.ShadowMark());
		}

		MakeLostBallPopup();
		BallBar.Instance.LostBall();
		BallBar.Instance.ReportMiss();
	}

	private bool IsOutScreen()
	{
		// Bounds are in screen-height units: x spans the aspect ratio plus a 0.2 margin and y
		// spans 1.2, so at 16:9 any x beyond about 1.98 counts as out.
		float width = (float)Screen.width / Screen.height;
		return transform.position.x > width + 0.2 ||
		    transform.position.x < -(width + 0.2) ||
		    transform.position.y < -1.2 ||
		    transform.position.y > 1.2;
	}

	public void Shoot(Vector2 dir)
	{
		direction = new Vector3(dir.x, dir.y, 0);
		transform.localEulerAngles = new Vector3(0, 0, 180 - dir.GetAngle());

		// While that boss cap is showing, the rock gets a fixed sprite depth instead of
		// perspective depth.
		if(ImmortalManager.Instance.Boss3TitanCap.gameObject.activeInHierarchy)
		{
			GetComponent<PerspectiveEntityDepth>().enabled = false;
			GetComponent<UISprite>().depth = 3001;
		}

		isMenu = false;
	}

	//being triggered for enemies
	public void OnTriggerEnter2D(Collider2D collider)
	{
		Hitable hitable = collider.GetComponent<Hitable>();

		//being triggered by hittable, not already returned element, not already hit
		//not enemies with cooldown
		if(canHitAnythingElse && hitable != null && !alreadyHit.Contains(hitable))
		{
			Enemy enemy = hitable as Enemy;
			HitableObstacle hitableObstacle = hitable as HitableObstacle;

			// An enemy still on hit cooldown is recorded as hit and skipped, so the rock flies on
			// without a reaction.
			if (enemy != null && enemy.HitCooldown.TotalSeconds > 0)
			{
				alreadyHit.Add(hitable);
				return;
			}

			canHitAnythingElse = false;
			alreadyHit.Add(hitable);
			ShowBoom(hitable);
			hitable.HitReaction(this);

			if(enemy != null)
			{
				bool pierce = StatsCalculator.DetermineSucess(StatsCalculator.StatPierceChance);
				if (pierce)
				{
					everPierced = true;
				}
				if (pierce)
				{
					canHitAnythingElse = true;
				}

				// A large rock that stops on an enemy returns its ball.
				if(!pierce && !isSmallRock)
				{
					BallBar.Instance.RetrievedBall();
				}

				enemy.ReportHit(this, pierce);
				if(!pierce) 
				{ 
					Destroy(gameObject); 
				}
			}
			else if(hitableObstacle != null)
			{
				if (isSmallRock)
				{
					bool newRockOnLost = StatsCalculator.DetermineSucess(StatsCalculator.StatNewRockOnLostSmallRockChance);
					if (!everPierced && newRockOnLost)
					{
						BallBar.Instance.GiveBalls(1);
					}
				}
				else
				{
					// Tree busters are destroyed on obstacles without counting a miss.
					if (!isTreeBuster)
					{
						ShotMissed();
					}
				}
				Destroy(gameObject);
			}
			else
			{
				// Any other Hitable counts as a miss for large rocks but still returns the ball.
				if (!isSmallRock)
				{
					BallBar.Instance.ReportMiss();
					BallBar.Instance.RetrievedBall();
				}
				Destroy(gameObject);
			}
		}
	}

	private void ShowBoom(Hitable hitable)
	{
		SpawnBoom(hitable);
		SpawnBoom(hitable);
		SpawnBoom(hitable);
	}

	private void SpawnBoom(Hitable hitable)
	{
		SelfDestruct boom = Instantiate(boomPrefab);
		boom.transform.parent = transform.parent;
		boom.transform.position = hitable.transform.position + hitable.BoomOffset;
		boom.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.value * 360);
	}

	private void MakeLostBallPopup()
	{
		SelfDestruct lostBallPopup = Instantiate(lostBallPrefab);
		lostBallPopup.transform.parent = transform.parent;
		// Keeps the popup inside the visible area: x stays within 0.3 of the side bounds and y
		// between -0.85 and 0.68.
		float maxX = Screen.width/(float)Screen.height - 0.3f;
		float popX = Mathf.Clamp(transform.position.x, -maxX, maxX);
		float popY = Mathf.Clamp(transform.position.y, -0.85f, 0.68f);
		lostBallPopup.transform.position = new Vector3(popX, popY, 0);
	}
}
