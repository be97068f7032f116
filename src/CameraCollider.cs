/*
 * Declares a camera modifier base whose subclasses must each provide Process.
 */
using UnityEngine;

/// <summary>
/// Abstract base for all collider modifiers.
/// </summary>
public abstract class CameraCollider : CameraModifier
{
    public override abstract CameraTransform Process(CameraTransform transform);
}
