/*
 * Darkens a button's background while it is pressed and plays a sound on click. Awake hooks its
 * handlers to the UIEventTrigger on the same object. A press stores the current background color
 * and applies a darker copy, and a release puts the stored color back.
 */
using UnityEngine;

namespace Assets.Scripts.Gameplay.UI
{
    public class ButtonBGDimmer : MonoBehaviour
    {
        public bool isPurchase;
        public UIBasicSprite background;
        private Color originalColor;
        private Color dimmerColor;

        private UIEventTrigger trigger;

        public void Awake()
        {
            trigger = GetComponent<UIEventTrigger>();
            trigger.onPress.Add(new EventDelegate(this, "OnHold"));
            trigger.onRelease.Add(new EventDelegate(this, "OnRelease"));
            trigger.onClick.Add(new EventDelegate(this, "OnClick"));
        }

        public void OnClick()
        {
            // Purchase buttons play the coin sound instead of the generic click.
            if (isPurchase)
                SoundsManager.Instance.PlayOneShot("CoinRattle");
            else
                SoundsManager.Instance.PlayOneShot("ButtonClick");
        }

        public void OnHold()
        {
            originalColor = background.color;
            // Each RGB channel is scaled by 0.6, so (1, 0.5, 0) becomes (0.6, 0.3, 0). The
            // three-argument Color constructor sets alpha to 1.
            dimmerColor = new Color(originalColor.r*0.6f, originalColor.g*0.6f, originalColor.b*0.6f);
            background.color = dimmerColor;
        }

        public void OnRelease()
        {
            background.color = originalColor;
        }
    }
}
