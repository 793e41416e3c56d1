/*
 * Aims and fires the player's catapult. Each Update turns the model toward the last touch point
 * and, with the laser upgrade, draws a beam to the nearest hittable object. LateUpdate fires while
 * the button is held, limited by a wall-clock rate and by ammo. A shot plays sound and animation,
 * spawns a main rock after 0.1 s plus up to two smaller side rocks, then times the reload sounds
 * to the rate. Init resets each run and reads owned upgrades, including a one-use tree buster for
 * the next main rock, and an owned helper shows a random line in a timed text box.
 */
using System;
using Random = UnityEngine.Random;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

public class Catapult : MonoBehaviour
{
	public Rock currentRock;
	public Transform model3d;
	public PlayableDirector shootAnimation;
	public TweenPosition kickback;
	public TweenRotation kickback2;
	/// <summary>
	/// Measured with DateTime.Now, so slow motion does not change the fire rate; its default value
	/// lets the first shot pass the rate check.
	/// </summary>
	DateTime lastShootTime;

	/// <summary>
	/// Set in Awake; the most recently awakened catapult wins.
	/// </summary>
	public static Catapult Instance;

	public ElementalSkillsController elementalSkillsController;

	public UISprite laserPointer;
	public Transform laserDot;

	public SlowMotionHandler slowMoHandler;

	public GameObject george;

	public GameObject treeBusterIcon;
	/// <summary>
	/// Set from inventory in Init and cleared by the first main rock created after it.
	/// </summary>
	public bool treeBusterReady;
	/// <summary>
	/// Decided on the frame the button goes down and kept for the whole hold.
	/// </summary>
	private bool shootLocked;
	/// <summary>
	/// True for five seconds after InsureBolt opens a window.
	/// </summary>
	private bool boltInsured;
	/// <summary>
	/// Kept so Init can stop a window that is still running.
	/// </summary>
	private Coroutine insureBoltCoroutine;

	public void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		// CreateBall parents every rock here, so this clears rocks left from the previous run.
		transform.KillAllChildren<SelfDestruct>();
		transform.KillAllChildren<Rock>();
		model3d.localEulerAngles = new Vector3(0f, 180f, 0f);
		kickback.ResetToBeginning();
		kickback2.ResetToBeginning();
		// Laser parts start visible only with the upgrade; without it HandleLaser returns early
		// and never shows them.
		laserPointer.gameObject.SetActive(InventoryManager.HasOwned(UpgradeItemType.Guardian_Laser));
		laserDot.gameObject.SetActive(InventoryManager.HasOwned(UpgradeItemType.Guardian_Laser));
		// Drops any pending insurance window and the coroutine that would clear a new one early.
		if (insureBoltCoroutine != null)
			StopCoroutine(insureBoltCoroutine);
		boltInsured = false;

		this.slowMoHandler.Init();



		this.treeBusterReady = InventoryManager.HasOwned(UpgradeItemType.Guardian_TreeBuster);
		this.treeBusterIcon.SetActive(treeBusterReady);

		var hasAsistantGeorge = InventoryManager.HasOwned(UpgradeItemType.Guardian_George);
		this.george.SetActive(hasAsistantGeorge);
		// Starts one random line each Init when the helper is owned.
		if (hasAsistantGeorge)
			ShareGeorgeWisdom();
	}

	private void Update()
	{
		// While paused, aim and laser stay where they were.
		if (GamePlayScene.Instance.IsPaused)
			return;

		// Converts the last touch into the catapult's local pixel space and normalizes it to a
		// direction; because it uses the last touch, the aim holds after release.
		var positionNormalized = NGUIMath.ScreenToPixels(UICamera.lastTouchPosition, transform).normalized;
		RotateTo(positionNormalized);
		HandleLaser(positionNormalized);
	}

	public void RotateTo(Vector2 positionNormalized)
	{
		var angle = positionNormalized.GetAngle();
		// Bends the model away from the pointer by up to 12 degrees, with the sine repeating every
		// 180: an angle of 45 gives 45 - sin(pi/2) * 12 = 33, while 0, 90 and 180 are left
		// unchanged.
		var angleCatapult = angle - Mathf.Sin(angle*Mathf.PI/90f)*12f;
		model3d.localEulerAngles = new Vector3(0f, angleCatapult, 0f);
	}

	public void HandleLaser(Vector2 positionNormalized)
	{
		if (!InventoryManager.HasOwned(UpgradeItemType.Guardian_Laser))
			return;

		var angle = positionNormalized.GetAngle();
		laserPointer.cachedTransform.localEulerAngles = new Vector3(0, 0, 180 - angle);

		// Sweeps a circle of radius 0.04 along the aim with no distance limit; Unity returns the
		// hits in order of distance, so the first Hitable is the nearest one.
		var hit2Ds = Physics2D.CircleCastAll(laserPointer.cachedTransform.position, 0.04f, positionNormalized);

		var firstEnemy = hit2Ds.FirstOrDefault(x => x.transform.GetComponent<Hitable>() != null);
		// A default RaycastHit2D converts to false, which is what FirstOrDefault gives when
		// nothing Hitable was hit.
		if (firstEnemy)
		{
			// Adding the radius places the dot at the circle's leading edge; a hit 0.5 away puts
			// it 0.54 out and sizes the beam to (int)(0.54 * 360) = 194.
			var distance = firstEnemy.distance + 0.04f;
			laserDot.position = laserPointer.cachedTransform.position + (Vector3)positionNormalized * distance;
			laserPointer.height = (int)(distance * 360);
			laserDot.gameObject.SetActive(true);
		}
		else
		{
			// With nothing in line, the beam runs at a fixed long height and the dot hides.
			laserPointer.height = 1000;
			laserDot.gameObject.SetActive(false);
		}
	}

	void LateUpdate()
	{
		// Runs after Update, so the model has already turned to this frame's aim when a shot
		// starts.
		HandleShoot();
	}

	void HandleShoot()
	{
		// Tutorial levels never fire from here.
		if(WaveManager.Instance.IsTutorialLevel) return;

		if (Input.GetMouseButton(0))
		{

			// Holding through a pause fires nothing, and a press made while paused does not update
			// the lock below.
			if (GamePlayScene.Instance.IsPaused)
				return;

			if (Input.GetMouseButtonDown(0))
			{
				// Only the press frame checks the hover, so a press that starts on a HUD element
				// blocks firing until the next press, even if dragged off it.
				if (UICamera.hoveredObject != null && UICamera.hoveredObject.CompareTag("HUD"))
					shootLocked = true;
				else
					shootLocked = false;
			}


			if (shootLocked)
				return;

			// The interval depends on whether exactly one shield is left.
			var shootingSpeed = StatsCalculator.CalculateAttackRate(LivesBar.Instance.ShieldsLeft() == 1);
			// For example, with a 0.5 s interval and the last shot 0.3 s ago, nothing fires this
			// frame.
			if (DateTime.Now - lastShootTime < shootingSpeed)
				return;

			if (!BallBar.Instance.HasAmmo)
				return;

			// Ammo is spent now, before the rocks appear 0.1 s later in ShotDelayed.
			BallBar.Instance.ShootBall();

			lastShootTime = DateTime.Now;
			// Recoil takes 70% of the interval so it ends before the next shot; a 0.5 s interval
			// gives 0.35 s.
			kickback.duration = (float)shootingSpeed.TotalSeconds * 0.7f;
			// Rewinding before playing restarts the recoil even if the last one has not finished.
			kickback.ResetToBeginning();
			kickback.PlayForward();
			kickback2.duration = (float)shootingSpeed.TotalSeconds * 0.7f;
			kickback2.ResetToBeginning();
			kickback2.PlayForward();

			// The direction is fixed here and handed to the coroutine, so rocks fly where the aim
			// was at firing time, even if it moves during the delay.
			var positionNormalized = NGUIMath.ScreenToPixels(UICamera.lastTouchPosition, transform).normalized;
			StartCoroutine(ShotDelayed(positionNormalized, shootingSpeed));
		}
	}

	public IEnumerator ShotDelayed(Vector2 distanceNormalized, TimeSpan shootingSpeed)
	{
		SoundsManager.Instance.PlayOneShot("BallistaShoot");
		shootAnimation.Stop();
		shootAnimation.Play();

		// Scaled time, so slow motion lengthens this delay, unlike the rate limit.
		yield return new WaitForSeconds(0.1f);
		// The main rock flies straight along the aim.
		CreateBall(false).Shoot(distanceNormalized);

		// Two independent rolls: either one succeeding gives a side rock, and both succeeding give
		// a second one on the opposite side.
		var subRock = StatsCalculator.DetermineSucess(StatsCalculator.StatSubRockChance);
		var secondSubRock = StatsCalculator.DetermineSucess(StatsCalculator.StatSubRockTrippleChance);
		// Picks the side for the first side rock; with 1 it turns by -4 and the second by +4.
		var randomSide = Random.value <= 0.5f ? -1 : 1;

		if (subRock || secondSubRock)
		{
			CreateBall(true).Shoot(distanceNormalized.Rotate(-4f * randomSide));
		}

		if (subRock && secondSubRock)
		{
			CreateBall(true).Shoot(distanceNormalized.Rotate(+4f * randomSide));
		}

		// Kept so the loop can be stopped once reloading is done.
		var reloadingSound = SoundsManager.Instance.Play("BallistaReloading");

		// The 0.1 s already waited is subtracted so reloaded plays when the next shot becomes
		// possible; a rate under 0.1 s gives a negative wait. Real time, as the rate limit uses.
		yield return new WaitForSecondsRealtime((float)shootingSpeed.TotalSeconds - 0.1f);
		reloadingSound.Stop();
		SoundsManager.Instance.PlayOneShot("BallistaReloaded");
	}

	Rock CreateBall(bool small)
	{
		// Rocks are parented to the catapult and start 15 local units above it; small side rocks
		// are scaled 0.8 and the main rock 1.1.
		var ball = (Rock)Instantiate(currentRock, Vector3.zero, Quaternion.identity);
		ball.transform.parent = transform;
		ball.transform.localPosition = new Vector3(0f, 15f, 0f);
		ball.transform.localScale = Vector3.one * (small ? 0.8f : 1.1f);
		ball.isSmallRock = small;

		
		// Only a main rock takes the tree buster, and it is used up, so there is one per Init.
		if(!small && this.treeBusterReady)
		{
			ball.isTreeBuster = true;
			this.treeBusterReady = false;
			this.treeBusterIcon.SetActive(false);
		}

		// Each elemental flag is true while that skill's cooldown is not ready.
		ball.Tint(small, 
			!elementalSkillsController.FireCooldown.IsSkillReady, 
			!elementalSkillsController.IceCooldown.IsSkillReady, 
			!elementalSkillsController.ShockCooldown.IsSkillReady);

		return ball;
	}

	/// <summary>
	/// Returns true only while a window is open; otherwise it opens a five-second window and
	/// returns false. Calls at 0 s and 3 s give false then true, and a call at 6 s gives false and
	/// starts a new window.
	/// </summary>
	public bool InsureBolt()
	{
		if (boltInsured)
			return true;

		insureBoltCoroutine = StartCoroutine(InsureBoltCoroutine());
		return false;
	}

	public IEnumerator InsureBoltCoroutine()
	{
		boltInsured = true;
		// Scaled seconds, so slow motion stretches the window.
		yield return new WaitForSeconds(5);
		boltInsured = false;
	}

	public UILabel georgeDialogue;
	public TweenScale georgeTextBox;

	/// <summary>
	/// Holds the running speech so a new one can replace it.
	/// </summary>
	Coroutine _georgeSpeech = null;

	/// <summary>
	/// Pool that OpenTextBox picks from at random; \n marks line breaks in the label.
	/// </summary>
	string[] _georgeTexts = {
		"And when wind and winter harden\nAll the loveless land\nIt will whisper of the garden\nYou will understand."
		, "The bloody end of the skein\nThat unravelled your marriage,\nLeft your children echoing\nLike tunnels in a labyrinth."
		, "We love the things we love for what they are."
		, "You talk when you cease to be at peace with your thoughts."
		, "I have loved the stars too fondly to be fearful of the night."
		, "A poem begins as a lump in the throat, a sense of wrong, a homesickness, a lovesickness."
		, "Poets have been mysteriously silent on the subject of cheese."
		, "I shut my eyes and all the world drops dead;\nI lift my eyes and all is born again."
		, "This is the way the world ends. Not with a bang but a whimper."
		, "If you have the words, there's always a chance that you'll find the way."
		, "What a strange thing! To be alive beneath cherry blossoms."
		, "...and then, I have nature and art and poetry, and if that is not enough, what is enough?"
		, "Do I dare\nDisturb the universe?\nIn a minute there is time\nFor decisions and revisions which a minute will reverse."
		, "I have drunken deep of joy,\nAnd I will taste no other wine tonight."
		, "My turn shall also come:\nI sense the spreading of a wing."
		, "I am awaiting\nperpetually and forever\na renaissance of wonder"
		, "Summer night--\neven the stars\nare whispering to each other."
		, "Lovers alone wear sunlight."
		, "There is freedom waiting for you,\nOn the breezes of the sky,"
		, "Perhaps the truth depends on a walk around the lake."
		, "Do not go gentle into that good night,\nOld age should burn and rave at close of day;\nRage, rage against the dying of the light."
		, "Those who are willing to be vulnerable move among mysteries."
		, "I know you're tired but come, this is the way."
		, "I don't care what you say to me. I care what you share with me."
		, "Love is heavy and light, bright and dark, hot and cold, sick and healthy, asleep and awake- its everything except what it is!"
		, "Given the choice between the experience of pain and nothing, I would choose pain."
		, "Live not for Battles Won.\nLive not for The-End-of-the-Song.\nLive in the along."
		, "You give but little when you give of your possessions.\nIt is when you give of yourself that you truly give."
		, "I turned silences and nights into words. What was unutterable, I wrote down. I made the whirling world stand still."
		, "The purpose of life is to be defeated by greater and greater things."
		, "Closed in a room, my imagination becomes the universe, and the rest of the world is missing out."
		, "If I can see pain in your eyes then share with me your tears. If I can see joy in your eyes then share with me your smile."
		, "Into the darkness they go, the wise and the lovely."
		, "I lean to you, numb as a fossil. Tell me I'm here."
		, "There are things known\nand there are things unknown\nand in between are the doors."
		, "Beauty is eternity gazing at itself in a mirror.\nBut you are eternity and you are the mirror."
		, "It is strange how often a heart must be broken\nBefore the years can make it wise."
		, "Once in a golden hour\nI cast to earth a seed.\nUp there came a flower,\nThe people said, a weed."
		, "I discover myself on the verge of a usual mistake."
		, "Do not look for healing\nat the feet of those\nwho broke you"
		, "Someone I loved once gave me\na box full of darkness.\nIt took me years to understand\nthat this, too, was a gift."
		, "I must create a system, or be enslaved by another man's. I will not reason and compare: my business is to create."
		, "You are never too old to become younger"
		, "I give you this to take with you:\nNothing remains as it was. If you know this, you can\nbegin again, with pure joy in the uprooting."
		, "So dawn goes down today... Nothing gold can stay."
		, "My imagination makes me human and makes me a fool; it gives me all the world and exiles me from it."
		, "Heard melodies are sweet, but those unheard\nAre sweeter; therefore, ye soft pipes, play on."
		, "Life is but a day;\nA fragile dew-drop on its perilous way\nFrom a tree’s summit."
		, "All this time\nI drank you like the cure when maybe\nyou were the poison."
		, "Beauty is truth, truth beauty,—that is all\nYe know on earth, and all ye need to know"
		, "After all, my erstwhile dear,\nMy no longer cherished,\nNeed we say it was not love,\nJust because it perished?"
		, "Five minutes are enough to dream a whole life, that is how relative time is."
		, "Sometimes I sit alone under the stars and think of the galaxies inside my heart and truly wonder if anyone will ever want to make sense of all that I am."
		, "Twice I have lived forever in a smile"
		, "Time for you and time for me,\nAnd time yet for a hundred indecisions,\nAnd for a hundred visions and revisions,\nBefore the taking of a toast and tea."
		, "Can you remember who you were, before the world told you who you should be?"
		, "For darkness restores what light cannot repair."
		, "We ran as if to meet the moon."
		, "Go wisely and slowly. Those who rush stumble and fall."
		, "Out of the quarrel with others we make rhetoric; out of the quarrel with ourselves we make poetry."
		, "One need not be a chamber to be haunted."
		, "No' might make them angry but it will make you free."
		, "I am two fools, I know,\nFor loving, and for saying so."
		, "If we surrendered\nto earth's intelligence\nwe could rise up rooted, like trees."
		, "There's an old saying that applies to me: you can't lose a game if you don't play the game."
		, "I live not in dreams but in contemplation of a reality that is perhaps the future."
		, "I am terrified by this dark thing\nThat sleeps in me;\nAll day I feel its soft, feathery turnings, its malignity."
		, "You had this expression on your face, like you weren’t quite sure you were supposed to be on Earth."
		, "Death is the easy part, the hard part is living and knowing you could be so much more then you’re willing to be."
		, "when man determined to destroy\nhimself he picked the was\nof shall and finding only why\nsmashed it into because"
		, "Whatever the imagination seizes as Beauty must be truth -whether it existed before or not"
		, "People Die...\nBeauty Fades...\nLove Changes...\nAnd You Will Always Be Alone" 
		, "I dream of lost vocabularies that might express some of what we no longer can."
		, "There is darkness in light, there is pain in joy, and there are thorns on the rose."
		, "Let your life lightly dance on the edges of\nTime like dew on the tip of a leaf."
		, "the saddest thing is to be\na minute to someone,\nwhen you've made them your eternity."
		, "since the thing perhaps is\nto eat flowers and not to be afraid"
		, "Truth can never be told so as to be understood and not be believed."
		, "Sometimes the most beautiful people are beautifully broken."
		, "their heart grew cold\nthey let their wings down"
		, "Water, water, everywhere,\nAnd all the boards did shrink;\nWater, water, everywhere,\nNor any drop to drink." 
		, "Speak against unconscious oppression,\nSpeak against the tyranny of the unimaginative,\nSpeak against bonds."
		, "Time present and time past\nAre both perhaps present in time future\nAnd time future contained in time past."
		, "Sometimes to self-discover you must self-destruct." 
		, "first of all nothing will happen\nand a little later\nnothing will happen again"
		, "I bring you with reverent hands\nThe books of my numberless dreams."
		, "I am the shore and the ocean, awaiting myself on both sides."
		, "By night, Love, tie your heart to mine, and the two\ntogether in their sleep will defeat the darkness"
		, "there isn't enough of anything\nas long as we live. But at intervals\na sweetness appears and, given a chance\nprevails."
		, "Out beyond ideas of wrongdoing\nand rightdoing there is a field.\nI'll meet you there."
		, "Somewhere along the way we all go a bit mad. So burn, let go and dive into the horror, because maybe it’s the chaos which helps us find where we belong." 
		, "We swallowed the chaos because we knew we didn't want to be ordinary."
		, "The best kind of humans are the ones who stay." 
		, "Beyond myself, somewhere,\nI wait for my arrival.", "So I find words I never thought to speak\nIn streets I never thought I should revisit\nWhen I left my body on a distant shore."
		, "If you would hit the mark, you must aim a little above it;\nEvery arrow that flies feels the attraction of earth."
		, "I will soothe you and heal you,\nI will bring you roses.\nI too have been covered with thorns."
		, "Winter solitude-\nin a world of one colour\nthe sound of the wind."
		, "Each star is a mirror reflecting the truth inside you."
		, "Here\nI'm here-\nthe snow falling."
		, "I am deliberate and afraid of nothing."
		, "I remain\nMistress of mine own self\nand mine own soul"
		, "Conscience is no more than the dead speaking to us."
		, "A wounded dear leaps the highest"
		, "We are made of all those who have built and broken us."
		, "I too am not a bit tamed, I too am untranslatable,\nI sound my barbaric yawp over the roofs of the world."
		, "No one but Night, with tears on her dark face, watches beside me in this windy place."
		, "Though we tremble before uncertain futures\nmay we meet illness, death and adversity with strength\nmay we dance in the face of our fears."
		, "Were knowledge all, what were our need\nTo thrill and faint and sweetly bleed?"
		, "Madness and chaos are self-destructing but over thinking is the suicide."
		, "We swallowed the chaos because we knew we didn't want to be ordinary."
		, "It’s funny, for all it took was a broken heart and that alone was enough, enough for her to do everything she ever dreamed of."
		, "Suddenly, everything was beautiful. The way she viewed the world was nothing more but a reflection of herself."
		, "Society will always be too fragile to accept us for all that makes us beautiful."
		, "To be human is to be broken and broken is its own kind of beautiful."
		, "It was never about the world being too big, it was more like she was too much for the world to handle."
		, "Maybe I hope too much. Maybe I dream too much or maybe I love too much to just give up on you."
		, "She needed the chaos within her in order to discover the extraordinary no man could ever reach."
		, "Its dark and I’m reading my scars because our moments remind me of where I should be."
		, "The greatest adventure is to have no fear for the blaze that lies ahead."
		, "Do you love me enough that I am allowed to be damaged? Do you love me enough that I am allowed to be weak in some places?"
		, "Sometimes to stay alive, you gotta kill your mind."
		, "He strode with the weight of robbed innocence and a stolen childhood, for a life time of pain and anger, of terror and death."
		, "I met death for the last time realizing that he, the creature I called, it because I did not want to believe came for me... Collecting."
		, "Everything got cold, and so with the old life, but now that things got older, more things jsut got colder..."
		, "Crediting someone for your unhappiness is about not taking responsibility yourself."
		, "Maybe all that we are is what people expect us to be."
		, "Your greatest dreams will always slumber within the vicious depths of fear."
		, "Magic is when you live your life the way you didn’t picture it and leave nothing behind."
		, "I have spread my dreams under your feet\nTread softly because you tread on my dreams."
	};

	public void ShareGeorgeWisdom()
	{
		// Stopping the old speech keeps its timer from hiding the new box early.
		if (_georgeSpeech != null)
			StopCoroutine(_georgeSpeech);
		
		_georgeSpeech = StartCoroutine(OpenTextBox());
	}

	IEnumerator OpenTextBox()
	{
		// The integer Range excludes its maximum, so every index is valid.
		var messageIndex = Random.Range(0, _georgeTexts.Length);

		var message = _georgeTexts[messageIndex];
		// Shows the box for 1 s plus 0.1 s per character, so a 50-character line stays 6 s.
		yield return ShowMessage(1f + message.Length / 10f, message);
	}

	IEnumerator ShowMessage(float duration, string message)
	{
		SoundsManager.Instance.PlayOneShot("Paper");
		georgeDialogue.text = message;
		ShowTweener(georgeTextBox);
		// Real time, so pauses and slow motion do not stretch the display.
		yield return new WaitForSecondsRealtime(duration);
		HideTweener(georgeTextBox);
	}

	void ShowTweener(UITweener tweener)
	{
		// Setting the direction first lets ResetToBeginning rewind to the forward start, so the
		// box grows from its start even if it was mid-hide.
		tweener.PlayForward();
		tweener.ResetToBeginning();
		tweener.PlayForward();
	}
	
	void HideTweener(UITweener tweener)
	{
		// Same three-step order as ShowTweener, in the reverse direction.
		tweener.PlayReverse();
		tweener.SetToEnd();
		tweener.PlayReverse();
	}
}
