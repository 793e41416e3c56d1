/*
 * Plays the lives-lost sequence after a surrender as a coroutine. It counts the shield label down
 * one life at a time with a sound and a tween, and plays a defeat tween if every life is lost. All
 * waits use WaitForSecondsRealtime, so Time.timeScale does not affect them.
 */
using System.Collections;
using UnityEngine;

public class SurrenderAnimation : MonoBehaviour
{
    public UIPlayTween playLostLive;
    public UIPlayTween playDefeatLive;
    public UILabel livesCountText;

    public IEnumerator Play(int shieldsLeft, int enemiesLeft)
    {
        gameObject.SetActive(true);
        playLostLive.ResetTweensToBeginning();
        playDefeatLive.ResetTweensToBeginning();
        
        livesCountText.text = shieldsLeft.ToString();
        // One life is lost per remaining enemy, up to the shields held. With 3 shields and 5
        // enemies, 3 lives are lost and the defeat tween plays.
        int livesToLoose = Mathf.Min(enemiesLeft, shieldsLeft);
        bool lostAllLives = shieldsLeft <= enemiesLeft;

        yield return new WaitForSecondsRealtime(0.8f);
        
        for(int i=0; i<livesToLoose; i++)
        {
            SoundsManager.Instance.PlayOneShot("LostLife");
            yield return new WaitForSecondsRealtime(0.3f);
            playLostLive.ResetTweensToBeginning();
            playLostLive.Play(true);
            // After loss i the label shows shieldsLeft minus i+1, so 3 shields count down 2, 1, 0.
            livesCountText.text = (shieldsLeft-i-1).ToString();
        }

        if(lostAllLives)
        {
            playDefeatLive.ResetTweensToBeginning();
            playDefeatLive.Play(true);
        }
        
        yield return new WaitForSecondsRealtime(3f);
        gameObject.SetActive(false);
    }
}
