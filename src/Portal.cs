/*
 * Plays a spawn sound and restarts the spawn effect's fade and scale tweens from their start.
 * Awake caches both tweens, so spawnEffect must carry them.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public GameObject spawnEffect;
    TweenAlpha alpha;
    TweenScale scale;

    public void Awake()
    {
        alpha = spawnEffect.GetComponent<TweenAlpha>();
        scale = spawnEffect.GetComponent<TweenScale>();
    }

    public void SpawnMonsterEffect()
    {
        SoundsManager.Instance.PlayOneShot("EnemyAppear");
        alpha.ResetToBeginning();
        alpha.PlayForward();
        scale.ResetToBeginning();
        scale.PlayForward();
    }
}
