using UnityEngine;

/// <summary>
/// Gives target the sprite of the current world, one name per world.
/// </summary>
public class WorldReskin : MonoBehaviour
{
    public UISprite target;
    public string[] spriteNames;

    public void DoReskin()
    {
        target.spriteName = spriteNames[WaveManager.Instance.CurrentWorldIndex - 1];
    }
}
