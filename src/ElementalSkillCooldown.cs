/*
 * Tracks one elemental skill's cooldown, drives a fill sprite and toggles a particle effect.
 * InitCooldown starts a 15-second countdown and shows the particles. UpdateCooldown is called once
 * per frame; it sets the fill and then subtracts the frame time. Clean hides the particles,
 * empties the fill and zeroes the time.
 */
using System;
using UnityEngine;

public class ElementalSkillCooldown
{
    public const float CooldownTime = 15;
    private UISprite cooldownSprite;
    TimeSpan cooldownLeft;

    public ParticleSystem particles;

    public ElementalSkillCooldown(UISprite cooldownSprite, ParticleSystem particles)
    {
        this.cooldownSprite = cooldownSprite;
        this.particles = particles;
    }

    public bool IsSkillReady
    {
        get
        {
            return cooldownLeft.TotalSeconds <= 0;
        }
    }

    public float CooldownProgress
    {
        get
        {
            // Runs from 1 at the start down toward 0, so 7.5 seconds left gives 0.5.
            return (float) cooldownLeft.TotalSeconds / CooldownTime;
        }
    }

    public void Clean()
    {
        particles.gameObject.SetActive(false);
        cooldownSprite.fillAmount = 0;
        cooldownLeft = TimeSpan.Zero;
    }

    public void InitCooldown()
    {
        cooldownLeft = TimeSpan.FromSeconds(CooldownTime);
        particles.gameObject.SetActive(true);
    }

    public void UpdateCooldown()
    {
        // The fill is set before the time is subtracted, so it shows the time left at the start of
        // the frame.
        cooldownSprite.fillAmount = CooldownProgress;
        cooldownLeft = cooldownLeft.Subtract(TimeSpan.FromSeconds(Time.deltaTime));
    }
}
