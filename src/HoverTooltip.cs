/*
 * Shows the target object while this object is pressed and hides it on release, using the
 * UIEventTrigger it adds in Awake.
 */
using UnityEngine;

public class HoverTooltip : MonoBehaviour
{
    public GameObject target;

    public void Awake()
    {
        var eventTrigger = gameObject.AddComponent<UIEventTrigger>();

        eventTrigger.onPress.Add(new EventDelegate(this, "Show"));
        eventTrigger.onRelease.Add(new EventDelegate(this, "Hide"));
    }

    public void Show() { target.gameObject.SetActive(true); }
    public void Hide() { target.gameObject.SetActive(false); }
}
