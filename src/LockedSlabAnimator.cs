/*
 * Replays four alpha tweens on a locked slab from their start. Each tween is reset before any of
 * them plays, so all four restart together.
 */
using UnityEngine;

public class LockedSlabAnimator : MonoBehaviour
{
    public TweenAlpha nameText;
    public TweenAlpha reasonText;
    public TweenAlpha lockSprite;
    public TweenAlpha IconSprite;

    public void Play()
    {
        nameText.ResetToBeginning();
        reasonText.ResetToBeginning();
        lockSprite.ResetToBeginning();
        IconSprite.ResetToBeginning();

        nameText.PlayForward();
        reasonText.PlayForward();
        lockSprite.PlayForward();
        IconSprite.PlayForward();
    }
}
