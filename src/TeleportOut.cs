/*
 * Fades an enemy's visuals back to opaque over 0.2 seconds when a collider named FootCollider,
 * under that enemy, enters this trigger.
 */
using UnityEngine;
public class TeleportOut : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.gameObject.name != "FootCollider")
            return;

        var enemy = collider.transform.parent.GetComponent<Enemy>();

        if(enemy != null)
            TweenAlpha.Begin(enemy.visuals, 0.2f, 1);
    }
}
