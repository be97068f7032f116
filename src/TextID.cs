/*
 * A localized text reference: converts to the text of id in bundle bundleID, as the current
 * language gives it. temporary holds the text to show until it is localized.
 */
using System;

[Serializable]
public class TextID : LocID
{
    public string temporary = string.Empty;

    public static implicit operator string(TextID textID)
    {
        return textID == null ? null : textID.ToString();
    }

    public override string ToString()
    {
        return LocalizationManager.GetText(bundleID, id);
    }
}
