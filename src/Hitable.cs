using UnityEngine;

/// <summary>
/// Anything a bolt can strike: Rock finds it on the collider it touches.
/// </summary>
public abstract class Hitable : MonoBehaviour
{
    /// <summary>
    /// From the object's position to the centre of its collider, where a hit's boom shows.
    /// </summary>
    public Vector3 BoomOffset
    {
        get { return transform.TransformPoint(GetComponent<BoxCollider2D>().offset) - transform.position; }
    }

    public abstract void HitReaction(Rock rock);
}
