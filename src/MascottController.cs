/*
 * Animates a mascot's face, speech box and position with NGUI tweens. The Wait methods are
 * coroutines that finish after an animation's duration or, for WaitForTextTouched, after
 * TextTouched is called, so a caller can sequence dialogue by yielding on them one after another.
 * All waits use unscaled time, so they keep normal pace while Time.timeScale is lowered.
 */
using System.Collections;
using UnityEngine;

public class MascottController : MonoBehaviour
{
    public UISprite face;
    public TweenScale textBox;
    public UILabel dialogue;

    public TweenAlpha dialogueFade;

    Coroutine eyeRollingCoroutine;

    public void TeleportTo(Vector2 position)
    {
        transform.localPosition = position;
    }

    public IEnumerator WaitForOpenTextBox(string text, FaceSprite? face = null)
    {
        SoundsManager.Instance.PlayOneShot("Paper");
        // The box goes on the side opposite the mascot: 300 to the left when the mascot is right
        // of center, otherwise 300 to the right.
        textBox.transform.localPosition = new Vector3((transform.localPosition.x > 0f ? -300 : 300), 0f);

        SetFace(face);

        ShowTweener(textBox);
        // The text is set halfway through the box tween, and its fade then uses the other half.
        yield return new WaitForSecondsRealtime(textBox.duration / 2);
        dialogue.text = text;
        ShowTweener(dialogueFade);
        yield return new WaitForSecondsRealtime(textBox.duration / 2);
    }

    /// <summary>
    /// Closes at once with no animation: each tween is snapped back to its start and disabled.
    /// </summary>
    public void CloseTextBox()
    {
        dialogueFade.PlayForward();
        dialogueFade.ResetToBeginning();
        dialogueFade.enabled = false;
        textBox.PlayForward();
        textBox.ResetToBeginning();
        textBox.enabled = false;
        dialogue.text = string.Empty;

    }

    public IEnumerator WaitForCloseTextBox(bool sound = false)
    {
        if (sound)
        {
            SoundsManager.Instance.PlayOneShot("Paper");
        }

        HideTweener(dialogueFade);
        HideTweener(textBox);
        yield return new WaitForSecondsRealtime(textBox.duration);
        dialogue.text = string.Empty;
    }

    /// <summary>
    /// Playing forward first makes the direction positive, so ResetToBeginning jumps to the start
    /// value; the second PlayForward then runs the tween from there.
    /// </summary>
    private void ShowTweener(UITweener tweener)
    {
        tweener.PlayForward();
        tweener.ResetToBeginning();
        tweener.PlayForward();
    }

    /// <summary>
    /// Mirror of ShowTweener, running the tween in reverse from its end.
    /// </summary>
    private void HideTweener(UITweener tweener)
    {
        tweener.PlayReverse();
        tweener.SetToEnd();
        tweener.PlayReverse();
    }

    public void Reposition(float x, float y, float duration)
    {
        TweenPosition.Begin(this.gameObject, duration, new Vector3(x, y));
    }

    public IEnumerator WaitForReposition(float x, float y, float duration, UITweener.Method method = UITweener.Method.EaseInOut)
    {
        var posTween = TweenPosition.Begin(this.gameObject, duration, new Vector3(x, y));
        posTween.method = method;
        yield return new WaitForSecondsRealtime(duration);
    }

    bool _textBoxRecentlyPressed = false;

    public void TextTouched()
    {
        _textBoxRecentlyPressed = true;
    }

    /// <summary>
    /// This is not an iterator, so the face and text change as soon as it is called, while the flag
    /// reset inside the returned wait runs only when the caller starts iterating.
    /// </summary>
    public IEnumerator WaitForTextTouched(string text, FaceSprite? face = null)
    {
        SetFace(face);
        dialogue.text = text;

        return WaitForTextTouched();
    }

    public IEnumerator WaitForTextTouched()
    {
        // The flag is cleared when the wait starts, so a touch before that is ignored. The wait
        // ends on the first frame after TextTouched.
        _textBoxRecentlyPressed = false;

        while (!_textBoxRecentlyPressed) yield return null;
    }

    public void SetFace(FaceSprite? faceSprite = null)
    {
        // A null face keeps the current sprite; otherwise the enum name is used as the sprite
        // name.
        if (faceSprite != null)
        {
            face.spriteName = faceSprite.ToString();
        }
    }

    public void StartRollingEyes()
    {
        // Stopping the earlier loop keeps only one eye-rolling loop running.
        if (eyeRollingCoroutine != null) StopCoroutine(eyeRollingCoroutine);
        eyeRollingCoroutine = StartCoroutine(RollEyes());
    }

    IEnumerator RollEyes()
    {
        // Loops forever, swapping faces every 2 unscaled seconds; only a new StartRollingEyes call
        // stops it.
        while (true)
        {
            yield return new WaitForSecondsRealtime(2);
            SetFace(FaceSprite.faceSarcastic);
            yield return new WaitForSecondsRealtime(2);
            SetFace(FaceSprite.faceDispleased);
        }
    }
}
