/*
 * Plays one named sound through SoundsManager, on Start when autoplay is set.
 */
using UnityEngine;

public class PlaySound: MonoBehaviour
{
    public string sound;
    public bool autoplay = true;

    public void Start()
    {
        if (autoplay) DoPlay();
    }

    public void DoPlay()
    {
        SoundsManager.Instance.PlayOneShot(sound);
    }
}
