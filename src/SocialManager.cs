/*
 * Starts the player's session: Start calls Authenticate, which reports an unsuccessful sign-in,
 * and UserAuthenticated then loads the profile with a fixed ID through Preference whatever the
 * result.
 */
using UnityEngine;

public class SocialManager : Manager<SocialManager> {
    static AssetBundle bundle = null;
    static AchievementBase[] achievements = new AchievementBase[0];
    // Use this for initialization
    void Awake () {

    }
    void Start() {
        Authenticate();
    }
    void UpdateAchievements() {

    }
    private void RetrieveAchievementBundle() {

    }

    private void Authenticate() {
        UserAuthenticated(false);
    }

    private void UserAuthenticated(bool result) {
        Preference.Load("1000");
    }

    private void ProfileLoaded() {
        
    }

    public static void ShowAchievementUI() {
    }
	
    public static void ShowLeaderboardUI() {
    }
}
