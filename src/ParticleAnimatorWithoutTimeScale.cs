/*
 * Advances the attached ParticleSystem by real elapsed time each frame, so it keeps animating
 * while Time.timeScale is zero.
 */
using UnityEngine;

public class ParticleAnimatorWithoutTimeScale : MonoBehaviour {

    private float _timeAtLastFrame = 0f;
    private float _timeAtCurrentFrame = 0f;
    private float deltaTime = 0f;

    private ParticleSystem particleToSimulate;

    void Start () {
        particleToSimulate = gameObject.GetComponent<ParticleSystem>();
    }

    void OnEnable () {
        _timeAtLastFrame = Time.realtimeSinceStartup;
    }

    void Update() {
        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;

        particleToSimulate.Simulate(deltaTime, true, false);
        particleToSimulate.Play();
    }
}
