/*
 * Plays music through one looping AudioSource, fading between clips and remembering each clip's
 * playback position so that a clip it returns to resumes where it stopped. The on/off choice
 * persists under the IS_MUSIC_ON key. PlayMenu and PlayIngame record the wanted clip in lastPlayed
 * even while music is off, so turning music on later or calling Continue starts that clip. Their
 * swaps run through one tracked coroutine, and a newer request stops the older one first. Fades
 * wait in real time, so they keep running while Time.timeScale is zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    public static MusicManager Instance { get; private set; }

    public bool IsMusicOn { get; private set; }

    public AudioClip menuMusic;
    public AudioClip inGameMusic1;
    public AudioClip inGameMusic2;
    public AudioClip inGameMusic3;
    public AudioClip inGameMusic4;

    public AudioSource audioSource;

    private Dictionary<AudioClip, float> savedTime;

    public void Awake()
    {
        Instance = this;
        // Music defaults to on: the key is written on first launch, so after this point the false
        // fallback below is not reached.
        if(!ES.Exists("IS_MUSIC_ON")) 
        {
            ES.Save("IS_MUSIC_ON", true);
        }
        this.IsMusicOn = ES.LoadBool("IS_MUSIC_ON", false);
        audioSource = GetComponent<AudioSource>();
        // Starting silent lets the first fade-in climb from 0 to maxMusicVolume.
        audioSource.volume = 0;
        savedTime = new Dictionary<AudioClip, float>();
    }

    /// <summary>
    /// Fades move in ten steps of maxMusicVolume / 10 (0.05 each at 0.5), 0.05 s apart, so a full
    /// fade takes 0.5 s of real time.
    /// </summary>
    private float maxMusicVolume = 0.5f;

    private AudioClip lastPlayed;

    private Coroutine swapMusicCoroutine;

    public void Start()
    {
        audioSource.loop = true;
    }

    public void SwapSound()
    {
        this.TurnMusic(!(this.IsMusicOn));
    }

    public void TurnMusic(bool on)
    {
        ES.Save("IS_MUSIC_ON", on);
        this.IsMusicOn = on;
        if (on)
        {
            StartCoroutine(StartMusic(lastPlayed));
        }
        else
        {
            // Every swap, start or fade still running is dropped, so none of them starts the
            // music again.
            StopAllCoroutines();
            StartCoroutine(StopMusic(true));
        }
    }

    public void PlayMenu(bool fromStart = false, bool skipFade= false, float delay = 0)
    {
        this.lastPlayed = menuMusic;
        // Returning when the clip is already assigned keeps the current track playing instead of
        // restarting it. Because StartMusic assigns the clip before its delay, a repeated request
        // during that delay also returns here.
        if(this.IsMusicOn == false || audioSource.clip == menuMusic)
        {
            return;
        }
        if (this.swapMusicCoroutine != null)
        {
            StopCoroutine(this.swapMusicCoroutine);
        }
        this.swapMusicCoroutine = StartCoroutine(SwapMusic(this.menuMusic, fromStart, skipFade, delay));
    }

    public void PlayIngame(bool fromStart = false, bool skipFade = false, float delay = 0)
    {
        var music = ChooseIngameMusic();
        this.lastPlayed = music;
        if (this.IsMusicOn == false || audioSource.clip == music)
        {
            return;
        }
        if (this.swapMusicCoroutine != null)
        {
            StopCoroutine(this.swapMusicCoroutine);
        }
        this.swapMusicCoroutine = StartCoroutine(SwapMusic(music, fromStart, skipFade, delay));
    }

    private AudioClip ChooseIngameMusic()
    {
        // World indexes 1 to 4 each pick their own clip; any other index falls back to
        // inGameMusic1.
        if(WaveManager.Instance.CurrentWorldIndex == 1)
        {
            return inGameMusic1;
        }
        if (WaveManager.Instance.CurrentWorldIndex == 2)
        {
            return inGameMusic2;
        }
        if (WaveManager.Instance.CurrentWorldIndex == 3)
        {
            return inGameMusic3;
        }
        if (WaveManager.Instance.CurrentWorldIndex == 4)
        {
            return inGameMusic4;
        }
        return inGameMusic1;
    }

    public void Continue(bool fromStart = false, bool instant = false, float delay = 0)
    {
        if (this.IsMusicOn == false || lastPlayed == null)
        {
            return;
        }
        // This coroutine is not stored in swapMusicCoroutine, so a later PlayMenu or PlayIngame
        // does not stop it.
        StartCoroutine(StartMusic(lastPlayed, fromStart, instant, delay));
    }

    public void Stop()
    {
        StartCoroutine(StopMusic(false));
    }

    private System.Collections.IEnumerator SwapMusic(AudioClip newAudio, bool fromStart = false, bool skipFade = false, float delay = 0)
    {
        yield return StopMusic();
        yield return StartMusic(newAudio, fromStart, skipFade, delay);
    }

    private System.Collections.IEnumerator StopMusic(bool instant = false)
    {
        if(audioSource.clip != null)
        {
            if (!instant)
            {
                for (int i = 0; i < 10; i++)
                {
                    audioSource.volume -= maxMusicVolume / 10;
                    yield return new WaitForSecondsRealtime(0.05f);
                }
            }
            // Volume is forced to 0 after the loop, which also covers the instant case where no
            // fade steps ran.
            audioSource.volume = 0;
            // Saving the position before Stop lets StartMusic resume this clip later.
            savedTime[audioSource.clip] = audioSource.time;
            audioSource.Stop();
        }
    }

    private System.Collections.IEnumerator StartMusic(AudioClip newAudio, bool fromStart = false, bool skipFade = false, float delay = 0)
    {
        audioSource.clip = newAudio;
        yield return new WaitForSecondsRealtime(delay);
        // When fromStart is true, playback begins at 0. Otherwise it uses the position StopMusic
        // saved for this clip, with 0f passed as the fallback for a clip that was never stopped.
        audioSource.time = fromStart ? 0f : savedTime.TryGetValue(newAudio, 0f);
        audioSource.Play();
        if (!skipFade)
        {
            for (int i = 0; i < 10; i++)
            {
                audioSource.volume += maxMusicVolume / 10;
                yield return new WaitForSecondsRealtime(0.05f);
            }
        }
        // Volume ends exactly at maxMusicVolume, whether or not the fade ran.
        audioSource.volume = maxMusicVolume;
    }
}
