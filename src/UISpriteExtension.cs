/*
 * Reports whether the sprite's atlas holds a sprite with the given name, using GetSprite.
 */
using UnityEngine;

public static class UISpriteExtension
{
    public static bool HasSpriteInAtlas(this UISprite _thisSprite, string _spriteName)
    {
        UIAtlas.Sprite sprite = _thisSprite.atlas.GetSprite(_spriteName);
        return (sprite != null);
    }
}
