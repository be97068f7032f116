/*
 * Abstract base for clickable pets: a timer climbs by frame time toward cooldownTime, and a mouse
 * click on the pet runs the subclass skill once the timer has reached it, then zeroes the timer.
 * Subclasses supply ActivateSkill and may extend the Unity hooks; FixedUpdate calls UpdateVisual,
 * whose body is empty.
 */
using System.Runtime.Serialization.Formatters;
using UnityEngine;

public abstract class BasePet: MonoBehaviour
{
    protected float currentTime = 0f;
    public float cooldownTime;
    public bool canRepeat;
    public float petFollowSpeed;
    public float petUpPositionTarget;
    public float petBackPositionTarget;

    public float petWaveForce;
    public float petWaveCycleSpeed;

    private Vector3 smoothVelocity = Vector3.zero;
    private Vector3 velocity = Vector3.zero;

    protected abstract void ActivateSkill();

    private Transform playerTransform { get { return Player.Instance.transform; } }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {

        // Counting stops at cooldownTime, and with canRepeat off the timer stays wherever it was
        // last set.
        if (currentTime < cooldownTime && canRepeat)
            currentTime += Time.deltaTime;
    }

    protected virtual void OnMouseDown()
    {
        if (currentTime >= cooldownTime)
        {
            ActivateSkill();
            currentTime = 0;
        }
    }

    protected virtual void FixedUpdate()
    {
        UpdateVisual();
    }

    private void UpdateVisual()
    {
    }

}
