/*
 * Handles the shock, fire and ice skill buttons during gameplay. Awake builds a cooldown tracker
 * for each skill from its sprite and particles, so Init must run after Awake. Init shows the
 * buttons only once the Boltsmith content is claimed, resets every cooldown and fills the count
 * labels from inventory. Each activate method spends one owned item, adds one use toward gameplay
 * rewards and starts a coroutine that ticks the cooldown every frame until the skill is ready
 * again.
 */
using System.Collections;
using UnityEngine;

public class ElementalSkillsController : MonoBehaviour
{
    public GameObject buttons;

    public UISprite ShockCooldownSprite;
    public UISprite FireCooldownSprite;
    public UISprite IceCooldownSprite;

    public UILabel ShockCount;
    public UILabel FireCount;
    public UILabel IceCount;
    
    public ElementalSkillCooldown ShockCooldown;
    public ElementalSkillCooldown FireCooldown;
    public ElementalSkillCooldown IceCooldown;
    public ParticleSystem FireParticles;
    public ParticleSystem ShockParticles;
    public ParticleSystem IceParticles;

    void Awake()
    {
        ShockCooldown = new ElementalSkillCooldown(ShockCooldownSprite, ShockParticles);
        FireCooldown = new ElementalSkillCooldown(FireCooldownSprite, FireParticles);
        IceCooldown = new ElementalSkillCooldown(IceCooldownSprite, IceParticles);
    }

    public void Init()
    {
        bool show = ChestInfoPersistance.Get(ContentUnlockType.Boltsmith).IsClaimed;
        buttons.SetActive(show);
        
        ShockCooldown.Clean();
        FireCooldown.Clean();
        IceCooldown.Clean();
        
        ShockCount.text = InventoryManager.GetOwnedCount(InventoryItemType.Skill_Shock).ToString();
        FireCount.text = InventoryManager.GetOwnedCount(InventoryItemType.Skill_Fire).ToString();
        IceCount.text = InventoryManager.GetOwnedCount(InventoryItemType.Skill_Ice).ToString();
    }
    
    public void ActivateShock()
    {
        TryActivateSkill(ShockCooldown, ShockCount, InventoryItemType.Skill_Shock);
    }

    public void ActivateFire()
    {
        TryActivateSkill(FireCooldown, FireCount, InventoryItemType.Skill_Fire);
    }

    public void ActivateIce()
    {
        TryActivateSkill(IceCooldown, IceCount, InventoryItemType.Skill_Ice);
    }

    public void TryActivateSkill(ElementalSkillCooldown skillCooldown, UILabel labelCount, InventoryItemType itemType)
    {
        var count = InventoryManager.GetOwnedCount(itemType);
        // Nothing happens when no item is owned or while the skill is still cooling down, so taps
        // during a cooldown spend nothing.
        if(count <= 0 || !skillCooldown.IsSkillReady)
			return;
		GameplayRewardsManager.IncrementProgress(GameplayRewardType.UseElemental, 1);
        StartCoroutine(StartCooldown(skillCooldown));
		
		InventoryManager.RemoveItems(itemType, 1);
        // The label uses the count read before the removal, so 3 owned shows 2.
        labelCount.text = (count-1).ToString();
    }
    
    IEnumerator StartCooldown(ElementalSkillCooldown skillCooldown)
    {
        skillCooldown.InitCooldown();

        // Runs once per frame; IsSkillReady turns true once the time left reaches zero or below.
        while (!skillCooldown.IsSkillReady)
        {
            skillCooldown.UpdateCooldown();
            yield return null;
        }
        
        // Clean also zeroes any negative time left over from the last subtraction.
        skillCooldown.Clean();
    }
}
