/*
 * Keyboard input for the player: every query returns its neutral value, false or 0, while the
 * module is disabled, and otherwise polls Unity's Input. Held Space reports Jump, while Hop sees
 * only the press frame; S or Down slams and W or Up shoots. Dash always gives 0 and Released
 * throws.
 */
using UnityEngine;

public class InputKeyboard : InputModule
{
    public InputKeyboard(Player player)
        :base(player)
    {

    }

	public override bool Reset()
	{
		if(!enabled)
			return false;
		
		return Input.GetKeyDown(KeyCode.R);
	}

	public override bool Jump()
	{
		if(!enabled)
			return false;

        return Input.GetKey(KeyCode.Space);
    }

	public override bool Hop()
	{
		if(!enabled)
			return false;

		return Input.GetKeyDown(KeyCode.Space);
	}

	public override int Dash()
    {
		if(!enabled)
			return 0;
		return 0;
    }

    public override bool Slam()
    {
		if(!enabled)
			return false;
		return Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow);
    }

	public override bool Shot()
	{
		if(!enabled)
			return false;

		return Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow);
	}

	public override float Move()
	{
		if(!enabled)
			return 0;

		// Returns a distance for this frame, not a direction: strafeSpeed 5 at deltaTime 0.02
		// gives -0.1, and left wins when both sides are held.
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			return -(Time.deltaTime * player.Stat.strafeSpeed);
		if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			return Time.deltaTime * player.Stat.strafeSpeed;

		return 0f;
	}

	public override bool Released()
	{
		throw new System.NotImplementedException();
	}

	public override void Update ()
	{
		base.Update ();
	}
}
