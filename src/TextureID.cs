/*
 * A localized texture reference: converts to the texture of id in bundle bundleID, as the current
 * language gives it.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureID : LocID
{
    public static explicit operator Texture2D(TextureID textureID)
    {
        return textureID == null ? null : LocalizationManager.GetTexture(textureID.bundleID, textureID.id);
    }
}
