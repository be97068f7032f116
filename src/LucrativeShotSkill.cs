/*
 * Gives every ball in the player's ball bag a LucrativeShotBehavior whenever the bag raises
 * OnInit, and copies this skill's three tuning values onto each one. When the skill is destroyed
 * it unsubscribes and removes those behaviours from the balls again.
 */
using UnityEngine;

public class LucrativeShotSkill : MonoBehaviour {
    public float distanceToSpawnSpark;
    public int sparkLimit;
    public float tokenTimeToLive;

    private void Start() {
        Player.Instance.BallBag.OnInit += AddFallingPrefab;
    }

    private void OnDestroy() {
        Player.Instance.BallBag.OnInit -= AddFallingPrefab;
        RemoveFallingPrefab();
    }

    private void AddFallingPrefab() {
        foreach (Projectile ball in Player.Instance.BallBag.Balls) {
            var behavior = ball.gameObject.AddComponent<LucrativeShotBehavior>();
            behavior.distanceToSpawnSpark = distanceToSpawnSpark;
            behavior.sparkLimit = sparkLimit;
            behavior.tokenTimeToLive = tokenTimeToLive;
        }
    }

    private void RemoveFallingPrefab() {
        foreach (Projectile ball in Player.Instance.BallBag.Balls) {
            // Unity's overloaded bool test skips balls whose objects were already destroyed, so
            // GetComponent is never called on them.
            if (!ball) {
                continue;
            }
            var behavior = ball.gameObject.GetComponent<LucrativeShotBehavior>();
            if (behavior) {
                Destroy(behavior);
            }
        }
    }
}
