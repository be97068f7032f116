/*
 * A pet whose skill passes the player, the player's position and explosionSize, with two zero
 * arguments, to GPI.Explode.
 */
using UnityEngine;

public class DragonPet : BasePet
{
	public float explosionSize;

    protected override void ActivateSkill()
    {
		GPI.Explode(Player.Instance, Player.Instance.transform.position, explosionSize,0,0);
    }
}
