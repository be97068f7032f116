/*
 * Stores the per-achievement display data edited in the inspector: title, earned and unearned
 * text, icon, points, a hidden flag and platform identifiers. Each property passes straight
 * through to its serialized field, with no validation.
 */
using UnityEngine;

/// <summary>
/// Represents a video game achievement.
/// </summary>
[System.Serializable]
[AdvancedInspector]
[Expandable]
public sealed class AchievementDescription : ScriptableObject {
    /// <summary>
    /// This flag is only stored. It is separate from Achievement.hidden, which is derived from
    /// progress.
    /// </summary>
    [SerializeField]
    private bool _hidden;
    [SerializeField]
    private Texture2D _image;
    [SerializeField]
    private int _points;
    [SerializeField]
    private string _title = string.Empty;

    /// <summary>
    /// Editable in the inspector through Inspect. No property exposes it, so code cannot read or
    /// set it.
    /// </summary>
    [Inspect]
    [SerializeField]
    private string iPhoneID = string.Empty;
    [Inspect]
    [SerializeField]
    private string androidID = string.Empty;

    /// <summary>
    /// Text for the earned state. _unachievedDescription below holds the text shown before the
    /// achievement is earned.
    /// </summary>
    [SerializeField]
    private string _achievedDescription = string.Empty;
    [SerializeField]
    private string _unachievedDescription = string.Empty;

    /// <summary>
    /// Gets or sets a value identifying the achievement title as it 
    /// appears after being earned.
    /// </summary>
    [Inspect]
    public string title {
        get { return _title; }
        set { _title = value; }
    }
    /// <summary>
    /// Reads and writes androidID, so assigning id also changes the identifier shown in the
    /// inspector's Android field.
    /// </summary>
    public string id
    {
        get { return androidID; }
        set { androidID = value; }
    }
    /// <summary>
    /// Gets or sets a value identifying the achievement title as it 
    /// appears after being earned.
    /// </summary>
    [Inspect]
    public string achievedDescription {
        get { return _achievedDescription; }
        set { _achievedDescription = value; }
    }
    /// <summary>
    /// Gets or sets a value identifying the achievement title as it 
    /// appears before being earned.
    /// </summary>
    [Inspect]
    public string unachievedDescription {
        get { return _unachievedDescription; }
        set { _unachievedDescription = value; }
    }
    /// <summary>
    /// Gets or sets a value specifying if the achievement appears on the
    /// Achievements Blade before being earned.
    /// </summary>
    [Inspect]
    public bool hidden {
        get { return _hidden; }
        set { _hidden = value; }
    }
    /// <summary>
    /// Gets or sets the icon image to display on the Achievements Blade.
    /// </summary>
    [Inspect]
    public Texture2D image {
        get { return _image; }
        set { _image = value; }
    }
    /// <summary>
    /// Gets or sets a value identifying the amount of Gamer Score credit  
    /// the achievement is worth.
    /// </summary>
    [Inspect]
    public int points {
        get { return _points; }
        set { _points = value; }
    }
}
