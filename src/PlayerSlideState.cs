/*
 * Ground state shown with RunState 2 and the slide effect. Each Update runs the ground behaviour
 * and allows jump and dash, and it returns to running as soon as player.sliding is cleared.
 * Destructor stops the slide effect.
 */
using UnityEngine;

public class PlayerSlideState : PlayerGroundState
{

    public PlayerSlideState(StateMachine machine, Player player) : base(machine, player) { }

    public override void Constructor()
    {

        base.Constructor();

        player.Animator.SetFloat("RunState", 2f);
        player.Visual.GetComponent<FxAnimation_Trigger>().StartSlideFx();
    }

    public override void Update()
    {
        base.Update();

        EvaluateJump();
        EvaluateDash();

        if (!player.sliding)
        {
            Machine.SwitchState( new PlayerRunState(Machine, player));
        }
    }

    public override void Destructor()
    {

        player.Visual.GetComponent<FxAnimation_Trigger>().StopSlideFx();
    }

}
