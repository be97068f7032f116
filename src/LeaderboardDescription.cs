/*
 * Holds a leaderboard's platform identifiers for editing in the inspector. ID reads and writes
 * androidID only, and iPhoneID can be changed only in the inspector.
 */
using UnityEngine;

/// <summary>
/// Represents a single game leaderboard.
/// </summary>
[Expandable]
[AdvancedInspector]
public class LeaderboardDescription : ScriptableObject {
    [SerializeField]
    [Inspect]
    private string iPhoneID = string.Empty;
    [Inspect]
    [SerializeField]
    private string androidID = string.Empty;

    /// <summary>
    /// Gets a value indicating the unique identifier associated with the
    /// current leaderboard.
    /// </summary>
    public string ID {
        get { return androidID; }
        set { androidID = value; }
    }
}
