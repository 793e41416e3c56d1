/*
 * Shrinks an object 10% per world unit of height; for example, y 2 gives 0.8.
 */
using UnityEngine;

public class PerspectiveEntityScale : MonoBehaviour
{
    public bool isStatic = false;

    void Start()
    {
        Resize();
    }

    void Update()
    {
        if (!isStatic) Resize();
    }

    void Resize()
    {
        float scale = 1f + transform.position.y * -0.1f;
        transform.localScale = new Vector3(scale, scale, 1f);
    }
}
