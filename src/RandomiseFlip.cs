/*
 * Gives the sprite one of four flip states at random on Awake, each equally likely, since
 * Random.Range(0, 4) returns 0 to 3.
 */
using UnityEngine;

public class RandomiseFlip : MonoBehaviour
{
    UISprite sprite;

    public void Awake()
    {
        sprite = GetComponent<UISprite>();
        int rnd = Random.Range(0, 4);
        if (rnd == 0) SetFlip(UIBasicSprite.Flip.Nothing);
        if (rnd == 1) SetFlip(UIBasicSprite.Flip.Horizontally);
        if (rnd == 2) SetFlip(UIBasicSprite.Flip.Vertically);
        if (rnd == 3) SetFlip(UIBasicSprite.Flip.Both);
    }

    private void SetFlip(UIBasicSprite.Flip flip)
    {
        sprite.flip = flip;
    }
}
