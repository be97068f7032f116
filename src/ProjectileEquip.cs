/*
 * On start it shows the shoot tutorial prompt once, recorded in PlayerPrefs, and puts its
 * projectile prefabs on the player's ball bag; on destroy it takes them off again.
 */
using UnityEngine;

[AdvancedInspector]
public class ProjectileEquip : MonoBehaviour 
{
    [Inspect]
    public Projectile projectile;
    [Inspect]
    public GameObject highRes;

    void Start()
    {
        // Skipped while an UnlockScreen instance exists, and the flag is then left unset so the
        // prompt can appear later.
        if (PlayerPrefs.GetInt("ShootTutorialShown") != 1 && UnlockScreen.Instance == null)
        {
            PlayerPrefs.SetInt("ShootTutorialShown", 1);
            UIScreenDefinition.NEW_ABILITY.ShowPrompt("Shoot");
        }

        Player.Instance.BallBag.projectilePrefab = this.projectile.gameObject;
        Player.Instance.BallBag.projectileHighResPrefab = this.highRes;
    }

    void OnDestroy()
    {
        // Guarded because the player or its bag may already be gone when this object is destroyed.
        if (Player.Instance != null && Player.Instance.BallBag != null)
        {
            Player.Instance.BallBag.projectilePrefab = null;
            Player.Instance.BallBag.projectileHighResPrefab = null;
        }
    }
}
