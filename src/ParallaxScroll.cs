/*
 * Moves a sprite sideways at a fraction of a source's position to form a parallax layer.
 */
using UnityEngine;

public class ParallaxScroll : MonoBehaviour
{
    public Transform positionSource;

    public float spaceWidth;
    public float panelOffset;
    public float factor = 1;
    
    void Start()
    {
        GetComponent<UISprite>().width = (int)((850 + spaceWidth * factor)/transform.localScale.x);
    }

    void LateUpdate()
    {
        // With factor 1 the layer stays at x 0. With factor 0.5 and a source x plus offset of 200,
        // x is -100.
        float x = (positionSource.localPosition.x + panelOffset) * (factor - 1);
        transform.localPosition = new Vector3(x, transform.localPosition.y, 0);
    }
}
