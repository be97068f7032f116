/*
 * Keeps the active player profile in PlayerPrefs as JSON under "USER_" followed by the profile ID.
 * Loading reads or creates the profile, saves it at once, subscribes to its change event and
 * raises OnProfileLoaded. Changes are batched: Changed marks a save as pending and starts a short
 * delayed coroutine, so a burst of changes causes one write; while Suspended, the pending save
 * waits.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public static class Preference {
    const string USER = "USER_";

    const float SAVEDELAY = 0.1f;

    public static string json = null;

    //Profile data
    static Profile activeProfile = null;
    public static Profile ActiveProfile { get { return activeProfile; } }

    static bool saveRequested = false;

    static bool suspended = false;
    public static bool Suspended { 
        get { return suspended; }
        set {
            if (suspended == value)
                return;
            suspended = value;
            // Resuming with a pending save writes at once instead of waiting for the delay.
            if (!suspended && saveRequested) {
                Save();
            }
        } 
    }
    public static event GenericEventHandler OnProfileLoaded;

    public static void Load(string id) {
        // Get Preferences
        activeProfile = GetLocal(id);
        // Saving at once stores a newly created profile, so the next GetLocal finds its key.
        Save();

        activeProfile.OnChanged += Changed;

        if (OnProfileLoaded != null) {
            OnProfileLoaded();
        }
    }
    private static void ProfileLoaded(WebCall call) {
        string id = (string)call.Tag;
        Profile local = GetLocal(id);

        Profile oProfile = null;
        if (call.CheckCall()) {
            WWW www = call.WWW;
            oProfile = Profile.FromJSon(www.text);
        }

        // Determine more recent profile and update both
        if (oProfile == null || oProfile.TimeStamp < local.TimeStamp) {
            activeProfile = local;
        } else {
            activeProfile = oProfile;
        }

        Save();

        activeProfile.OnChanged += Changed;

        if (OnProfileLoaded != null) {
            OnProfileLoaded();
        }
    }
    static Profile GetLocal(string id) {
        if (!PlayerPrefs.HasKey(USER + id)) {
            return new Profile(id);
        }

        json = PlayerPrefs.GetString(USER + id);

        return Profile.FromJSon(json);
    }
    public static void Save() {
        string json = activeProfile.ToJSon();
        PlayerPrefs.SetString(USER + activeProfile.ID, json);
        PlayerPrefs.Save();
        UDebug.Log("Preferences Saved.");
        saveRequested = false;
    }
    static void Changed() {
        UDebug.Log("Preferences Changed.");
        if (saveRequested)
            return;
        saveRequested = true;
        if (suspended)
            return;
        Universe.Instance.StartCoroutine(SaveDelay());
    }
    static IEnumerator SaveDelay() {
        yield return new WaitForSeconds(SAVEDELAY);
        // The flag is checked again because a direct Save during the delay already cleared it.
        if (saveRequested && !suspended) {
            Save();
        }
    }
}
