using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the named sound effects, one AudioSource per sound whose clip carries the sound's name.
/// Nothing plays while sound is off.
/// </summary>
public class SoundsManager : MonoBehaviour
{
    public static SoundsManager Instance { get; private set; }

    public bool IsSoundOn { get; private set; }

    public List<AudioSource> sources = new List<AudioSource>();

    public void Awake()
    {
        Instance = this;
        // Sound defaults to on for a first launch.
        if (!ES.Exists("IS_SOUND_ON"))
        {
            ES.Save("IS_SOUND_ON", true);
        }
        this.IsSoundOn = ES.LoadBool("IS_SOUND_ON", false);
    }

    public void SwapSound()
    {
        this.IsSoundOn = !this.IsSoundOn;
        ES.Save("IS_SOUND_ON", this.IsSoundOn);
    }

    public void PlayOneShot(string sound)
    {
        this.Play(sound);
    }

    /// <summary>
    /// Restarts the named sound and returns its source, so the caller can stop it early.
    /// </summary>
    public AudioSource Play(string sound)
    {
        var source = this.sources.First(x => x.clip.name == sound);
        if (this.IsSoundOn)
        {
            source.Play();
        }
        return source;
    }
}
