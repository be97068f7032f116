/*
 * Puts the player back on the track. On entry it projects the position onto the current section's
 * path, then steps forward two units at a time and raycasts back toward each sample until one hits
 * ground. When a path runs out, it continues on the next section. The player is teleported to the
 * first hit, aligned to the path tangent. After timeToRevive seconds the machine is force-switched
 * to running.
 */
using UnityEngine;

public class PlayerReviveState : PlayerState
{

    public PlayerReviveState(StateMachine machine, Player player) : base(machine, player) { }

    float time;

    /// <summary>
    /// Static, so a change applies to every later revive.
    /// </summary>
    public static float timeToRevive = 1.2f;

    public override void Constructor()
    {
        base.Constructor();

        time = timeToRevive;

        player.Animator.CrossFade("Revive", 0.5f, 0);

        player.cameraBehaviour.Transition(player.cameraBehaviour.Default, 0f);

        LevelBranch branch = Manager<LevelGeneratorManager>.Instance.CurrentBranch;

        int index = branch.sections.IndexOf(Manager<LevelGeneratorManager>.Instance.CurrentSection);

        Path path = branch.sections[index].path;

        float offset;
        path.Project(player.transform.position, out offset);

        float max = path.TotalLength;

        while (true)
        {
            offset += 2f;

            Vector3 dir = path.GetDirection(offset);
            // The ray starts ten units out along dir and reaches 35 units back, so hits up to 25
            // units past the path point count.
            Vector3 test = path.GetPosition(offset) + dir * 10f;

            RaycastHit hit;
            if (Physics.Raycast(new Ray(test, -dir), out hit, 35f, player.rayMask))
            {
                Vector3 fow = path.GetTangeant(offset);

                player.Teleport(hit.point, Quaternion.LookRotation(fow, dir));
                break;
            }
            else if (offset >= max)
            {
                ++index;

                // When the last section is exhausted the loop ends with no teleport.
                if (!(branch.sections.Count > index))
                {
                    break;
                }

                path = branch.sections[index].path;
                offset = 0f;
                max = path.TotalLength;
            }
        }

        Manager<StatsManager>.Instance.Resurrected();
    }

    public override void Update()
    {

        time -= Time.fixedDeltaTime;

        if (time <= 0f)
        {
            Machine.ForceSwitchState(new PlayerRunState(Machine, player));

            player.Animator.CrossFade("Run", 0.5f, 0);
        }
    }
}
