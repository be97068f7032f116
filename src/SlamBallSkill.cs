/*
 * Activates the player's boost on a slam at most once per cooldown; Update lowers timer every
 * frame without a floor, so any value at or below zero means ready.
 */
using UnityEngine;

[AdvancedInspector]
public class SlamBallSkill : MonoBehaviour {
    [Inspect]
    public float cooldown = 5;

    private float timer;

    private void Start() {
        Player.Instance.OnSlam += Slam;
    }

    private void OnDestroy() {
        if (Player.Instance != null)
            Player.Instance.OnSlam -= Slam;
    }

    private void Update() {
        timer -= Time.deltaTime;
    }

    private void Slam() {
        if (timer > 0) {
            return;
        }
        timer = cooldown;
        Player.Instance.ActivateBoost();
    }
}
