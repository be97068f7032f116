/*
 * Configures the player's Animator when played: sets root motion, optionally cross-fades to a
 * named state, and optionally swaps the controller. It returns false only when the player has no
 * Animator.
 */
using UnityEngine;
using System;

[Descriptor(Name="Animator Action")]
[AddComponentMenu("")]
[AdvancedInspector]
public class AnimatorAction : EvveRen.Logic.LogicAction
{
    [Inspect]
    public bool					rootMotion;
	[Inspect]
	public bool					changeAnimator;
	[Inspect("IsChange")]
    public RuntimeAnimatorController	controller;
	[Inspect]
	public string				crossFadeTarget = string.Empty;
	
    public bool IsChange()
    {
        return (changeAnimator);
    }

    public override bool Play()
    {
		Animator	animator = Player.Instance.Animator;

		if (animator == null)
            return false;

		animator.applyRootMotion = rootMotion;

		// An empty name skips the cross-fade, and a duration of zero makes the switch immediate.
		if (!string.IsNullOrEmpty(crossFadeTarget))
			animator.CrossFade(crossFadeTarget, 0f);

		if (changeAnimator)
	        animator.runtimeAnimatorController = controller;

        return (true);
    }
}
