/*
 * Plays an intro when the scene opens. Opened first fills skillPanel with skill buttons through
 * SkillsManager, then starts a coroutine that zooms and rotates zoomAnimationTarget. After two
 * real-time seconds, that coroutine starts one further coroutine per button, and each waits longer
 * the farther the button's position lies from the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillTreeSceneShowcase : SceneBase
{
    public Transform skillPanel;
    public GameObject zoomAnimationTarget;
    private bool anySkillPurchased = false;

    public List<SkillButton> ReInitButtons()
    {
        return SkillsManager.Instance.FillPanelTrailer(skillPanel.transform);
    }

    public override void Opened(object[] freeParams)
    {
        List<SkillButton> buttons = ReInitButtons();
        StartCoroutine(ShowAnimation(buttons));
    }

    private IEnumerator ShowAnimation(List<SkillButton> buttons)
    {
        // The target starts tilted 20 degrees at 2.2x scale. It eases to 0.62x over 5 s and to 2
        // degrees over 4.5 s.
        zoomAnimationTarget.transform.rotation = Quaternion.Euler(0, 0, 20);
        zoomAnimationTarget.transform.localScale = Vector3.one * 2.2f;
        TweenScale tweenS = TweenScale.Begin(zoomAnimationTarget, 5, Vector3.one * 0.62f);
        tweenS.method = UITweener.Method.EaseInOut;
        TweenRotation tweenR = TweenRotation.Begin(zoomAnimationTarget, 4.5f, Quaternion.Euler(0, 0, 2));
        tweenR.method = UITweener.Method.EaseInOut;

        yield return new WaitForSecondsRealtime(2);

        foreach(SkillButton button in buttons)
        {
            StartCoroutine(DelayedButtonAnimation(button, button.skillInfo.buttonPosition.magnitude));
        }
    }

    private IEnumerator DelayedButtonAnimation(SkillButton button, float distance)
    {
        // The delay is distance/300 seconds, so a button 600 units out waits 2 s; real-time
        // waiting ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(distance / 300);
    }

    public void SkillJustPurchased()
    {
        anySkillPurchased = true;
    }

    public override void Back()
    {
    }
}
