/*
 * Holds an achievement's identifier and its progress as a percentage, where HIDDEN marks the
 * achievement as not revealed. The percentCompleted setter keeps the stored value either at HIDDEN
 * or within 0 to COMPLETED. The completed and hidden properties are both derived from that stored
 * value.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Represents and Achievement.
/// </summary>
public class Achievement : ScriptableObject {

    #region Fields
    /// <summary>
    /// Contains a value to use when an achievement's PercentCompleted 
    /// property is hidden.
    /// </summary>
    public const double HIDDEN = -1;

    /// <summary>
    /// Contains a value to use when an achievement's PercentCompleted
    /// property is to be set as completed.
    /// </summary>
    public const double COMPLETED = 100;

    private string _id = string.Empty;
    /// <summary>
    /// New instances start hidden until progress is assigned.
    /// </summary>
    private double _percentCompleted = HIDDEN;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the Achievement using the specified 
    /// identifier.
    /// </summary>
    /// <param name="id">
    /// A string to use as the new instance's identifier.
    /// </param>
    public Achievement(string id) {
        this.id = id;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the system dependent identifier associated with the 
    /// current achievement.
    /// </summary>
    public string id {
        get {
            return _id;
        }
        set {
            _id = value;
        }
    }
    /// <summary>
    /// Gets a value which, when true, indicates that the PercentCompleted
    /// property is set to Achievement.COMPLETED.
    /// </summary>
    public bool completed {
        get {
            // Because the setter caps values at COMPLETED, any value of 100 or more reads as
            // completed.
            return _percentCompleted >= COMPLETED;
        }
    }
    /// <summary>
    /// Gets a value which, when true, indicates that the PercentCompleted
    /// property is set to Achievement.HIDDEN.
    /// </summary>
    public bool hidden {
        get {
            // Only HIDDEN can be stored below zero, because the setter maps every negative value
            // to it.
            return _percentCompleted < 0;
        }
    }
    /// <summary>
    /// Gets or sets value indicating the player's progress towards 
    /// unlocking the current achievement.
    /// </summary>
    public double percentCompleted {
        get {
            return _percentCompleted;
        }
        set {
            // For example, 150 stores 100 and -5 stores -1 (hidden). A value of 0 stores 0, which
            // is visible but not completed.
            if (value > COMPLETED) {
                _percentCompleted = COMPLETED;
            }
            else if (value < 0) {
                _percentCompleted =HIDDEN;
            }
            else {
                _percentCompleted = value;
            }
        }
    }
    /// <summary>
    /// Gets the UTC time when the current achievement's progress
    /// was last saved.
    /// </summary>
    public System.DateTime lastReportedDate {
        get {
            return System.DateTime.MinValue;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Returns immediately and never invokes callback.
    /// </summary>
    public void ReportProgress(System.Action<bool> callback) {
        return;
    }
    #endregion
}
