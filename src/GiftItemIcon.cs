/*
 * Sets a gift icon's sprite and count text, then resizes it after MakePixelPerfect.
 */
using UnityEngine;

public class GiftItemIcon : MonoBehaviour
{
    public UISprite sprite;
    public UILabel countLabel;

    public void Init(string spriteName, string count)
    {
        sprite.spriteName = spriteName;
        sprite.MakePixelPerfect();
        // An empty count gives a 60x72 icon and crystal sprites get 47x35. Any other sprite is 50
        // high and keeps its aspect, so an aspect of 1.2 gives 60x50.
        if(count == string.Empty)
        {
            sprite.width = 60;
            sprite.height = 72;
        }
        else if(spriteName.IsOneOf(new []{ "crystal", "crystalMedium" } ))
        {
            sprite.width = 47;
            sprite.height = 35;
        }
        else
        {
            sprite.width = (int)(sprite.aspectRatio * 50);
            sprite.height = 50;
        }
        countLabel.text = count;
    }
}
