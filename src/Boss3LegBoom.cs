/*
 * Plays a thump sound and a short impact sprite: tweeners are rewound and replayed while the
 * sprite is shown for half a second. Each DoBoom call starts a separate coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss3LegBoom : MonoBehaviour
{
    public UITweener[] tweeners;
    private UISprite _sprite;
    private Coroutine _boomCoroutine;

    public void DoBoom()
    {
        StartCoroutine(DoBoomCoroutine());
    }
    
    private IEnumerator DoBoomCoroutine()
    {
        SoundsManager.Instance.PlayOneShot("BossThump");
        UISprite sprite = GetComponent<UISprite>();
        tweeners.Each(x => x.ResetToBeginning());
        sprite.enabled = true;
        tweeners.Each(x => x.PlayForward());
        yield return new WaitForSeconds(0.5f);
        sprite.enabled = false;
    }
}
