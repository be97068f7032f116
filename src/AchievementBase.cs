/*
 * An abstract ScriptableObject base for achievements. It serializes an AchievementDescription with
 * the offline details and exposes it to the inspector and to code through OfflineDescription. It
 * declares OnShown and OnComplete for listeners, and it offers virtual Start and Update hooks for
 * subclasses, which a MonoBehaviour is expected to call. Load, ForceShow, ForceComplete and the
 * private progress helpers all return without doing anything, and no member here raises either
 * event.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Represents an achievement and communicates its progress.
/// </summary>
/// <remarks>
/// In addition to its achieved property, the completed video game 
/// achievement ScriptableObject can also track progress using the 
/// PercentCompleted property.
/// </remarks>
[AdvancedInspector]
[Expandable]
public abstract class AchievementBase : ScriptableObject {
    #region Fields
    /// <summary>
    /// Prefixes the identifier for all game achievements.
    /// </summary>
    public const string KEY = "ACHIEVEMENT_";

    /// <summary>
    /// The inspector edits this field in place through the DisplayAsParent view. Code reads and
    /// replaces it through OfflineDescription.
    /// </summary>
    [SerializeField]
    private AchievementDescription offlineDescription;

    #endregion

    #region Events

    /// <summary>
    /// Occurs when an achievement has been revealed.
    /// </summary>
    public event SenderEventHandler OnShown;
    /// <summary>
    /// Occurs when an achievement has been given.
    /// </summary>
    public event SenderEventHandler OnComplete;
    #endregion

    #region Properties
    /// <summary>
    /// Gets the offline details of the achievement.
    /// </summary>
    [DisplayAsParent]
    [Inspect]
    public AchievementDescription OfflineDescription {
        get { return offlineDescription; }
        set { offlineDescription = value; }
    }
    #endregion

    #region AchievementBase
    /// <summary>
    /// A ScriptableObject is made by CreateInstance, so a description is made here when the asset has none.
    /// </summary>
    void OnEnable() {
        if (offlineDescription == null)
            offlineDescription = CreateInstance<AchievementDescription>();
    }
    /// <summary>
    /// Initializes the gamer's achievement. 
    /// </summary>
    /// <remarks>
    /// Invoke this method in your MonoBehaviour's Start method to fetch the 
    /// gamer's saved achievement progress.
    /// </remarks>     
    public virtual void Start() {
    }
    /// <summary>
    /// Refreshes the achievement's progress.
    /// </summary>
    /// <remarks>
    /// Invoke this method in your MonoBehaviour's Update method to periodically 
    /// refresh the Progress of an achievement. Typically this value
    /// is set to the elapse time in milliseconds between Update calls.
    /// </remarks>   
    public virtual void Update() { }
    #endregion

    /// <summary>
    /// Returns immediately, so calling it changes no state.
    /// </summary>
    public void Load() {
        return;
    }
    public void ForceShow() {
    }
    public void ForceComplete() {
        return;
    }
    private void UpdateProgress(bool report) {
        return;
    }
    private void ReportResult(bool result) {
        return;
    }
}
