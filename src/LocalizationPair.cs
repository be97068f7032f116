/*
 * One localized entry: its text, its texture and its metadata.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizationPair
{
    public string Text;
    public Texture2D Texture;
    public LocalizationMetadata Metadata;
}
