/*
 * Runs slow motion once for owners of the Guardian_SlowMo upgrade. Time.timeScale eases from 1 to
 * 0.2 over 60 frames, holds for 20 seconds of unpaused real time, then eases back to 1. Init
 * clears the once-only flag so slow motion can fire again.
 */
using System;
using System.Collections;
using UnityEngine;

public class SlowMotionHandler: MonoBehaviour
{
    private bool alreadyLaunched;

    public void Init()
    {
        alreadyLaunched = false;
    }

    public void LaunchSlowMotion()
    {
        if (!InventoryManager.HasOwned(UpgradeItemType.Guardian_SlowMo))
        {
            return;
        }

        if (alreadyLaunched)
        {
            return;
        }

        alreadyLaunched = true;

        StartCoroutine(LaunchSlowMotionCoroutine());
    }

    IEnumerator LaunchSlowMotionCoroutine()
    {
        TimeSpan elapsed = TimeSpan.Zero;
        TimeSpan target = TimeSpan.FromSeconds(20);
        const float targetSpeed = .2f;

        // First, slow-mo ramp in.
        const float rampDuration = 60; // 60 frames later, absolute maximum speed.
        SoundsManager.Instance.PlayOneShot("TimeSlowDown");
        for (var i = 0; i < rampDuration; i++)
        {
            // rampDuration is a float, so this is float division; the last step here is 59/60, and
            // the hold then sets 0.2 exactly.
            Time.timeScale = Mathf.Lerp(1, targetSpeed, i / rampDuration);
            yield return null;
        }


        // Then, actually slow down for a given amount of times.
        while (elapsed < target)
        {
            // While paused, timeScale is left alone and the 20 seconds do not advance.
            if (!GamePlayScene.Instance.IsPaused)
            {
                Time.timeScale = targetSpeed;
                // Unscaled delta time makes the 20 seconds real seconds despite the 0.2 scale.
                elapsed = elapsed.Add(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
            }

            yield return null;
        }

        // Finally, go back quickly back from duration, ending at full speed.
        for (var i = 0; i <= rampDuration; i++)
        {
            // The <= bound lets the final step reach exactly 1.
            Time.timeScale = Mathf.Lerp(targetSpeed, 1, i / rampDuration);
            yield return null;
        }
    }
}
