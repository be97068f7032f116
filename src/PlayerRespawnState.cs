/*
 * Places the player at the scene object named PlayerRespawn. Once the level generator exists and
 * is running, it resets the visual, starts the run, re-enables the camera with an instant
 * transition to its default, leaves cinematic mode and switches to running.
 */
using UnityEngine;

public class PlayerRespawnState : PlayerState
{

    float timer;

    public PlayerRespawnState(StateMachine machine, Player player) : base(machine, player) { }

    public override void Constructor()
    {
        // Set player to the respawn point.
        GameObject newPlayerSpawner = GameObject.Find("PlayerRespawn");
        player.transform.position = newPlayerSpawner.transform.position;
        player.transform.rotation = newPlayerSpawner.transform.rotation;
    }

    public override void Update()
    {

        // Returning here keeps the player parked at the respawn point until generation is running.
        if (Manager<LevelGeneratorManager>.Instance == null || !Manager<LevelGeneratorManager>.Instance.Running)
        {
            return;
        }

        player.ResetVisual();

        player.Run();

        player.cameraBehaviour.GetComponent<Camera>().enabled = true;
        player.cameraBehaviour.Transition(Player.Instance.cameraBehaviour.Default, 0f);

        TheVoid.Instance.isCinematic = false;

        Machine.SwitchState(new PlayerRunState(Machine, player));

    }

    public override void Destructor()
    {
        base.Destructor();

        // Starts the Run animation immediately on exit.
        player.Animator.Play("Run");
    }

}
