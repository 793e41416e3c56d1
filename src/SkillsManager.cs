/*
 * Holds two hard-coded skill trees and builds UI buttons for them under a given parent transform.
 * Both lists describe the same 41 ids and parent links, rooted at id 1 with parentSkillID 0.
 * skillsCache carries names, descriptions, four-step level texts and improvement values, while
 * skillsCacheTrailer carries only ids, parents, icons and its own positions. Awake publishes the
 * component through the static Instance and calls Init on each skillsCache entry. FillPanel and
 * FillPanelTrailer each call KillAllChildren<SkillButton> on the target and instantiate one
 * buttonPrefab copy per entry at its buttonPosition. Only after every button exists do they call
 * Init on each button with the full list; the trailer variant also returns that list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// As a MonoBehaviour it lives on a scene object. Both lists are filled by field initializers when
/// the component is constructed, which happens before Awake, so both data tables already exist when
/// Awake and the fill methods read them.
/// </summary>
public class SkillsManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake to the component that ran it. It stays null until some
    /// SkillsManager has woken, and if several instances wake, the one that woke last is the one
    /// stored.
    /// </summary>
    public static SkillsManager Instance;
    /// <summary>
    /// Template copied once per list entry by both fill methods; each copy gets its skillInfo and
    /// position from its entry. Unity's Instantiate throws when given a null original, so a fill
    /// call with no prefab assigned fails on its first entry, and only when the list is non-empty.
    /// </summary>
    public SkillButton buttonPrefab;

/// <summary>
/// Layout-only tree: each entry sets id, parentSkillID, SkillIcon and buttonPosition and nothing
/// more. Ids and parent links match skillsCache entry for entry, but positions differ, e.g. id 3
/// sits at (328,105) here and at (280,150) in skillsCache. Awake does not call Init on these
/// entries. List order decides button order: id 41 follows id 30, so ids do not ascend through the
/// list, yet each parent still appears before its children.
/// </summary>
public List<SkillInfo> skillsCacheTrailer = new List<SkillInfo>()
{
    new SkillInfo() { id = 1, parentSkillID = 0, SkillIcon="skill01", buttonPosition=Vector3.zero       },
    new SkillInfo() { id = 2, parentSkillID = 1, SkillIcon="skill02", buttonPosition=new Vector3(110,110)        },
    new SkillInfo() { id = 3, parentSkillID = 2, SkillIcon="skill13", buttonPosition=new Vector3(328,105)       },
    new SkillInfo() { id = 4, parentSkillID = 1, SkillIcon="skill03", buttonPosition=new Vector3(-110,110)       },
    new SkillInfo() { id = 5, parentSkillID = 1, SkillIcon="skill04", buttonPosition=new Vector3(110,-110)       },
    new SkillInfo() { id = 6, parentSkillID = 1, SkillIcon="skill05", buttonPosition=new Vector3(-110,-110)       },   

    new SkillInfo() { id = 7, parentSkillID = 3, SkillIcon="skill06", buttonPosition=new Vector3(579,86)       },   
    new SkillInfo() { id = 8, parentSkillID = 5, SkillIcon="skill07", buttonPosition=new Vector3(288,-56)         },   
    new SkillInfo() { id = 9, parentSkillID = 5, SkillIcon="skill08", buttonPosition=new Vector3(313,-217)    },   

    new SkillInfo() { id = 10, parentSkillID = 5, SkillIcon="skill10", buttonPosition=new Vector3(158,-270)    },      
    new SkillInfo() { id = 11, parentSkillID = 10, SkillIcon="skill09", buttonPosition=new Vector3(305,-385)        },   
    new SkillInfo() { id = 12, parentSkillID = 10, SkillIcon="skill11", buttonPosition=new Vector3(80,-399)         },

    new SkillInfo() { id = 13, parentSkillID = 8, SkillIcon="skill12", buttonPosition=new Vector3(461,-39)   },
    new SkillInfo() { id = 14, parentSkillID = 13, SkillIcon="skill14", buttonPosition=new Vector3(677,-85)     },    

    new SkillInfo() { id = 15, parentSkillID = 9, SkillIcon="skill15", buttonPosition=new Vector3(522,-198)     },   
    new SkillInfo() { id = 16, parentSkillID = 9, SkillIcon="skill16", buttonPosition=new Vector3(460,-345)    },    

    new SkillInfo() { id = 17, parentSkillID = 5, SkillIcon="skill17", buttonPosition=new Vector3(4,-231)    },      
    new SkillInfo() { id = 18, parentSkillID = 15, SkillIcon="skill18", buttonPosition=new Vector3(647,-356)     },

    new SkillInfo() { id = 19, parentSkillID = 6, SkillIcon="skill19", buttonPosition=new Vector3(-208,-248)     },   
    new SkillInfo() { id = 20, parentSkillID = 19, SkillIcon="skill20", buttonPosition=new Vector3(-70,-356)     },    
    new SkillInfo() { id = 21, parentSkillID = 19, SkillIcon="skill21", buttonPosition=new Vector3(-261,-387)     },   
    new SkillInfo() { id = 22, parentSkillID = 19, SkillIcon="skill22", buttonPosition=new Vector3(-439,-355)     },

    new SkillInfo() { id = 23, parentSkillID = 22, SkillIcon="skill23", buttonPosition=new Vector3(-621,-366)     },

    new SkillInfo() { id = 24, parentSkillID = 6, SkillIcon="skill24", buttonPosition=new Vector3(-373,-198)     },
    new SkillInfo() { id = 25, parentSkillID = 24, SkillIcon="skill25", buttonPosition=new Vector3(-643,-129)     },    
    new SkillInfo() { id = 26, parentSkillID = 24, SkillIcon="skill26", buttonPosition=new Vector3(-545,-245)     },

    new SkillInfo() { id = 27, parentSkillID = 4, SkillIcon="skill27", buttonPosition=new Vector3(-274,-50)     },
    new SkillInfo() { id = 28, parentSkillID = 27, SkillIcon="skill28", buttonPosition=new Vector3(-491,-71)     },
 
    new SkillInfo() { id = 29, parentSkillID = 4, SkillIcon="skill29", buttonPosition=new Vector3(-365,41)     },   
       
    new SkillInfo() { id = 30, parentSkillID = 29, SkillIcon="skill41", buttonPosition=new Vector3(-609,14)     },
    new SkillInfo() { id = 41, parentSkillID = 29, SkillIcon="skill30", buttonPosition=new Vector3(-681,147)     },

    new SkillInfo() { id = 31, parentSkillID = 4, SkillIcon="skill31", buttonPosition=new Vector3(-29,265)     },
    new SkillInfo() { id = 32, parentSkillID = 31, SkillIcon="skill32", buttonPosition=new Vector3(-262,193)     },    
    new SkillInfo() { id = 33, parentSkillID = 32, SkillIcon="skill33", buttonPosition=new Vector3(-476,160)     },
    new SkillInfo() { id = 34, parentSkillID = 32, SkillIcon="skill34", buttonPosition=new Vector3(-590,291)     },

    new SkillInfo() { id = 35, parentSkillID = 31, SkillIcon="skill35", buttonPosition=new Vector3(-289,316)     },
    new SkillInfo() { id = 36, parentSkillID = 35, SkillIcon="skill36", buttonPosition=new Vector3(-478,395)     },

    new SkillInfo() { id = 37, parentSkillID = 2, SkillIcon="skill37", buttonPosition=new Vector3(161,291)     },
    new SkillInfo() { id = 38, parentSkillID = 37, SkillIcon="skill38", buttonPosition=new Vector3(393,393)     },

    new SkillInfo() { id = 39, parentSkillID = 2, SkillIcon="skill39", buttonPosition=new Vector3(425,270)     },
    new SkillInfo() { id = 40, parentSkillID = 39, SkillIcon="skill40", buttonPosition=new Vector3(632,298)     },   
};


     /// <summary>
     /// Full tree of 41 entries, ids 1 to 41. Id 1 is the only root (parentSkillID 0, and no entry
     /// has id 0), and every other parentSkillID names an id that appears earlier in the list. Each
     /// entry pairs four SkillDescriptionLevels strings with four improvementValues, position by
     /// position, and its description has a {0} placeholder where a level string fits. Factor types
     /// hold multipliers (Sharper sticks second level: "30%" with 1.3f), chance types hold
     /// fractions ("20%" with .2f), and count types hold the shown number (Big stack: "12" with
     /// 12).
     /// </summary>
     public List<SkillInfo> skillsCache = new List<SkillInfo>()
     {
         new SkillInfo() { id = 1, parentSkillID = 0,

             SkillName = "Sharper sticks",
             SkillDescription = "Bolts deal more [00aaff]damage[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "10%", "30%", "50%", "100%" },
             SkillIcon="skill01",
             buttonPosition = Vector3.zero,             
             improvementType = ImprovementType.Damage,
             improvementValues = new float[] { 1.1f, 1.3f, 1.5f, 2f } }, 

         new SkillInfo() { id = 2, parentSkillID = 1,

             SkillName = "Split",
             SkillDescription = "Gives a chance to fire [00aaff]additional small bolt[-] together with regular big one. Small bolts have 30% damage of big ones. Small bolts can't be lost.\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
             SkillIcon="skill02",
                        buttonPosition = new Vector3(110,110),
             improvementType = ImprovementType.SubRockChance,
             improvementValues = new float[] { .2f, .35f, .5f, 1f } }, 

         new SkillInfo() { id = 3, parentSkillID = 2,

             SkillName = "Wood integrity",
             SkillDescription = "[00aaff]Small bolts damage[-] increased.\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "40%", "60%", "120%" },
             SkillIcon="skill13",
                        buttonPosition = new Vector3(280,150),
             improvementType = ImprovementType.SubRockDamageFactor,
             improvementValues = new float[] { 1.2f, 1.4f, 1.6f, 2.2f } },

         new SkillInfo() { id = 4, parentSkillID = 1,

             SkillName = "Rapid fire",
             SkillDescription = "Ballista has an increased [00aaff]attack rate[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "10%", "30%", "50%", "100%" },
             SkillIcon="skill03",
                        buttonPosition = new Vector3(-110,110),
             improvementType = ImprovementType.AttackRate,
             improvementValues = new float[] { 1.1f, 1.3f, 1.5f, 2f } },

         new SkillInfo() { id = 5, parentSkillID = 1,

             SkillName = "Big stack",
             SkillDescription = "You start with [00aaff]additional bolts[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "3", "6", "12", "24" },
             SkillIcon="skill04",
                        buttonPosition = new Vector3(110,-110),
             improvementType = ImprovementType.StartingRocksCountIncrease,
             improvementValues = new float[] { 3, 6, 12, 24 } },


         new SkillInfo() { id = 6, parentSkillID = 1,

             SkillName = "Hard surprise",
             SkillDescription = "First hit on each target has increased [00aaff]damage[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "30%", "60%", "100%", "200%" },
             SkillIcon="skill05",
                        buttonPosition = new Vector3(-110,-110),
             improvementType = ImprovementType.FirstHitDamageFactor,
             improvementValues = new float[] { 1.3f, 1.6f, 2f, 3f } },

         new SkillInfo() { id = 7, parentSkillID = 3,

             SkillName = "Resourceful",
             SkillDescription = "Loosing a small bolt gives a chance to get an [00aaff]additional bolt[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "2%", "3%", "5%", "10%" },
             SkillIcon="skill06",
                        buttonPosition = new Vector3(410,220),
             improvementType = ImprovementType.SubRockLostNewRockChance,
             improvementValues = new float[] { .02f, .03f, .05f, .1f } },

         new SkillInfo() { id = 8, parentSkillID = 5,

             SkillName = "Careful",
             SkillDescription = "Gives a chance that missed shoot will [00aaff]not loose bolt[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "5%", "10%", "15%", "30%" },
             SkillIcon="skill07",
                        buttonPosition = new Vector3(220,-10),
             improvementType = ImprovementType.ReclaimChance,
             improvementValues = new float[] { .05f, .1f, .15f, .3f } },

         new SkillInfo() { id = 9, parentSkillID = 5,
             SkillName = "Guardian",
             SkillDescription = "You start with [00aaff]additional shields[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "2", "5", "8", "16" },
             SkillIcon="skill08",
                        buttonPosition = new Vector3(280,-160),
             improvementType = ImprovementType.StartingShieldsIncrease,
             improvementValues = new float[] { 2, 5, 8, 16 } },

         new SkillInfo() { id = 10, parentSkillID = 5,

             SkillName = "Creative accounting",
             SkillDescription = "Each kill has a chance of giving [00aaff]double crystals[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "10%", "15%", "20%", "40%" },
             SkillIcon="skill10",
                        buttonPosition = new Vector3(150,-260),
             improvementType = ImprovementType.DoubleCrystalsChance,
             improvementValues = new float[] { .1f, .15f, .2f, .4f } },

         new SkillInfo() { id = 11, parentSkillID = 10,
             SkillName = "Thorough looting",
             SkillDescription = "Killing [990099]marked[-] enemy gives [00aaff]additional crystals[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "30%", "40%", "80%" },
             SkillIcon="skill09",
                        buttonPosition = new Vector3(270,-380),
             improvementType = ImprovementType.MarkedAdditionalCrystals,
             improvementValues = new float[] { 1.2f, 1.3f, 1.4f, 1.8f } },

         new SkillInfo() { id = 12, parentSkillID = 10,

             SkillName = "Bleeding Money",
             SkillDescription = "Each [00aaff]hit[-] has a chance of giving [00aaff]10 additional crystals[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "3%", "6%", "10%", "20%" },
             SkillIcon="skill11",
                        buttonPosition = new Vector3(120,-430),
             improvementType = ImprovementType.PerHitCrystalsChance,
             improvementValues = new float[] { .03f, .06f, .1f, .2f } },

         new SkillInfo() { id = 13, parentSkillID = 8,

             SkillName = "Bright Side",
             SkillDescription = "Gives a chance that missed shoot will [00aaff]add a shield[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "5%", "10%", "20%", "40%" },
             SkillIcon="skill12",
                        buttonPosition = new Vector3(420,60),
             improvementType = ImprovementType.GetToShieldOnMissChance,
             improvementValues = new float[] { .05f, .1f, .2f, .4f } },

         new SkillInfo() { id = 14, parentSkillID = 13,
             SkillName = "Vengence",
             SkillDescription = "Gives a chance that missed shoot will put a [990099]shadow mark[-] on all enemies. Shadow mark is used by other skills.\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
             SkillIcon="skill14",
                        buttonPosition = new Vector3(590,20),
             improvementType = ImprovementType.MassMarkOnMissChance,
             improvementValues = new float[] { .2f, .35f, .5f, 1f } },

         new SkillInfo() { id = 15, parentSkillID = 9,

             SkillName = "Regeneration",
             SkillDescription = "Gives [00aaff]additional shields[-] after each wave.\n\nAmount is {0}",
             SkillDescriptionLevels = new string[] { "3", "5", "8", "16" },
             SkillIcon="skill15",
                        buttonPosition = new Vector3(430,-80),
             improvementType = ImprovementType.ShieldOnWaveEndChance,
             improvementValues = new float[] { 3, 5, 8, 16 } },

         new SkillInfo() { id = 16, parentSkillID = 9,
             SkillName = "Guard stance",
             SkillDescription = "Gives a chance that killing [990099]marked[-] enemy will add [00aaff]additional shield[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "1%", "2%", "3%", "6%" },
             SkillIcon="skill16",
                        buttonPosition = new Vector3(450,-250),
             improvementType = ImprovementType.MarkHitShieldChance,
             improvementValues = new float[] { .01f, .02f, .03f, .06f } },

         new SkillInfo() { id = 17, parentSkillID = 5,
             SkillName = "Out of nothing",
             SkillDescription = "Gives a chance that killing [990099]marked[-] enemy will add [00aaff]additional bolt[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "2%", "3%", "4%", "8%" },
             SkillIcon="skill17",
                        buttonPosition = new Vector3(20,-310),
             improvementType = ImprovementType.MarkHitRockChance,
             improvementValues = new float[] { .02f, .03f, .04f, .08f } },

         new SkillInfo() { id = 18, parentSkillID = 15,
             SkillName = "Resupply",
             SkillDescription = "Gives [00aaff]additional bolts[-] after each wave.\n\nAmount is {0}",
             SkillDescriptionLevels = new string[] { "3", "5", "8", "16" },
             SkillIcon="skill18",
                        buttonPosition = new Vector3(570,-130),
             improvementType = ImprovementType.RockOnWaveEndChance,
             improvementValues = new float[] { 3, 5, 8, 16 } },

         new SkillInfo() { id = 19, parentSkillID = 6,
             SkillName = "Weak spot",
             SkillDescription = "Gives a chance to inflict [00aaff]critical damage[-] with twice the power of standard hit.\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "10%", "20%", "30%", "60%" },
             SkillIcon="skill19",
                        buttonPosition = new Vector3(-90,-250),
             improvementType = ImprovementType.CriticalChance,
             improvementValues = new float[] { .1f, .2f, .3f, .6f } },

         new SkillInfo() { id = 20, parentSkillID = 19,
             SkillName = "Critical power",
             SkillDescription = "Further increases [00aaff]critical hit damage[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "30%", "60%", "100%", "200%" },
             SkillIcon="skill20",
                        buttonPosition = new Vector3(-70,-430),
             improvementType = ImprovementType.CriticalDamageRatio,
             improvementValues = new float[] { 1.3f, 1.6f, 2f, 3f } },

         new SkillInfo() { id = 21, parentSkillID = 19,

             SkillName = "Critical refill",
             SkillDescription = "Gives a chance to get [00aaff]additional bolt[-] on a critical hit.\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "4%", "6%", "8%", "16%" },
             SkillIcon="skill21",
                        buttonPosition = new Vector3(-230,-400),
             improvementType = ImprovementType.CriticalNewRockChance,
             improvementValues = new float[] { 0.04f, 0.06f, 0.08f, 0.16f } },

         new SkillInfo() { id = 22, parentSkillID = 19,
             SkillName = "Overpower",
             SkillDescription = "First hit on a non-epic enemy has a chance to [00aaff]kill it instantly[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "4%", "9%", "15%", "30%" },
             SkillIcon="skill22",
                        buttonPosition = new Vector3(-250,-250),
             improvementType = ImprovementType.InstantKillChance,
             improvementValues = new float[] { .04f, .09f, .15f, .3f } },

         new SkillInfo() { id = 23, parentSkillID = 22,
             SkillName = "Shockwave",
             SkillDescription = "After triggering an instant kill a shockwave might occur [00aaff]hurting all non-epic enemies[-] by 30% of their maximum life.\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "20%", "30%", "50%", "100%" },
             SkillIcon="skill23",
                        buttonPosition = new Vector3(-380,-360),
             improvementType = ImprovementType.InstantKillShockwaveChance,
             improvementValues = new float[] { .2f, .3f, .5f, 1f } },

         new SkillInfo() { id = 24, parentSkillID = 6,
             SkillName = "Damaged portal",
             SkillDescription = "Demons comming out of portal receive [00aaff]initial damage[-] by a percent of their maximum life.\n\nAmount is {0}",
             SkillDescriptionLevels = new string[] { "10%", "15%", "20%", "40%" },
             SkillIcon="skill24",
                        buttonPosition = new Vector3(-280,-90),
             improvementType = ImprovementType.StartingEnemyCrippleFactor,
             improvementValues = new float[] { .1f, .15f, .2f, .4f } },

         new SkillInfo() { id = 25, parentSkillID = 24, SkillIcon="skill25",
             SkillName = "Unfair advantage",
             SkillDescription = "Gives a chance that [00aaff]initial damage is doubled.[-]\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "7%", "10%", "15%", "30%" },
                        buttonPosition = new Vector3(-440,-40),
             improvementType = ImprovementType.StartingEnemyDoubleCrippleChance,
             improvementValues = new float[] { .07f, .1f, .15f, .3f } },

         new SkillInfo() { id = 26, parentSkillID = 24, SkillIcon="skill26",
             SkillName = "Last chance",
             SkillDescription = "Demons reaching the end have a chance to receive [00aaff]final damage[-] of 30% of their maximum life.\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "10%", "20%", "40%", "80%" },
                        buttonPosition = new Vector3(-380,-190),
             improvementType = ImprovementType.FinishingEnemyCrippleChance,
             improvementValues = new float[] { .1f, .2f, .4f, .8f } },

         new SkillInfo() { id = 27, parentSkillID = 4,
             SkillName = "Nothing to loose",
             SkillDescription = "Increases [00aaff]damage[-] when there is only one shield left.\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "30%", "60%", "100%", "200%" },
             SkillIcon="skill27",
                        buttonPosition = new Vector3(-180,0),
             improvementType = ImprovementType.LastShieldDamageFactor,
             improvementValues = new float[] { 1.3f, 1.6f, 2f, 3f } },

         new SkillInfo() { id = 28, parentSkillID = 27,
             SkillName = "Panic",
             SkillDescription = "Increases [00aaff]attack rate[-] when there is only one shield left.\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "10%", "20%", "30%", "60%" },
             SkillIcon="skill28",
                        buttonPosition = new Vector3(-320,30),
             improvementType = ImprovementType.LastShieldAttackRateFactor,
             improvementValues = new float[] { 1.1f, 1.2f, 1.3f, 1.6f } },

         new SkillInfo() { id = 29, parentSkillID = 4, SkillIcon="skill29",
             SkillName = "Aerodynamics",
             SkillDescription = "Increases [00aaff]bolt speed[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "60%", "100%", "200%" },
                        buttonPosition = new Vector3(-270,150),
             improvementType = ImprovementType.RockSpeed,
             improvementValues = new float[] { 1.2f, 1.6f, 2f, 3f } },

         new SkillInfo() { id = 30, parentSkillID = 29,
             SkillName = "Elemental brute",
             SkillDescription = "Increases [00aaff]elemental damage[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
             SkillIcon="skill41",
                        buttonPosition = new Vector3(-480,80),
             improvementType = ImprovementType.ElementalDamageFactor,
             improvementValues = new float[] { 1.2f, 1.35f, 1.5f, 2f } },

         new SkillInfo() { id = 41, parentSkillID = 29,
             SkillName = "Elemental master",
             SkillDescription = "Increases [00aaff]elemental effect[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
            SkillIcon="skill30",
                        buttonPosition = new Vector3(-420,185),
             improvementType = ImprovementType.ElementalEffectFactor,
             improvementValues = new float[] { 1.2f, 1.35f, 1.5f, 2f } },

         new SkillInfo() { id = 31, parentSkillID = 4, SkillIcon="skill31",
             SkillName = "Cursed bolt",
             SkillDescription = "Gives a chance to [990099]shadow mark[-] an enemy. Shadow mark is used by other skills.\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
                        buttonPosition = new Vector3(-60,230),
             improvementType = ImprovementType.MarkEnemyChance,
             improvementValues = new float[] { .2f, .35f, .5f, 1f } },

         new SkillInfo() { id = 32, parentSkillID = 31, SkillIcon="skill32",
             SkillName = "Accumulated evil",
             SkillDescription = "Hitting [990099]marked[-] enemy will deal increased [00aaff]damage[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "50%", "75%", "150%" },
                        buttonPosition = new Vector3(-210,280),
             improvementType = ImprovementType.MarkDamageBonus,
             improvementValues = new float[] { 1.2f, 1.5f, 1.75f, 2.5f } },

         new SkillInfo() { id = 33, parentSkillID = 32, SkillIcon="skill33",
             SkillName = "Bad energy",
             SkillDescription = "Hitting [990099]marked[-] enemy will deal increased [00aaff]elemental damage[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
                        buttonPosition = new Vector3(-380,310),
             improvementType = ImprovementType.MarkElementalDamageBonus,
             improvementValues = new float[] { 1.2f, 1.35f, 1.5f, 2f } },

         new SkillInfo() { id = 34, parentSkillID = 32, SkillIcon="skill34",
             SkillName = "Wrongful intentions",
             SkillDescription = "Hitting [990099]marked[-] enemy will have increased [00aaff]elemental effect[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
                        buttonPosition = new Vector3(-300,440),
             improvementType = ImprovementType.MarkElementalPowerBonus,
             improvementValues = new float[] { 1.2f, 1.35f, 1.5f, 2f } },

         new SkillInfo() { id = 35, parentSkillID = 31, SkillIcon="skill35",
             SkillName = "Knockback",
             SkillDescription = "Hitting [990099]marked[-] enemy gives a chance to [00aaff]stun[-] it. Stunned enemies stop moving for a moment\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "10%", "20%", "30%", "60%" },
                        buttonPosition = new Vector3(-90,360),
             improvementType = ImprovementType.MarkKnockBackChance,
             improvementValues = new float[] { .1f, .2f, .3f, .6f } },

         new SkillInfo() { id = 36, parentSkillID = 35, SkillIcon="skill36",
             SkillName = "Hard push",
             SkillDescription = "Increases [00aaff]stun duration[-].\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "30%", "60%", "100%", "200%" },
                        buttonPosition = new Vector3(-80,500),
             improvementType = ImprovementType.MarkKnockBackPower,
             improvementValues = new float[] { 1.3f, 1.6f, 2f, 3f } },



         new SkillInfo() { id = 37, parentSkillID = 2, SkillIcon="skill37",
             SkillName = "Penetration",
             SkillDescription = "Gives a chance that bolt will [00aaff]pierce[-] enemy and keep flying. Bolt that pierced enemy will not be lost\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "10%", "20%", "40%", "80%" },
                        buttonPosition = new Vector3(80,300),
             improvementType = ImprovementType.PierceChance,
             improvementValues = new float[] { .1f, .2f, .4f, .8f } },

         new SkillInfo() { id = 38, parentSkillID = 37, SkillIcon="skill38",
             SkillName = "Open wound",
             SkillDescription = "Increases [00aaff]damage[-] if enemy was pierced.\n\nIncrease of {0}",
             SkillDescriptionLevels = new string[] { "10%", "20%", "30%", "60%" },
                        buttonPosition = new Vector3(90,460),
             improvementType = ImprovementType.PierceDamageIncrease,
             improvementValues = new float[] { 1.1f, 1.2f, 1.3f, 1.6f } },

         new SkillInfo() { id = 39, parentSkillID = 2, SkillIcon="skill39",
             SkillName = "Heavy rain",
             SkillDescription = "Gives a chance for [00aaff]yet another small bolt[-]. This can cause ballista to shot [00aaff]two small bolts[-].\n\nSmall bolt chance is {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
                        buttonPosition = new Vector3(220,270),
             improvementType = ImprovementType.SubRockTrippleChance,
             improvementValues = new float[] { .2f, .35f, .5f, 1f } },

         new SkillInfo() { id = 40, parentSkillID = 39, SkillIcon="skill40",
             SkillName = "Small surprise",
             SkillDescription = "Gives a chance that small bolts will deal [00aaff]full damage[-].\n\nChance is {0}",
             SkillDescriptionLevels = new string[] { "20%", "35%", "50%", "100%" },
                        buttonPosition = new Vector3(290,410),
             improvementType = ImprovementType.SubRockFullDamageChance,
             improvementValues = new float[] { .2f, .35f, .5f, 1f } },
     };

     /// <summary>
     /// Runs once when Unity wakes the component. It publishes the component through Instance, then
     /// initializes the main tree's entries. FillPanel reads skillsCache, so calling it on a
     /// component that has not woken yet would hand buttons entries whose Init has not run.
     /// </summary>
     public void Awake() {
         // Assigned before the Init loop, so any code reached from an entry's Init can already
         // read Instance and get this component.
         Instance = this;

         // List<T> has no Each of its own, so this is an extension method; the lambda calls Init
         // on skillsCache entries. skillsCacheTrailer is not passed through this step.
         skillsCache.Each(x => { x.Init(); });
     }   

     /// <summary>
     /// Rebuilds the main tree's buttons under target from skillsCache in two passes. The first
     /// pass creates, places and binds one button per entry and collects it. The second pass calls
     /// Init on each button with the complete collection. The split matters because Init gets a
     /// list that already holds every button: when the button for id 29 is initialized, the buttons
     /// for its children 30 and 41, created later in list order, are already in the list. Nothing
     /// is returned.
     /// </summary>
     public void FillPanel(Transform target)
     {
         // Starts empty on each call and gathers buttons in list order, so only the buttons made
         // by this call go to Init, never those from an earlier call.
         var allButtons = new List<SkillButton>();

         // Called on target before any new button is created. The fresh buttons are not under
         // target yet, so whatever this does to target's SkillButton children cannot reach the set
         // built below.
         target.KillAllChildren<SkillButton>();

         // One iteration per skillsCache entry, 41 in this list. An empty list would create no
         // buttons, and the second pass would then do nothing.
         skillsCache.Each(x=>
         {
             // Each copy of the prefab is separate. The copy has no link to target until the next
             // line passes its transform to RepositionToParent.
             var button = Instantiate(buttonPrefab);
             // The entry's buttonPosition goes in with target. For id 2 that is new
             // Vector3(110,110); the two-argument Vector3 constructor sets z to 0, so all
             // positions in both lists have z equal to 0, and id 1 uses Vector3.zero.
             button.transform.RepositionToParent(target, x.buttonPosition);
             // Binds the entry before any Init runs, so every button in the list has its skillInfo
             // set by the time the second pass starts.
             button.skillInfo = x;
             // Added only after positioning and binding, so the list never holds a button that
             // lacks its entry.
             allButtons.Add(button);
         });

         // Second pass: every button receives the same list, which includes itself and all buttons
         // created before and after it. Moving this call into the loop would give early buttons a
         // list still missing later ones.
         allButtons.Each(x => x.Init(allButtons));
     }
     
     /// <summary>
     /// Same two-pass build as FillPanel, but from skillsCacheTrailer. Those entries carry only
     /// ids, parents, icons and positions, and Awake did not initialize them. Unlike FillPanel, it
     /// returns the button list so the caller can work with the buttons after Init has run on all
     /// of them.
     /// </summary>
     public List<SkillButton> FillPanelTrailer(Transform target)
     {
         // A fresh list for each call, and it is the one returned, so the caller gets exactly the
         // buttons made by this call.
         var allButtons = new List<SkillButton>();

         // Runs before the loop, as in FillPanel, so it acts on target's existing children before
         // any new trailer button is placed.
         target.KillAllChildren<SkillButton>();
         // Walks skillsCacheTrailer in list order, so id 41's button is created right after id
         // 30's, and every parent's button before its children's.
         skillsCacheTrailer.Each(x=>
         {
             // FillPanel uses this same prefab, so both trees are built from one button template.
             var button = Instantiate(buttonPrefab);
             // Trailer coordinates differ from the main tree: id 7 goes to (579,86) here but to
             // (410,220) in skillsCache, and id 2 shares (110,110) in both.
             button.transform.RepositionToParent(target, x.buttonPosition);
             // The bound entry sets no name, description, level texts or improvement data, only
             // id, parent, icon and position.
             button.skillInfo = x;

             // Collected after positioning and binding, in the same order as FillPanel.
             allButtons.Add(button);
         });

         // Init runs only after every trailer button exists, so each call sees the whole set, as
         // in FillPanel.
         allButtons.Each(x => x.Init(allButtons));

         // Returns the same list object that every button received in Init, holding one button per
         // trailer entry in list order.
         return allButtons;
     }
}
