/*
 * Sets a sprite's NGUI draw depth from its world height, so lower sprites draw on top, or copies
 * another sprite's depth plus a modifier. Static entities compute it only once.
 */
using UnityEngine;

public class PerspectiveEntityDepth : MonoBehaviour
{
    UISprite sprite;

    public UISprite relativeTo;
    public bool isStatic = false;
    public int depthModifier = 0;

    void Start()
    {
        sprite = GetComponent<UISprite>();
        Reorder();
    }

    void Update()
    {
        if (!isStatic) Reorder();
    }

    void Reorder()
    {
        if (relativeTo == null)
        {
            // For example, y 0 gives 460 and y 1 gives 100; below, depth is floored at 10.
            sprite.depth = (int)((-transform.position.y+1)*360)+100 + depthModifier;
        }
        else
        {
            sprite.depth = relativeTo.depth + depthModifier;
        }

        if (sprite.depth < 10) sprite.depth = 10;
    }
}
