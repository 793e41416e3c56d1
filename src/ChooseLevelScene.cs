/*
 * Builds the level map and decides what happens when it opens. FillPanel spawns one button per
 * level and spaces them along a horizontal strip. Opened uses the resulting views to limit
 * scrolling by stars earned, park the pet above the last unlocked level, fill the world lock
 * labels, and choose which popup and pet dialogue to run. Pet talk comes from two coroutines: a
 * nagging chest tutorial, kept in startedCoroutine so Closed can stop it, and an occasional random
 * remark limited by _lastCommentTime. Back only leaves once the tutorial has reached
 * StartedBossFight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;

public class ChooseLevelScene : SceneBase
{
    public GameObject scrollPanel;
    public MascottController pet;
    public DraggableView draggableView;

    public PlayLevelButton playLevelPrefab;
    public ChestButton chestPrefab;

    public UILabel W2LockCounts;
    public UILabel W3LockCounts;
    public UILabel W4LockCounts;
    public GameObject W2Lock, W2Unlock;
    public GameObject W3Lock, W3Unlock;
    public GameObject W4Lock, W4Unlock;

    public GameObject BackButton;

    /// <summary>
    /// Star totals that unlock worlds 2, 3 and 4; Opened compares TotalEarnedStars against them for
    /// both the scroll limits and the lock badges.
    /// </summary>
    public const int World_2_Required_Stars = 12;
    public const int World_3_Required_Stars = 32;
    public const int World_4_Required_Stars = 56;
    public GameObject InvasionExplanation;

    /// <summary>
    /// Time of the last random remark; it starts at the DateTime default, so the first open always
    /// passes the one-minute check.
    /// </summary>
    private DateTime _lastCommentTime;
    /// <summary>
    /// Handle of the tutorial coroutine so StopTutorial can cancel it; it stays null if the
    /// tutorial never started.
    /// </summary>
    private Coroutine startedCoroutine;

    public override void Opened(object[] freeParams)
    {
        // ToList runs the lazy FillPanel exactly once here; enumerating it again would destroy and
        // respawn every button.
        var views = FillPanel(scrollPanel.transform).ToList();
        int earnedStars = LevelStarsPersistance.TotalEarnedStars();
        // Victory on level "4-30" counts as a completed invasion, which unlocks the widest scroll
        // range and hides the pet.
        bool completedInvasion = LevelStarsPersistance.Get("4-30").VictoryStar;
        InvasionExplanation.SetActive(completedInvasion);

        // maxPos caps how far the map scrolls. Checks run from most to least progress and the
        // first match wins; e.g. 40 stars fails the world-4 test (56) but passes world 3 (32),
        // giving 5580. The star tiers step by 2000, which is one world's width in FillPanel.
        if (completedInvasion)
        {
            draggableView.maxPos = 8215;
        }
        else if (earnedStars >= World_4_Required_Stars && LevelStarsPersistance.Get("3-24").VictoryStar)
        {
            draggableView.maxPos = 7360;
        }
        else if (earnedStars >= World_4_Required_Stars)
        {
            draggableView.maxPos = 7030;
        }
        else if (earnedStars >= World_3_Required_Stars)
        {
            draggableView.maxPos = 5580;
        }
        else if (earnedStars >= World_2_Required_Stars)
        {
            draggableView.maxPos = 3580;
        }
        else
        {
            draggableView.maxPos = 1580;
        }
        
        // Last with a predicate throws when nothing matches, so at least one level must report as
        // unlocked.
        var lastActiveLevel = views.Last(x => LevelsManager.IsUnlocked(x.Info));
        pet.gameObject.SetActive(!completedInvasion);
        // The pet sits 120 units above the button of the furthest unlocked level.
        pet.transform.localPosition = lastActiveLevel.transform.localPosition + new Vector3(0, 120);
        var asChest = lastActiveLevel as ChestButton;
        // A "OneTimeGift" chest as the furthest unlocked level makes the pet cheer and also
        // suppresses the random remark below.
        bool giftChest = asChest != null && asChest.Info.ChestId.StartsWith("OneTimeGift");
        if (giftChest)
        {
            pet.SetFace(FaceSprite.faceCheered);
        }
        else
        {
            pet.SetFace(FaceSprite.faceSarcastic);
        }

        // Labels read earned/required, e.g. "20/32" for world 3 with 20 stars. They are filled
        // even for worlds that are already unlocked.
        W2LockCounts.text = earnedStars + "/" + World_2_Required_Stars;
        W3LockCounts.text = earnedStars + "/" + World_3_Required_Stars;
        W4LockCounts.text = earnedStars + "/" + World_4_Required_Stars;
        W2Lock.SetActive(earnedStars < World_2_Required_Stars);
        W2Unlock.SetActive(earnedStars >= World_2_Required_Stars);
        W3Lock.SetActive(earnedStars < World_3_Required_Stars);
        W3Unlock.SetActive(earnedStars >= World_3_Required_Stars);
        W4Lock.SetActive(earnedStars < World_4_Required_Stars);
        W4Unlock.SetActive(earnedStars >= World_4_Required_Stars);

        if (!completedInvasion)
        {
            // Scrolls so the furthest unlocked level lands 425 units from the view's origin; e.g.
            // a button at x 2300 gives position -1875.
            draggableView.ResetToPosition(-lastActiveLevel.transform.localPosition.x + 425);
        }
        else
        {
            // After the invasion the view jumps to a fixed spot near the end of its range.
            draggableView.ResetToPosition(-8190);
        }


        pet.CloseTextBox();

        // Players before the StartedBossFight step get the chest tutorial. Everyone else has any
        // leftover tutorial stopped and the text box closed.
        if (TutorialPersistance.Value < TutorialPersistance.StartedBossFight)
        {
            startedCoroutine = StartCoroutine(TutorialSomethingUnlocked());
        }
        else
        {
            StopTutorial();
        }

        // The integer Random.Range excludes its upper bound, so this is a 50% roll. A remark also
        // needs more than a minute since the last one, no gift chest, and the tutorial past
        // StartedBossFight.
        bool rollTheDice = UnityEngine.Random.Range(0, 2) == 0;
        bool enoughTimePassed = (DateTime.UtcNow - _lastCommentTime).TotalMinutes > 1;
        bool afterFirstLevel = TutorialPersistance.Value >= TutorialPersistance.StartedBossFight;

        if (!giftChest && rollTheDice && enoughTimePassed && afterFirstLevel)
        {
            StartCoroutine(MakeBitterComment(lastActiveLevel.Info.World));
        }

        // At most one popup per opening. A due special offer is launched and shown first; only
        // otherwise is a due daily reward shown, with the same bank-or-plain choice as
        // ArmoryScene.
        if (SpecialOfferManager.ShouldRunSpecialOffer())
        {
            SpecialOfferManager.LaunchSpecialOffer();
            GameWidePopupController.Instance.Show("SuperSpecialOffer");
        }
        else if(DailyRewardsManager.ShouldRunDailyReward())
        {
            if (InventoryManager.HasOwned(UpgradeItemType.Guardian_Bank))
            {
                GameWidePopupController.Instance.Show("DailyBank");
            }
            else
            {
                GameWidePopupController.Instance.Show("DailyReward", DailyRewardsManager.DaysPassed);
            }
        }

        // The back button stays hidden during the early tutorial, matching the guard in Back.
        BackButton.SetActive(TutorialPersistance.Value >= TutorialPersistance.StartedBossFight);

    }
    private IEnumerator MakeBitterComment(int world)
    {
        // The time is stamped before the list is built, so even a remark that ends early restarts
        // the one-minute cooldown.
        _lastCommentTime = DateTime.UtcNow;

        string[] matchingComments = ListComments(world).ToArray();
        // An empty list ends the coroutine without opening the text box.
        if (matchingComments.IsNullOrEmpty())
        {
            yield break;
        }

        // The pick is uniform over the list, so a line yielded more than once is proportionally
        // more likely.
        int commentIndex = UnityEngine.Random.Range(0, matchingComments.Length);

        yield return pet.WaitForOpenTextBox(matchingComments[commentIndex]);
        // Realtime seconds ignore Time.timeScale, so the remark stays up five real seconds even if
        // the game is paused or slowed.
        yield return new WaitForSecondsRealtime(5);
        yield return pet.WaitForCloseTextBox();
    }

    /// <summary>
    /// Lazily yields the remarks that are possible for a world. The first four lines are always
    /// included. The rest depend on the world number, the local weekday, and whether the "rainbow"
    /// code has been used.
    /// </summary>
    private IEnumerable<string> ListComments(int world)
    {
        yield return "[251806]What am I even doing here..?[-]";
        yield return "[251806]I wish I refused this job offer...[-]";
        yield return "[251806]This journey is way too dangerous..[-]";
        yield return "[251806]I heard augmenting skills gives them amazing power.[-]";
        // Only worlds below 4 get this block; worlds 2 and 3 also get the two lines under world >
        // 1.
        if (world < 4)
        {
            yield return "[251806]Why do winged demons follow a path? It makes no sense.[-]";
            yield return "[251806]How is this platform floating? It's weird[-]";
            // The code hint is offered only while GiftRedeemPopup reports "rainbow" as unused.
            if (!GiftRedeemPopup.WasAlreadyUsed("rainbow"))
            {
                yield return "[251806]Psst, want to know a secret code? It's [006600]rainbow[-].[-]";
            }
            if (world > 1)
            {
                yield return "[251806]\"Go on a quest\" they said... \"It'll be fun\" they said...[-]";
                yield return "[251806]I heard forest spirits have magnificent powers[-]";
            }
        }
        // DateTime.Now is local time, so the Monday lines follow the device clock.
        if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
        {
            yield return "[251806]I hate Mondays[-]";
            yield return "[251806]Mondays are the worst[-]";
            yield return "[251806]Why is everything so.. Oh, right, it's Monday...[-]";
        }
        // World 1 also gets the winged-demons line from the block above, and the last line is
        // listed twice, so both carry double weight in the random pick.
        if (world == 1)
        {
            yield return "[251806]Why do winged demons follow a path? It makes no sense.[-]";
            yield return "[251806]So peaceful... So beautiful... It's depressing.";
            yield return "[251806]See that cloud in the distance? I bet it will rain.[-]";
            yield return "[251806]Trees everywhere...[-]";
            yield return "[251806]We still have a long way to go.[-]";
            yield return "[251806]We should reach Silent Forest soon.[-]";
            yield return "[251806]I heard Silent Forest can be scary.[-]";
            yield return "[251806]We will keep meeting stronger and stronger demons.[-]";
            yield return "[251806]I really hope we will not run into Hypnocrab[-]";
            yield return "[251806]I really hope we will not run into Hypnocrab[-]";
        }
        if (world == 2)
        {
            yield return "[251806]This fog is unsettling.[-]";
            yield return "[251806]What monstrocity will be lurking for us here?[-]";
            yield return "[251806]Stars are shining bright tonight.[-]";
            yield return "[251806]I saw something move behind that tree...[-]";
            yield return "[251806]I don't like this forest at all.[-]";
            yield return "[251806]We are getting closer to Golden Falls.[-]";
            yield return "[251806]I heard Golden Falls are beautiful. Probably untrue.[-]";
            yield return "[251806]This silence is unnatural[-]";
            yield return "[251806]Silent Forest... At least the name is correct.[-]";
        }
        if (world == 3)
        {
            yield return "[251806]I would not dare to go anywhere near water.[-]";
            yield return "[251806]I bet there are huge monsters hiding in these lakes.[-]";
            yield return "[251806]Golden Falls.. not bad, but overrated.[-]";
            yield return "[251806]This sky color is weird.[-]";
            yield return "[251806]How come we can see stars? It's middle of the day.[-]";
            yield return "[251806]This water has weird color.[-]";
            yield return "[251806]I don't trust those lakes.[-]";
            yield return "[251806]Seaside Peaks are getting closer and closer[-]";
            yield return "[251806]This place looks nice.. I don't trust it.[-]";
            yield return "[251806]At this rate we will reach Seaside Peaks soon.[-]";
            yield return "[251806]Not that long until we reach Seaside Peaks.[-]";
            yield return "[251806]I heard demons are much weaker here than in their domain.[-]";
        }
        if (world == 4)
        {
            yield return "[251806]What have they done to this place..?[-]";
            yield return "[251806]Just few weeks ago this land was green and peaceful.[-]";
            yield return "[251806]This is what will happen to kingdom if we don't stop them.[-]";
            yield return "[251806]I had a friend who lived here before it all started...[-]";
            yield return "[251806]I can't believe how quickly this place turned into hell.[-]";
            yield return "[251806]This is what happens when you unleash infestors onto land... [-]";
            yield return "[251806]We must stop them before entire kingdom looks like this.[-]";
            yield return "[251806]This place makes me sad.[-]";
            yield return "[251806]Everything burned into ashes...[-]";
            yield return "[251806]This much land destroyed that fast..[-]";
        }
    }


    /// <summary>
    /// Scrolls from 0 to -7980 in steps of 30, one step per frame after a frame wait, which takes
    /// 267 frames.
    /// </summary>
    public IEnumerator FlyBy()
    {
        for (int i = 0; i < 8000; i += 30)
        {
            yield return null;
            draggableView.ResetToPosition(-i);
        }
    }

    /// <summary>
    /// A chain of tap-to-advance lines: each WaitForTextTouched waits for a tap before the next
    /// line and can change the pet's face. It runs until StopTutorial cancels it from Opened or
    /// Closed, or until it reaches the end and closes the box itself.
    /// </summary>
    public IEnumerator TutorialSomethingUnlocked()
    {
        yield return pet.WaitForOpenTextBox("[251806]Seems you unlocked something.[-]", FaceSprite.faceSarcastic);
        yield return pet.WaitForTextTouched();
            
        yield return pet.WaitForTextTouched("[251806]Tap chest to open it[-]");
        yield return pet.WaitForTextTouched("[251806]Go on, you can do it now.[-]");
        yield return pet.WaitForTextTouched("[251806]Open the chest.[-]");
        yield return pet.WaitForTextTouched("[251806]By clicking it.[-]");
        yield return pet.WaitForTextTouched("[251806]With your finger.[-]");
        yield return pet.WaitForTextTouched("[251806]What are you waiting for?[-]");
        yield return pet.WaitForTextTouched("[251806]Tap chest to unlock new content.[-]");
        yield return pet.WaitForTextTouched("[251806]You have to put your finger above chest[-]");
        yield return pet.WaitForTextTouched("[251806]And then steadily lower it until it touches.[-]");
        yield return pet.WaitForTextTouched("[251806]You can do it.[-]");
        yield return pet.WaitForTextTouched("[251806]I believe in you.[-]");

        yield return pet.WaitForTextTouched("[251806]Open the chest.[-]");
        yield return pet.WaitForTextTouched("[251806]The chest is waiting.[-]");
        yield return pet.WaitForTextTouched("[251806]The chest is luring you.[-]");
        yield return pet.WaitForTextTouched("[251806]Can you hear it?[-]");
        yield return pet.WaitForTextTouched("[663300]''Open me!''[-]");
        yield return pet.WaitForTextTouched("[663300]''Please open me!''[-]");
        yield return pet.WaitForTextTouched("[251806]See? it is talking to you.[-]");
        yield return pet.WaitForTextTouched("[663300]''Please open me!''[-]");
        yield return pet.WaitForTextTouched("[663300]''Don't make Fuzzy wait.''[-]");
            
        yield return pet.WaitForTextTouched("[251806]Yeah, by the way, my name is Fuzzy.[-]");
        yield return pet.WaitForTextTouched("[251806]Oh, your name?[-]");
        yield return pet.WaitForTextTouched("[251806]I don't care[-]");
        yield return pet.WaitForTextTouched("[251806]...[-]");
        yield return pet.WaitForTextTouched("[251806].....[-]");
        yield return pet.WaitForTextTouched("[663300]''Fuzzy has things to do''[-]");
        yield return pet.WaitForTextTouched("[663300]''Fuzzy has places to be''[-]");
        yield return pet.WaitForTextTouched("[663300]''Fuzzy needs you to get on with it.''[-]");
        yield return pet.WaitForTextTouched("[251806]...[-]");
        yield return pet.WaitForTextTouched("[663300]''Oh no, Fuzzy's getting angry!''[-]");
        yield return pet.WaitForTextTouched("[251806]...[-]");
        yield return pet.WaitForTextTouched("[251806]Dude, seriously.[-]");
        yield return pet.WaitForTextTouched("[251806]Oh come on, touch the chest, will you?[-]");
        yield return pet.WaitForTextTouched("[251806]Pleeeease?[-]", FaceSprite.faceCheered);
        yield return pet.WaitForTextTouched("[251806]...[-]", FaceSprite.faceSarcastic);
        yield return pet.WaitForTextTouched("[251806]Oh you sociopath.[-]");
        // This analytics design event fires only if the player taps through every line before it.
        GameAnalytics.NewDesignEvent("OhYouSociapath");
        yield return pet.WaitForTextTouched("[251806]Enjoying yourself?[-]");
        yield return pet.WaitForTextTouched("[251806][Sigh...][-]");
        yield return pet.WaitForTextTouched("[251806]Click the chest...[-]");
        yield return pet.WaitForCloseTextBox(false);
    }

    /// <summary>
    /// Works whether or not the tutorial started: a null handle skips StopCoroutine, and the text
    /// box is closed either way.
    /// </summary>
    private void StopTutorial()
    {
        if (startedCoroutine != null)
        {
            StopCoroutine(startedCoroutine);
        }
        pet.CloseTextBox();
    }

    public override void Closed()
    {
        // The tutorial is stopped before the base close so its dialogue cannot keep running after
        // the scene closes.
        StopTutorial();
        base.Closed();
    }

    public override void Back()
    {
        // Before StartedBossFight, Back does nothing.
        if (TutorialPersistance.Value >= TutorialPersistance.StartedBossFight)
        {
            ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
        }
    }

    /// <summary>
    /// Lazy iterator: nothing happens until it is enumerated. It then destroys the existing buttons
    /// under target and, for each world group, instantiates the matching prefab, initializes and
    /// positions it, and yields it. GroupBy keeps worlds in first-seen order and levels in source
    /// order within each world.
    /// </summary>
    public IEnumerable<BaseLevelButton> FillPanel(Transform target)
    {
        target.transform.KillAllChildren<ChestButton>();
        target.transform.KillAllChildren<PlayLevelButton>();

        foreach (var world in LevelsManager.LevelInfos.GroupBy(x => x.World))
        {
            // World keys start at 1, and worldIndex times 2000 gives each world its own 2000-unit
            // band.
            int worldIndex = world.Key - 1;
            int worldCount = world.Count();
            int indexInWorld = 0;
            const int totalWorldButtonSpace = 2000;
            // The first world uses a 40-unit left margin and later worlds use 170; every world
            // keeps a 140-unit right margin.
            int leftMargin = worldIndex == 0 ? 40 : 170;
            int rightMargin = 140;

            foreach (var levelInfo in world)
            {
                BaseLevelButton button;

                if (levelInfo is ChestLevelInfo)
                {
                    button = Instantiate(chestPrefab);
                }
                else if (levelInfo is PlayLevelInfo)
                {
                    button = Instantiate(playLevelPrefab);
                }
                else
                {
                    // Any other LevelInfo subtype aborts the enumeration with an exception.
                    throw new Exception("Unknown level type");
                }

                button.Init(levelInfo);
                button.transform.RepositionToParent(target);

                // Each level is centered in an equal slot. For example, world 2 with 10 levels
                // starts at 2170 with 1690 available, so each slot is 169 wide and the adjuster is
                // 84.5. That puts level 0 at 2254.5 and level 9 at 3775.5.
                float worldPosition = worldIndex*totalWorldButtonSpace + leftMargin;
                float availableSpace = totalWorldButtonSpace - rightMargin - leftMargin;
                float levelPosition = availableSpace*indexInWorld/worldCount;

                float adjuster = availableSpace/worldCount/2;

                float xPos = worldPosition + levelPosition + adjuster;

                // The y position follows a sine of x with amplitude 30 around -120, so buttons
                // undulate between -150 and -90.
                float yPos = Mathf.Sin(xPos*0.004f)*30 - 120;
                

                button.transform.localPosition = new Vector3(xPos, yPos);

                // Shards show on even indices within a world (0, 2, 4…), and the index restarts
                // for each world.
                button.DisplayShards((indexInWorld%2 == 0));

                indexInWorld++;

                yield return button;
            }
        }
    }
}
