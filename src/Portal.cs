/*
 * The way into a special zone and back. The player touching it in the normal track has the zone's
 * branch built (Instance) and enters it; touching one inside the zone takes the player out. exit
 * is the local point where the player comes back.
 */
using UnityEngine;

public class Portal : GPI
{
    public Vector3 exit;

    public LevelBranch Instance { get; private set; }

    public override void Use(object sender)
    {
        Player player = sender as Player;
        if (player == null)
        {
            return;
        }
        if (Manager<LevelGeneratorManager>.Instance.InSpecial)
        {
            player.ExitPortal();
            return;
        }
        Instance = Manager<LevelGeneratorManager>.Instance.SpawnSpecial(this);
        if (Instance != null)
        {
            player.EnterPortal(this);
        }
    }
}
