/*
 * Builds the game's whole object tree in code before the first frame: Build makes a camera and a
 * UI Root, then under the root the data, audio, skill, enemy, popup and shop managers, each scene
 * with its child widgets, and the prefabs those scripts copy at runtime. Each helper makes a
 * GameObject (Go), optionally adds a component (Add), and wires the new parts into the public
 * fields the game scripts read. Two static fields, root and immortal, are set early in Build and
 * read by later helpers, so the order of Build's calls matters. The wave and layout JSON read at
 * the start decide which enemy and decal prefabs exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Gameplay.Shop;
using Assets.Scripts.Gameplay.UI;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Builds the game's scene in code, as Unity would load it, with blank art: one UI Root (scale
/// 1/360, so local positions are pixels) holding the managers, the scenes and the popups, and the
/// prefabs they copy, with every field the scripts read set.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Clip names for the SoundsManager; Build adds one AudioSource per name, in this order, so a
	/// source's index in sounds.sources matches the name's position here.
	/// </summary>
	static readonly string[] Sounds =
	{
		"BallistaShoot", "BallistaReloading", "BallistaReloaded", "Boss2Splat2", "BossSacrificeSplat", "BossThump",
		"ButtonClick", "CoinRattle", "EnemyAppear", "LevelLost", "LevelWon", "LostLife", "NewWave", "Paper",
		"TimeSlowDown", "WaterSplash", "WonStar1", "WonStar2", "WonStar3", "UnlockRising", "UnlockReveal",
	};

	/// <summary>
	/// The UI Root made by Build; MainMenu, ChooseLevel, GamePlay and the other scene helpers hang
	/// their scenes under it, so it has to be assigned before any of them run.
	/// </summary>
	static GameObject root;
	/// <summary>
	/// Set in Build before GamePlay is called, because GamePlay stores the Boss2 mask and Boss4
	/// background on it.
	/// </summary>
	static ImmortalManager immortal;

	/// <summary>
	/// The whole scene, asleep until the next Engine.Tick; level data comes from the Data folder
	/// beside the program, and the gift server answers for the game's gift host.
	/// </summary>
	public static GameObject Build()
	{
		// Raised for the whole construction and lowered again just before Build returns the root.
		Engine.Loading = true;
		Engine.RegisterHost("gifts.example", GiftServer.Answer);
		// The camera object sits outside the UI Root, with a UICamera added beside the Camera on
		// the same object.
		Add<Camera>(null, "Main Camera").gameObject.AddComponent<UICamera>();
		root = Go(null, "UI Root");
		// With a scale of 1/360 a local position of 400 becomes about 1.11 world units, so the x
		// and y arguments passed to the helpers below read as pixels.
		root.transform.localScale = Vector3.one * (1f / 360);

		// The three texts are loaded before anything parses them: the wave text feeds the monster
		// list a few lines down and the layout text feeds the decals in GamePlay.
		var data = Add<DataManager>(root, "DataManager");
		data.levelListDataText = Text("levels.json");
		data.levelsDataText = Text("layouts.json");
		data.waveDataText = Text("waves.json");
		Add<SkillsManager>(root, "SkillsManager").buttonPrefab = SkillButtonPrefab();
		var music = Add<AudioSource>(root, "MusicManager").gameObject.AddComponent<MusicManager>();
		music.menuMusic = AudioClip.Create("MenuMusic");
		music.inGameMusic1 = AudioClip.Create("World1Music");
		music.inGameMusic2 = AudioClip.Create("World2Music");
		music.inGameMusic3 = AudioClip.Create("World3Music");
		music.inGameMusic4 = AudioClip.Create("World4Music");
		var sounds = Add<SoundsManager>(root, "SoundsManager");
		foreach (var sound in Sounds)
		{
			// Every clip gets its own AudioSource on the single SoundsManager object, and the
			// source is added to sources in the same order as Sounds.
			var source = sounds.gameObject.AddComponent<AudioSource>();
			source.clip = AudioClip.Create(sound);
			sounds.sources.Add(source);
		}
		// Stored in the static field so GamePlay can fill in more of its fields later; its three
		// sacrifice and cap children start inactive.
		immortal = Add<ImmortalManager>(root, "ImmortalManager");
		var sacrifice = Off(immortal.gameObject, "Sacrifice");
		sacrifice.AddComponent<UITexture>();
		sacrifice.AddComponent<TweenAlpha>();
		immortal.Boss3SacrificeAnimation = sacrifice.AddComponent<UIPlayTween>();
		immortal.Boss3SacrificeLake = Off(immortal.gameObject, "SacrificeLake").AddComponent<TweenAlpha>();
		immortal.Boss3SacrificeLake.gameObject.AddComponent<UITexture>();
		immortal.Boss3TitanCap = Off(immortal.gameObject, "TitanCap").AddComponent<UITexture>();
		Add<Purchaser>(root, "Purchaser");
		// Collects each MonsterType named in any sub-wave of any level, adds Egg, Egger and
		// Matroszka, and drops repeats while keeping first-seen order; for example waves naming A,
		// B, A give A, B, Egg, Egger, Matroszka.
		var monsters = JsonUtility.FromJson<LevelWaveDataWrapper>(data.waveDataText.text).Levels
			.SelectMany(x => x.Waves).SelectMany(x => x.SubWaves).Select(x => x.MonsterType)
			.Concat(new[] { "Egg", "Egger", "Matroszka" }).Distinct().ToArray();
		// One enemy prefab per distinct monster name, in the order of the monsters array.
		Add<EnemyFactory>(root, "EnemyFactory").prefabs = monsters.Select(EnemyPrefab).ToList();
		var popups = Add<GameWidePopupController>(root, "Popups");
		var shop = Add<ShopManager>(root, "ShopManager");
		// The crystal and magic-item counters are created here, before any scene exists, directly
		// under the root.
		Widgets();

		// The scene order in this list is the order handed to ScreenManager.scenes below.
		var scenes = new List<SceneBase>
		{
			MainMenu(), ChooseLevel(), GamePlay(data, monsters), Armory(), SkillTree(), Showcase(), RockSmith(),
			Guardians(), ShopTypes(), Shop(shop), Rewards(),
		};
		// Popups are registered on the controller before the ScreenManager is added, and that
		// manager is the last object made before Loading is lowered.
		Popups(popups);
		Add<ScreenManager>(root, "ScreenManager").scenes = scenes;
		Engine.Loading = false;
		return root;
	}

	/// <summary>
	/// Reads a file from the Data folder next to the running program; File.ReadAllText throws if
	/// the folder or file is missing, which aborts Build.
	/// </summary>
	static TextAsset Text(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));

	/// <summary>
	/// Creates a named object, parents it without keeping its world position, then sets the local
	/// position; a null parent leaves it at the top of the hierarchy, as prefab sources are built.
	/// </summary>
	static GameObject Go(GameObject parent, string name, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	/// <summary>
	/// Shorthand for a new object carrying a single component of type T, returning that component.
	/// </summary>
	static T Add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component => Go(parent, name, x, y).AddComponent<T>();

	/// <summary>
	/// An inactive child, used for popups and overlays that must start hidden.
	/// </summary>
	static GameObject Off(GameObject parent, string name)
	{
		var go = Go(parent, name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Labels default to empty text; the player's "show" command skips empty labels, so such a
	/// label stays out of its output until the game writes text into it.
	/// </summary>
	static UILabel Label(GameObject parent, string name, string text = "")
	{
		var label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	/// <summary>A button with a caption, so "show" tells when it is visible.</summary>
	static GameObject Button(GameObject parent, string name, string caption)
	{
		// The caption lives on a child label named "Button"; no collider or button script is added
		// here.
		var button = Go(parent, name);
		Label(button, "Button", caption);
		return button;
	}

	static UISprite Sprite(GameObject parent, string name, float x = 0, float y = 0) => Add<UISprite>(parent, name, x, y);

	/// <summary>
	/// Hands the component's object to Engine.MakePrefab and returns the same component so the call
	/// can be assigned straight into a prefab field.
	/// </summary>
	static T Prefab<T>(T component) where T : Component
	{
		Engine.MakePrefab(component.gameObject);
		return component;
	}

	/// <summary>
	/// Size and vertical offset are in the same pixel units as positions; for instance 60 by 120
	/// with offset 60 spans y 0 to 120, so the box stands on the object's pivot.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, float offsetY = 0)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(0, offsetY);
		return box;
	}

	/// <summary>A HUD button: tagged "HUD" with a collider, so a press on it does not fire the ballista.</summary>
	static UISprite HudButton(GameObject parent, string name, float x, float y)
	{
		// The 80 by 80 box and the "HUD" tag sit on the same object as the sprite, and the
		// ButtonBGDimmer is pointed at that sprite.
		var sprite = Sprite(parent, name, x, y);
		sprite.gameObject.tag = "HUD";
		Box(sprite.gameObject, 80, 80);
		sprite.gameObject.AddComponent<UIEventTrigger>();
		sprite.gameObject.AddComponent<ButtonBGDimmer>().background = sprite;
		return sprite;
	}

	/// <summary>The guide character: face, a text box that scales open and a fading dialogue line.</summary>
	static MascottController Pet(GameObject parent, string name)
	{
		// The text box is a TweenScale object that holds the dialogue label, and it tweens over
		// half a second.
		var pet = Add<MascottController>(parent, name);
		pet.face = Sprite(pet.gameObject, "Face");
		pet.textBox = Add<TweenScale>(pet.gameObject, "TextBox");
		pet.textBox.duration = 0.5f;
		pet.dialogue = Label(pet.textBox.gameObject, "Dialogue");
		pet.dialogueFade = pet.dialogue.gameObject.AddComponent<TweenAlpha>();
		return pet;
	}

	static TryShowAdPopup AdPopup(GameObject parent)
	{
		// Starts inactive under its parent, with a retry button and an empty status label.
		var ad = Off(parent, "TryShowAd").AddComponent<TryShowAdPopup>();
		ad.button = Button(ad.gameObject, "Retry", "Try again");
		ad.status = Label(ad.gameObject, "Status");
		return ad;
	}

	static GiftItemIcon Icon(GameObject parent, string name)
	{
		// The sprite and the count label are children of the icon object; Popups uses this both
		// for wheel slots and for the gift icon prefab.
		var icon = Add<GiftItemIcon>(parent, name);
		icon.sprite = Sprite(icon.gameObject, "Sprite");
		icon.countLabel = Label(icon.gameObject, "Count");
		return icon;
	}

	static UIPlayTween PlayTween(GameObject parent, string name)
	{
		// Each play-tween object carries its own TweenScale beside the UIPlayTween.
		var play = Add<UIPlayTween>(parent, name);
		play.gameObject.AddComponent<TweenScale>();
		return play;
	}

	static void Widgets()
	{
		// Crystals sit top right at (400, 320) and magic items top left at (-400, 320), in root
		// pixels.
		var crystals = Add<CrystalsWidget>(root, "CrystalsWidget", 400, 320);
		crystals.currentCrystals = Label(crystals.gameObject, "Crystals");
		crystals.currentRubys = Label(crystals.gameObject, "Rubies");
		var magic = Add<MagicItemsWidget>(root, "MagicItemsWidget", -400, 320);
		// The five magic counts hang under an extra "Counts" object, which the widget keeps as its
		// dummy field.
		magic.dummy = Go(magic.gameObject, "Counts");
		magic.current1 = Label(magic.dummy, "Magic1");
		magic.current2 = Label(magic.dummy, "Magic2");
		magic.current3 = Label(magic.dummy, "Magic3");
		magic.current4 = Label(magic.dummy, "Magic4");
		magic.current5 = Label(magic.dummy, "Magic5");
	}

	static MainMenuScene MainMenu()
	{
		var menu = Add<MainMenuScene>(root, "MainMenuScene");
		menu.soundSprite = Sprite(menu.gameObject, "Sound");
		menu.musicSprite = Sprite(menu.gameObject, "Music");
		return menu;
	}

	static ChooseLevelScene ChooseLevel()
	{
		// The map object doubles as both the draggable view and the scroll panel; the locks, pet
		// and world markers are children of it so they move with it.
		var scene = Add<ChooseLevelScene>(root, "ChooseLevelScene");
		var go = scene.gameObject;
		scene.draggableView = Add<DraggableView>(go, "Map");
		var map = scene.scrollPanel = scene.draggableView.gameObject;
		// The mountain layer follows the map's transform at half its movement across an 8200 pixel
		// space.
		var far = Sprite(go, "Mountains").gameObject.AddComponent<ParallaxScroll>();
		far.positionSource = map.transform;
		far.spaceWidth = 8200;
		far.factor = 0.5f;
		scene.pet = Pet(map, "Fuzzy");
		// World locks and their open markers share the x positions 2000, 4000 and 6000, and the
		// invasion notice sits at 8100, near the end of the 8200 span.
		scene.W2Lock = Go(map, "World2Lock", 2000);
		scene.W3Lock = Go(map, "World3Lock", 4000);
		scene.W4Lock = Go(map, "World4Lock", 6000);
		scene.W2LockCounts = Label(scene.W2Lock, "Stars");
		scene.W3LockCounts = Label(scene.W3Lock, "Stars");
		scene.W4LockCounts = Label(scene.W4Lock, "Stars");
		scene.W2Unlock = Go(map, "World2Open", 2000);
		scene.W3Unlock = Go(map, "World3Open", 4000);
		scene.W4Unlock = Go(map, "World4Open", 6000);
		scene.InvasionExplanation = Go(map, "InvasionOver", 8100);
		scene.BackButton = Button(go, "Back", "Back");

		// Level and chest buttons are built outside the root and registered as prefabs, for the
		// scene to copy.
		var level = Add<PlayLevelButton>(null, "PlayLevelButton");
		level.lid = Sprite(level.gameObject, "Lid");
		level.shards = Add<TweenPosition>(level.gameObject, "Shards").gameObject;
		level.number = Label(level.gameObject, "Level");
		level.stars = Sprite(level.gameObject, "Stars");
		level.image = Sprite(level.gameObject, "Image");
		level.image.gameObject.AddComponent<TweenColor>();
		level.mist = Go(level.gameObject, "Mist");
		scene.playLevelPrefab = Prefab(level);

		var chest = Add<ChestButton>(null, "ChestButton");
		chest.lid = Sprite(chest.gameObject, "Lid");
		chest.shards = Add<TweenPosition>(chest.gameObject, "Shards").gameObject;
		chest.ribbon = Sprite(chest.gameObject, "Ribbon");
		chest.chest = Sprite(chest.gameObject, "Chest");
		chest.chest.gameObject.AddComponent<TweenPosition>();
		chest.image = Sprite(chest.gameObject, "Image");
		Label(chest.gameObject, "Chest", "chest");
		scene.chestPrefab = Prefab(chest);
		return scene;
	}

	static GamePlayScene GamePlay(DataManager data, string[] monsters)
	{
		var scene = Add<GamePlayScene>(root, "GamePlayScene");
		var go = scene.gameObject;
		// The wave manager and elemental skills controller live on the scene object itself, not on
		// children.
		var waves = go.AddComponent<WaveManager>();
		var skills = scene.elementalSkillController = go.AddComponent<ElementalSkillsController>();
		scene.levelBackground = Add<UITexture>(go, "Background");
		scene.levelBackgroundBoss2 = Go(go, "Boss2Background");
		// The Boss2 mask lives under the scene's Boss2 background, while the Boss4 background
		// object is shared as both the ImmortalManager's texture and the scene's background
		// object.
		immortal.Boss2LevelMask = Add<UITexture>(scene.levelBackgroundBoss2, "Corruption");
		immortal.Boss4Background = Add<UITexture>(go, "Boss4Background");
		scene.levelBackgroundBoss4 = immortal.Boss4Background.gameObject;
		var ground = Add<WorldReskin>(go, "Ground");
		ground.target = ground.gameObject.AddComponent<UISprite>();
		// Four sprite names for the ground, and four flags for the fog below; the fog is on only
		// for the entry at index 1.
		ground.spriteNames = new[] { "groundMeadows", "groundForest", "groundFalls", "groundAshes" };
		var fog = Add<WorldEnabler>(go, "FogSwitch");
		fog.target = Go(go, "Fog");
		fog.activeInWorld = new[] { false, true, false, false };
		scene.reskinItems = new[] { ground };
		scene.enablerItems = new[] { fog };

		scene.levelsDecals = Go(go, "Decals");
		// Each layout's DecalsRaw is split on '|' and only the text before the first comma of each
		// entry is kept as the decal name, so an entry "TreeA,10,20" gives "TreeA"; repeated names
		// become one prefab.
		scene.levelDecalsSource = JsonUtility.FromJson<LevelsLayoutDataWrapper>(data.levelsDataText.text).Levels
			.SelectMany(x => x.DecalsRaw.Split('|')).Select(x => x.Split(',')[0])
			.Distinct().Select(Decal).ToArray();

		// The portal is both the wave manager's spawner and the parent of the mine container.
		var portal = waves.MonsterSpawner = Add<Portal>(go, "Portal");
		portal.spawnEffect = Go(portal.gameObject, "SpawnEffect");
		portal.spawnEffect.AddComponent<UISprite>();
		portal.spawnEffect.AddComponent<TweenAlpha>();
		portal.spawnEffect.AddComponent<TweenScale>();
		scene.mineContainer = Go(portal.gameObject, "Mines").transform;
		// Mines are a prefab with a 40 by 40 collider, copied into the container under the portal.
		var mine = Sprite(null, "Mine");
		mine.gameObject.AddComponent<Mine>();
		Box(mine.gameObject, 40, 40);
		scene.minePrefab = Prefab(mine).gameObject;

		// The ballista stands at (0, -300), low in the 720 pixel high screen.
		var catapult = Add<Catapult>(go, "Ballista", 0, -300);
		var ballista = scene.ballista = catapult.gameObject;
		catapult.shootAnimation = ballista.AddComponent<PlayableDirector>();
		var model = Go(ballista, "Model");
		catapult.model3d = model.transform;
		catapult.kickback = model.AddComponent<TweenPosition>();
		catapult.kickback2 = model.AddComponent<TweenRotation>();
		var view = Add<UIViewport>(ballista, "ModelCamera");
		// The corners at (-60, 60) and (60, -60) give the model viewport a 120 by 120 pixel square
		// centred on the ballista.
		view.topLeft = Go(ballista, "ModelTopLeft", -60, 60).transform;
		view.bottomRight = Go(ballista, "ModelBottomRight", 60, -60).transform;
		// The bolt prefab is built here, along with its own impact and lost-bolt prefabs.
		catapult.currentRock = RockPrefab();
		catapult.elementalSkillsController = skills;
		catapult.laserPointer = Sprite(ballista, "Laser");
		catapult.laserDot = Go(ballista, "LaserDot").transform;
		// The slow-motion handler is added to the scene object, not the ballista, and is shared
		// through this field.
		catapult.slowMoHandler = go.AddComponent<SlowMotionHandler>();
		catapult.george = Go(ballista, "George", -120, 0);
		catapult.georgeTextBox = Add<TweenScale>(catapult.george, "TextBox");
		catapult.georgeDialogue = Label(catapult.georgeTextBox.gameObject, "Verse");
		catapult.treeBusterIcon = Go(ballista, "TreeBuster");

		var hud = scene.hud = Go(go, "HUD");
		// Pause at (590, 310) and skip-tutorial at (490, 310) are top-right HUD buttons 100 pixels
		// apart, so their 80 pixel boxes leave a 20 pixel gap.
		scene.pauseButton = HudButton(hud, "Pause", 590, 310).gameObject;
		scene.skipTutorialButton = HudButton(hud, "SkipTutorial", 490, 310).gameObject;
		waves.waveText = Label(hud, "WaveText").gameObject.AddComponent<TweenAlpha>();
		waves.waveNumberLabel = Label(hud, "Wave");
		waves.pendingRewardLabel = Label(hud, "Pending");
		var bolts = Add<BallBar>(hud, "BallBar");
		bolts.additionalBallsText = Label(bolts.gameObject, "Bolts");
		bolts.lostResponse = bolts.additionalBallsText.gameObject.AddComponent<TweenColor>();
		var lives = Add<LivesBar>(hud, "LivesBar");
		lives.livesCountText = Label(lives.gameObject, "Shields");
		lives.playLostLive = PlayTween(lives.gameObject, "LostShield");
		lives.playDefeatLive = PlayTween(lives.gameObject, "Defeat");
		skills.buttons = Go(hud, "Elements");
		// The out parameters write the count label and particles straight into the skills
		// controller's fields; the returned sprite becomes the cooldown fill.
		skills.FireCooldownSprite = Element(skills.buttons, "Fire", -590, out skills.FireCount, out skills.FireParticles);
		skills.IceCooldownSprite = Element(skills.buttons, "Ice", -490, out skills.IceCount, out skills.IceParticles);
		skills.ShockCooldownSprite = Element(skills.buttons, "Shock", -390, out skills.ShockCount, out skills.ShockParticles);

		ResultPopup(scene);
		// The out-of-bolts popup and its children start inactive; it holds its own ad popup and a
		// surrender animation with separate shield label and tweens.
		var rocks = scene.outOfRocksPopup = Off(go, "OutOfBolts").AddComponent<OutOfRocksPopup>();
		rocks.canRetry = Button(rocks.gameObject, "Video", "Watch a video for 5 bolts");
		rocks.noHope = Button(rocks.gameObject, "NoHope", "Out of bolts");
		rocks.tryShowAdPopup = AdPopup(rocks.gameObject);
		rocks.VideoInterruptedPopup = Off(rocks.gameObject, "VideoInterrupted");
		var surrender = rocks.surrenderAnimation = Off(rocks.gameObject, "Surrender").AddComponent<SurrenderAnimation>();
		surrender.livesCountText = Label(surrender.gameObject, "Shields");
		surrender.playLostLive = PlayTween(surrender.gameObject, "LostShield");
		surrender.playDefeatLive = PlayTween(surrender.gameObject, "Defeat");
		scene.added5BoltsPopup = Off(go, "Added5Bolts");
		// The +5 bolts notice carries an AutoDisabler next to its text.
		scene.added5BoltsPopup.AddComponent<AutoDisabler>();
		Label(scene.added5BoltsPopup, "Text", "+5 bolts");
		var menu = scene.ingameMenuPopup = Off(go, "Menu").AddComponent<InGameMenuPopup>();
		menu.soundSprite = Sprite(menu.gameObject, "Sound");
		menu.musicSprite = Sprite(menu.gameObject, "Music");
		scene.tutorialPopup = Off(go, "Tutorial").AddComponent<TutorialPopup>();
		scene.tutorialPopup.pet = Pet(scene.tutorialPopup.gameObject, "Fuzzy");
		scene.newEnemyPopup = Off(go, "NewEnemy").AddComponent<NewEnemyPopup>();
		scene.newEnemyPopup.EnemiesContainer = Go(scene.newEnemyPopup.gameObject, "Enemies");
		// One label per monster name under the new-enemy popup, with the name as both object name
		// and text.
		foreach (var monster in monsters)
			Label(scene.newEnemyPopup.EnemiesContainer, monster, monster);
		return scene;
	}

	/// <summary>An elemental skill button with its cooldown fill, charge count, particles and a tooltip.</summary>
	static UISprite Element(GameObject parent, string name, float x, out UILabel count, out ParticleSystem particles)
	{
		// Element buttons sit at y -300 at the x passed in: -590, -490 and -390, which keeps them
		// 100 pixels apart like the top-right buttons.
		var button = HudButton(parent, name, x, -300).gameObject;
		count = Label(button, name + "Charges");
		particles = Add<ParticleSystem>(button, "Particles");
		// The tooltip child starts inactive and is handed to the HoverTooltip as its target; its
		// text reads the element name followed by "bolts".
		var tooltip = button.AddComponent<HoverTooltip>().target = Off(button, "Tooltip");
		Label(tooltip, "Text", name + " bolts");
		return Sprite(button, "Cooldown");
	}

	static void ResultPopup(GamePlayScene scene)
	{
		// The result popup starts inactive under the gameplay scene, with its four stars and three
		// finish buttons as children.
		var result = scene.resultPopup = Off(scene.gameObject, "Result").AddComponent<GameEndedResultPopup>();
		var go = result.gameObject;
		result.title = Label(go, "Title");
		result.CrystalsRewardPanel = Go(go, "Reward");
		result.crystalRewardValue = Label(result.CrystalsRewardPanel, "Crystals");
		result.actualPet = Pet(go, "Fuzzy");
		// The pet's TweenPosition, not the MascottController, is what the popup's pet field holds;
		// actualPet keeps the controller.
		result.pet = result.actualPet.gameObject.AddComponent<TweenPosition>();
		result.victory = Sprite(go, "VictoryStar").gameObject.AddComponent<TweenColor>();
		result.accuracy = Sprite(go, "AccuracyStar").gameObject.AddComponent<TweenColor>();
		result.flawless = Sprite(go, "FlawlessStar").gameObject.AddComponent<TweenColor>();
		result.wealth = Sprite(go, "WealthStar").gameObject.AddComponent<TweenScale>();
		// Still until the result plays them, so an unearned star stays blacked out.
		result.victory.enabled = result.accuracy.enabled = result.flawless.enabled = result.wealth.enabled = false;
		result.buttonFinishSuccess = Button(go, "Next", "Next level");
		result.buttonFinishFailure = Button(go, "Retry", "Retry");
		result.buttonFinishTutorial = Button(go, "Continue", "Continue");
		result.buttonSpin = Button(go, "Spin", "Spin the wheel").AddComponent<TweenScale>();
		result.rewardToClaimIndicator1 = Go(go, "RewardBadge1");
		result.rewardToClaimIndicator2 = Go(go, "RewardBadge2");
	}

	static Rock RockPrefab()
	{
		// Rock, impact and lost-bolt objects are all made outside the root and registered as
		// prefabs; the rock's own prefab registration comes last, after its fields are set.
		var rock = Add<Rock>(null, "Rock");
		rock.gameObject.AddComponent<UISprite>();
		rock.gameObject.AddComponent<PerspectiveEntityDepth>();
		Box(rock.gameObject, 30, 30);
		rock.elementGlow = Sprite(rock.gameObject, "Glow");
		rock.boomPrefab = Prefab(Add<SelfDestruct>(null, "Boom"));
		rock.boomPrefab.gameObject.AddComponent<UISprite>();
		rock.lostBallPrefab = Prefab(Add<SelfDestruct>(null, "LostBolt"));
		rock.lostBallPrefab.gameObject.AddComponent<UISprite>();
		// "LostLife" is one of the names in Sounds, so a SoundsManager source exists for it.
		rock.lostBallPrefab.gameObject.AddComponent<PlaySound>().sound = "LostLife";
		return Prefab(rock);
	}

	/// <summary>
	/// A decal named as the layouts name it: trees stop bolts, the teleport pair fades enemies out
	/// and in, the rest are flat art.
	/// </summary>
	static GameObject Decal(string name)
	{
		// The decal's object is named exactly after its layout name, and that name picks the
		// branch below.
		var go = Sprite(null, name).gameObject;
		if (name.StartsWith("Tree"))
		{
			go.AddComponent<HitableObstacle>();
			// A 60 by 120 box raised by 60 spans y 0 to 120 above the pivot, so a tree blocks from
			// its base upward.
			Box(go, 60, 120, 60);
			go.AddComponent<PerspectiveEntityScale>().isStatic = true;
		}
		else if (name == "TeleportIn")
		{
			go.AddComponent<TeleportIn>();
			Box(go, 60, 60);
		}
		else if (name == "TeleportOut")
		{
			go.AddComponent<TeleportOut>();
			Box(go, 60, 60);
		}
		else
			go.AddComponent<RandomiseFlip>();
		// Prefab takes a component, so the transform is passed and its object returned.
		return Prefab(go.transform).gameObject;
	}

	/// <summary>
	/// One enemy per monster type: the body collider on the root (bolts hit it), a "FootCollider"
	/// child, and visuals carrying the type's own scripts.
	/// </summary>
	static Enemy EnemyPrefab(string type)
	{
		var enemy = Add<Enemy>(null, type);
		var go = enemy.gameObject;
		// The body box is 80 by 80 raised by 40, spanning y 0 to 80, while the foot box is a 40 by
		// 10 strip at the pivot.
		Box(go, 80, 80, 40);
		go.AddComponent<PerspectiveEntityScale>();
		Box(Go(go, "FootCollider"), 40, 10);
		// The visuals are lifted 40 pixels to match the body box, and the type-specific scripts
		// below are added to this object, not the root.
		var body = Sprite(go, "Visuals", 0, 40);
		var visuals = enemy.visuals = body.gameObject;
		visuals.tag = "MainMonsterBody";
		visuals.AddComponent<PerspectiveEntityDepth>();
		visuals.AddComponent<SpriteFlipper>().flipDirection = UIBasicSprite.Flip.Horizontally;
		// The aura check runs before the if-else chain, so Hypnocrab gets both an aura and the
		// DribbleSkil branch below, and each type gets at most one branch of the chain.
		if (type.IsOneOf("Hypnocrab", "Napper", "Titan", "Warper"))
			Sprite(visuals, "Aura").gameObject.AddComponent<EffectRepositioner>();
		if (type == "Dasher")
		{
			var dash = visuals.AddComponent<DashSkill>();
			dash.wingL = Sprite(visuals, "WingL", -40);
			dash.wingR = Sprite(visuals, "WingR", 40);
		}
		else if (type == "Egger")
		{
			var eggs = visuals.AddComponent<EggSkill>();
			eggs.egg = Go(visuals, "Egg");
			eggs.bodyWiggle = visuals.AddComponent<TweenPosition>();
		}
		else if (type == "Egg")
		{
			var egg = visuals.AddComponent<EggBehaviour>();
			egg.growthTween = visuals.AddComponent<TweenScale>();
			// An egg grows from a fifth of its size over three seconds.
			egg.growthTween.from = Vector3.one * 0.2f;
			egg.growthTween.duration = 3;
			var boom = Sprite(visuals, "Hatch").gameObject;
			egg.boomScaleTween = boom.AddComponent<TweenScale>();
			egg.boomAlphaTween = boom.AddComponent<TweenAlpha>();
		}
		else if (type == "Matroszka")
			visuals.AddComponent<SplitSkill>();
		else if (type.IsOneOf("Hypnocrab", "Overlord"))
			visuals.AddComponent<DribbleSkil>();
		else if (type == "Napper")
		{
			visuals.AddComponent<Boss2Controller>();
			// The depth rewire searches the visuals and targets the sleeping head, which is raised
			// 30 pixels and has its own depth script.
			var rewire = visuals.AddComponent<DepthRewire>();
			rewire.SearchIn = visuals;
			rewire.RewiringTargets = new[] { Sprite(visuals, "SleepingHead", 0, 30).gameObject.AddComponent<PerspectiveEntityDepth>() };
		}
		else if (type == "Titan")
			Titan(visuals, body);
		else if (type == "Warper")
			visuals.AddComponent<Boss4Controller>().hornAnimation = Sprite(visuals, "Horns", 0, 40).gameObject.AddComponent<TweenColor>();
		return Prefab(enemy);
	}

	static void Titan(GameObject visuals, UIWidget body)
	{
		// The IK script and a PlayableDirector go on the visuals, and the body widget passed in is
		// the visuals' own sprite.
		var titan = visuals.AddComponent<Boss3IK>();
		visuals.AddComponent<PlayableDirector>();
		titan.widget = body;
		titan.bodyTweeners = new UITweener[] { Sprite(visuals, "Body").gameObject.AddComponent<TweenPosition>() };
		// Front legs at x -40 and 40 on y 0, back legs at x -30 and 30 on y 20; the two with
		// positive x are flagged right of centre.
		titan.FLLeg = Leg(visuals, "FrontLeft", -40, 0, false);
		titan.FRLeg = Leg(visuals, "FrontRight", 40, 0, true);
		titan.BLLeg = Leg(visuals, "BackLeft", -30, 20, false);
		titan.BRLeg = Leg(visuals, "BackRight", 30, 20, true);
	}

	/// <summary>A two-bone leg (pivot, claw, tip) and the effector its tip is pulled to, with a thump.</summary>
	static Boss3IKLeg Leg(GameObject visuals, string name, float x, float y, bool right)
	{
		// Built with an object initializer rather than AddComponent, then filled with transforms
		// from the sprites made below.
		var leg = new Boss3IKLeg { isRightOfCenter = right };
		leg.LegPivot = Sprite(visuals, name, x, y).transform;
		// The claw hangs 40 pixels below the leg pivot and the tip 40 below the claw, giving two
		// 40 pixel bones.
		leg.ClawPivot = Sprite(leg.LegPivot.gameObject, "Claw", 0, -40).transform;
		leg.Tip = Go(leg.ClawPivot.gameObject, "Tip", 0, -40).transform;
		// The effector is a child of the visuals, not of the leg, so it does not move when the leg
		// bones move.
		leg.TipEffector = Add<Boss3IKEffector>(visuals, name + "Target");
		// The offset is the leg position divided by 300 with 0.2 taken off y; FrontLeft at (-40,
		// 0) gives about (-0.133, -0.2), and BackRight at (30, 20) gives (0.1, about -0.133).
		leg.TipEffector.legDesiredOffset = new Vector3(x / 300, y / 300 - 0.2f);
		var boom = leg.TipEffector.legBoom = Add<Boss3LegBoom>(leg.TipEffector.gameObject, "Thump");
		// The thump sprite starts disabled; its scale and alpha tweens are the legBoom's tweeners.
		boom.gameObject.AddComponent<UISprite>().enabled = false;
		boom.tweeners = new UITweener[] { boom.gameObject.AddComponent<TweenScale>(), boom.gameObject.AddComponent<TweenAlpha>() };
		return leg;
	}

	static SkillButton SkillButtonPrefab()
	{
		var button = Add<SkillButton>(null, "SkillButton");
		var go = button.gameObject;
		button.chain = Sprite(go, "Chain");
		// The chain sprite is narrowed to 12 pixels wide; the other parts keep their default size.
		button.chain.width = 12;
		button.star1 = Sprite(go, "Star1");
		button.star2 = Sprite(go, "Star2");
		button.star3 = Sprite(go, "Star3");
		button.frameRing = Sprite(go, "Ring");
		button.skillIcon = Sprite(go, "Icon");
		button.notification = Go(go, "Affordable");
		return Prefab(button);
	}

	static LockedSlabAnimator Slab(GameObject parent, string name)
	{
		// Name, reason, lock and icon each carry a TweenAlpha, and the slab stores those tweens
		// rather than the widgets.
		var slab = Add<LockedSlabAnimator>(parent, name);
		slab.nameText = Label(slab.gameObject, "Name").gameObject.AddComponent<TweenAlpha>();
		slab.reasonText = Label(slab.gameObject, "Reason").gameObject.AddComponent<TweenAlpha>();
		slab.lockSprite = Sprite(slab.gameObject, "Lock").gameObject.AddComponent<TweenAlpha>();
		slab.IconSprite = Sprite(slab.gameObject, "Icon").gameObject.AddComponent<TweenAlpha>();
		return slab;
	}

	static ArmoryScene Armory()
	{
		var scene = Add<ArmoryScene>(root, "ArmoryScene");
		var go = scene.gameObject;
		scene.boltSmithAnimator = Slab(go, "BoltsmithSlab");
		scene.guardianSpiritsAnimator = Slab(go, "GuardiansSlab");
		scene.affordedSkillIndicator = Go(go, "SkillBadge");
		scene.affordedGuardianIndicator = Go(go, "GuardianBadge");
		scene.rewardToClaimIndicator = Go(go, "RewardBadge");
		scene.hasDiscountIndicator = Go(go, "DiscountBadge");
		scene.elementalLock = Go(go, "BoltsmithLock");
		scene.spiritsLock = Go(go, "GuardiansLock");
		return scene;
	}

	static SkillTreeScene SkillTree()
	{
		var scene = Add<SkillTreeScene>(root, "SkillTreeScene");
		var go = scene.gameObject;
		scene.skillPanel = Go(go, "Skills").transform;
		var panel = scene.SkillDescriptionPanel = Off(go, "Description").AddComponent<SkillDescriptionPanel>();
		panel.nameLabel = Label(panel.gameObject, "Name");
		panel.descriptionLabel = Label(panel.gameObject, "Text");
		panel.buyButtons = Go(panel.gameObject, "Buy");
		panel.buyButtonPrice = Label(panel.buyButtons, "Price");
		panel.augmentButtons = Go(panel.gameObject, "Augment");
		panel.augmentButtonPrice = Label(panel.augmentButtons, "Price");
		panel.maxedButtons = Go(panel.gameObject, "Maxed");
		// The tutorial popup is an inactive plain object holding the pet, and the 1280 by 720
		// blocker box starts disabled.
		scene.tutorialPopup = Off(go, "Tutorial");
		scene.pet = Pet(scene.tutorialPopup, "Fuzzy");
		scene.tutorialCollider = Box(Go(go, "TutorialBlocker"), 1280, 720);
		scene.tutorialCollider.enabled = false;
		scene.darkMask = Add<UITexture>(go, "DarkMask");
		scene.untutorTextBox = Add<TweenScale>(go, "Untutor");
		scene.untutorDialogue = Label(scene.untutorTextBox.gameObject, "Dialogue");
		scene.BackButton = Button(go, "Back", "Back");
		return scene;
	}

	static SkillTreeSceneShowcase Showcase()
	{
		var scene = Add<SkillTreeSceneShowcase>(root, "SkillTreeSceneShowcase");
		// The skills panel sits under the zoom target, so whatever zooms that target carries the
		// panel with it.
		scene.zoomAnimationTarget = Go(scene.gameObject, "Zoom");
		scene.skillPanel = Go(scene.zoomAnimationTarget, "Skills").transform;
		return scene;
	}

	static RockSmithScene RockSmith()
	{
		var scene = Add<RockSmithScene>(root, "RockSmithScene");
		var go = scene.gameObject;
		scene.FireAmountLabel = Label(go, "FireCount");
		scene.FirePriceLabel = Label(go, "FirePrice");
		scene.IceAmountLabel = Label(go, "IceCount");
		scene.IcePriceLabel = Label(go, "IcePrice");
		scene.ShockAmountLabel = Label(go, "ShockCount");
		scene.ShockPriceLabel = Label(go, "ShockPrice");
		return scene;
	}

	static GuardianScene Guardians()
	{
		var scene = Add<GuardianScene>(root, "GuardianScene");
		var go = scene.gameObject;
		scene.skillPanel = Go(go, "Guardians").transform;
		scene.postSpacer = Go(scene.skillPanel.gameObject, "Spacer").transform;
		// The guardian button template is created outside the root and registered as a prefab for
		// the scene to copy.
		var button = Add<GuardianButton>(null, "GuardianButton");
		button.name = Label(button.gameObject, "Name");
		button.priceBar = Go(button.gameObject, "PriceBar");
		button.price = Label(button.priceBar, "Price");
		button.icon = Sprite(button.gameObject, "Icon");
		button.equiped = Go(button.gameObject, "Hired");
		button.canAffordIndicator = Go(button.gameObject, "Affordable");
		scene.buttonPrefab = Prefab(button);
		var panel = scene.GuardianDescriptionPanel = Add<GuardianDescriptionPanel>(go, "Description");
		panel.nameLabel = Label(panel.gameObject, "Name");
		panel.descriptionLabel = Label(panel.gameObject, "Text");
		panel.buyButtons = Go(panel.gameObject, "Buy");
		panel.buyButtonPrice = Label(panel.buyButtons, "Price");
		panel.maxedButtons = Go(panel.gameObject, "Hired");
		return scene;
	}

	static ShopTypeScene ShopTypes()
	{
		var scene = Add<ShopTypeScene>(root, "ShopTypeScene");
		scene.hasDiscountIndicator = Go(scene.gameObject, "DiscountBadge");
		return scene;
	}

	static ShopScene Shop(ShopManager shop)
	{
		var scene = Add<ShopScene>(root, "ShopScene");
		var go = scene.gameObject;
		scene.dynamicPanel = Add<UIScrollView>(go, "Items");
		scene.DescriptionLabel = Label(go, "About");
		var panel = scene.ShopDescriptionPanel = Off(go, "Description").AddComponent<ShopDescriptionPanel>();
		panel.nameLabel = Label(panel.gameObject, "Name");
		panel.descriptionLabel = Label(panel.gameObject, "Text");
		panel.buyButtons = Go(panel.gameObject, "Buy");
		panel.buyButtonPrice = Label(panel.buyButtons, "Price");
		panel.maxedButtons = Go(panel.gameObject, "Owned");

		// The spacer is placed inside the scroll view, while the loading icon and error label sit
		// on the scene object.
		shop.postScrollViewSpacer = Add<UIWidget>(scene.dynamicPanel.gameObject, "Spacer");
		shop.loadingIcon = Sprite(go, "Loading");
		shop.loadingError = Label(go, "LoadingError", "The store could not be reached.");
		// Each shop button type gets name and price labels from ShopButton, then its own extra
		// fields, and is registered as a prefab.
		var magic = ShopButton<MagicItemButton, VirtualPurchaseItem>("MagicItemButton");
		magic.amount = Label(magic.gameObject, "Amount");
		shop.magicButtonPrefab = Prefab(magic);
		var crystals = ShopButton<CrystalPackButton, VirtualPurchaseItem>("CrystalPackButton");
		crystals.amount = Label(crystals.gameObject, "Amount");
		shop.crystalButtonPrefab = Prefab(crystals);
		var rubies = ShopButton<RubyPackButton, CashPurchaseItem>("RubyPackButton");
		rubies.amount = Label(rubies.gameObject, "Amount");
		shop.rubyButtonPrefab = Prefab(rubies);
		shop.specialPackButtonPrefab = Prefab(ShopButton<SpecialPackButton, CashPurchaseItem>("SpecialPackButton"));
		var permanent = ShopButton<PermanentItemButton, VirtualPurchaseUpgrade>("PermanentItemButton");
		permanent.priceBar = Go(permanent.gameObject, "PriceBar");
		permanent.alreadyOwnedBar = Go(permanent.gameObject, "Owned");
		permanent.discountBar = Go(permanent.gameObject, "Discount");
		permanent.discountTimer = Label(permanent.discountBar, "Timer");
		shop.permanentButtonPrefab = Prefab(permanent);
		// Gathers the icon names from all five price lists, with Concat<BasePurchaseEntity>
		// joining the differing item types, and makes one sprite prefab per distinct name.
		shop.iconTypes = ItemPricesRepository.GetCrystalPacks().Concat(ItemPricesRepository.GetMagicItems())
			.Concat<BasePurchaseEntity>(ItemPricesRepository.GetPermanentItems()).Concat(ItemPricesRepository.GetRubyPacks())
			.Concat(ItemPricesRepository.GetSpecialPacks()).Select(x => x.IconName).Distinct()
			.Select(x => Prefab(Sprite(null, x)).gameObject).ToList();
		return scene;
	}

	/// <summary>
	/// T must be a ShopButton over a matching purchase entity type, so the name and price fields
	/// exist for each of the button kinds.
	/// </summary>
	static T ShopButton<T, TInfo>(string name) where T : ShopButton<TInfo> where TInfo : BasePurchaseEntity
	{
		var button = Add<T>(null, name);
		button.name = Label(button.gameObject, "Name");
		button.price = Label(button.gameObject, "Price");
		return button;
	}

	static RewardScene Rewards()
	{
		var scene = Add<RewardScene>(root, "RewardScene");
		scene.ScrollView = Add<UIScrollView>(scene.gameObject, "Rewards");
		scene.SecretKeyAttention = Sprite(scene.gameObject, "SecretKey").gameObject.AddComponent<TweenScale>();
		// The reward slot template is a prefab with labels and claim and done markers for the
		// scene's scroll view.
		var slot = Add<RewardSlot>(null, "RewardSlot");
		slot.descriptionLabel = Label(slot.gameObject, "Reward");
		slot.progressLabel = Label(slot.gameObject, "Progress");
		slot.rewardLabel = Label(slot.gameObject, "Prize");
		slot.claimButton = Go(slot.gameObject, "Claim");
		slot.doneMark = Go(slot.gameObject, "Done");
		scene.RewardSlotPrefab = Prefab(slot);
		return scene;
	}

	static T Popup<T>(GameWidePopupController controller, string name) where T : ParametrisedPopup
	{
		// Every popup starts inactive and is appended to the controller's list; the player's
		// commands treat the first active entry in this list as the open popup.
		var popup = Off(controller.gameObject, name).AddComponent<T>();
		controller.popups.Add(popup);
		return popup;
	}

	static ContentUnlockItem Unlock(ContentUnlockType type, string name, string description) =>
		new ContentUnlockItem { unlockType = type, unlockName = name, description = description, iconName = "unlock" + type, iconScale = 1 };

	static void Popups(GameWidePopupController c)
	{
		var credits = Popup<CreditsPopup>(c, "Credits");
		credits.key = Label(credits.gameObject, "Text", "Made by a small team that loves ballistas.");
		var bank = Popup<DailyBankPopup>(c, "DailyBank");
		bank.Message = Label(bank.gameObject, "Message");
		var daily = Popup<DailyRewardsRollPopup>(c, "DailyReward");
		// Eight day backgrounds, Day1 to Day8, each with a mini wheel, but ticks only for the
		// first seven.
		daily.backgrounds = Enumerable.Range(1, 8).Select(i => Sprite(daily.gameObject, "Day" + i)).ToArray();
		daily.miniWheels = daily.backgrounds.Select(x => Sprite(x.gameObject, "Wheel")).ToArray();
		daily.Ticks = daily.backgrounds.Take(7).Select(x => Go(x.gameObject, "Tick")).ToArray();

		var spin = Popup<SpinShieldPopup>(c, "SpinShield");
		spin.buttonsReroll = Button(spin.gameObject, "Reroll", "Spin again");
		spin.buttonsClose = Button(spin.gameObject, "Close", "Close");
		spin.label = Label(spin.gameObject, "Note", "Watch a video to spin again").gameObject;
		spin.VideoInterruptedPopup = Off(spin.gameObject, "VideoInterrupted");
		spin.TryShowAdPopup = AdPopup(spin.gameObject);
		var circle = spin.circle = Add<RewardCircle>(spin.gameObject, "Circle");
		circle.wheel = Go(circle.gameObject, "Wheel").transform;
		// The wheel has eight reward icon slots under a rotating transform and three pointer
		// sprites on the circle itself.
		circle.rewardIcons = Enumerable.Range(1, 8).Select(i => Icon(circle.wheel.gameObject, "Slot" + i)).ToArray();
		circle.slotIcons = new[] { "Left", "Center", "Right" }.Select(x => Sprite(circle.gameObject, x + "Pointer")).ToArray();

		var message = Popup<MessageBoxPopup>(c, "MessageBox");
		message.description = Label(message.gameObject, "Message");
		var rubies = Popup<OutOfRubysPopup>(c, "OutOfRubys");
		rubies.description = Label(rubies.gameObject, "Message");
		rubies.price = Label(rubies.gameObject, "Price");
		var crystals = Popup<OutOfCrystalsPopup>(c, "NotEnoughCrystals");
		crystals.price = Label(crystals.gameObject, "Price");
		var exchange = Popup<BuyWithRubysPopup>(c, "BuyWithRubys");
		exchange.price = Label(exchange.gameObject, "Price");
		var enchant = Popup<BuyEnchantmentPopup>(c, "BuyEnchantment");
		enchant.Icon = Sprite(enchant.gameObject, "Icon");
		enchant.Name = Label(enchant.gameObject, "Name");
		enchant.Price = Label(enchant.gameObject, "Price");
		var key = Popup<GiftKeyPopup>(c, "GiftKey");
		key.key = Label(key.gameObject, "Key");
		// The gift key popup's input is the only UIInput built here, and its label is the key
		// label, so text typed into the input shows there.
		key.input = key.gameObject.AddComponent<UIInput>();
		key.input.label = key.key;
		var redeem = Popup<GiftRedeemPopup>(c, "GiftRedeem");
		redeem.button = Button(redeem.gameObject, "Close", "Close");
		redeem.status = Label(redeem.gameObject, "Status");
		var gift = Popup<GiftReceivedPopup>(c, "GiftReceived");
		gift.GiftMessage = Label(gift.gameObject, "Message");
		gift.grid = Add<UIGrid>(gift.gameObject, "Rewards");
		// The gift icon is built outside the root as a prefab for the popup's grid.
		gift.giftItemIconPrefab = Prefab(Icon(null, "GiftItemIcon"));

		var unlock = Popup<ContentUnlockPopup>(c, "ContentUnlock");
		unlock.unlockName = Label(unlock.gameObject, "Name");
		unlock.unlockDescription = Label(unlock.gameObject, "Text");
		unlock.spritePivot = Go(unlock.gameObject, "Pivot").transform;
		unlock.unlockSprite = Sprite(unlock.spritePivot.gameObject, "Icon");
		var rays = Sprite(unlock.gameObject, "Rays").gameObject;
		rays.AddComponent<TweenAlpha>();
		rays.AddComponent<TweenScale>();
		// The rays object, with its alpha and scale tweens, is the popup's only tween target.
		unlock.tweens = new[] { rays };
		// Eight unlock entries, one per content type, each using the icon naming from Unlock.
		unlock.UnlockItems = new[]
		{
			Unlock(ContentUnlockType.Skills, "Skill Maze", "Buy and upgrade skills with crystals."),
			Unlock(ContentUnlockType.Wheel, "Reward Wheel", "After every victory, spin a wheel of rewards."),
			Unlock(ContentUnlockType.Guardians, "Guardian Spirits", "Hire forest spirits to guard your ballista."),
			Unlock(ContentUnlockType.Boltsmith, "Boltsmith", "Fire, ice and shock enchantments for your bolts."),
			Unlock(ContentUnlockType.Untutor, "Untutor", "Forget your skills and get most of their price back."),
			Unlock(ContentUnlockType.OneTimeGift1, "Gift", "A wheel of fine rewards."),
			Unlock(ContentUnlockType.OneTimeGift2, "Gift", "A wheel of finer rewards."),
			Unlock(ContentUnlockType.OneTimeGift3, "Gift", "A wheel of the finest rewards."),
		};

		var offer = Popup<SuperSpecialOfferPopup>(c, "SuperSpecialOffer");
		offer.itemName = Label(offer.gameObject, "Name");
		offer.itemDescription = Label(offer.gameObject, "Text");
		offer.itemIcon = Sprite(offer.gameObject, "Icon");
		offer.itemPrice = Label(offer.gameObject, "Price");
		offer.timeText = Label(offer.gameObject, "Time");
		var unlearn = Popup<UnlearnSkillsPopup>(c, "UnteachSkills");
		unlearn.summary = Label(unlearn.gameObject, "Summary");
		// The reward roll popup needs no fields set here and is only created and registered.
		Popup<RewardRollPopup>(c, "RewardRoll");
		var roll = Popup<FreeRollVideoPopup>(c, "FreeRollVideo");
		roll.timer = Label(roll.gameObject, "Timer");
		roll.description = Label(roll.gameObject, "Text");
		roll.videoButton = Button(roll.gameObject, "Watch", "Watch a video");
	}
}
