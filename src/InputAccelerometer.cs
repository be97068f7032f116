/*
 * An InputModule whose input queries all throw NotImplementedException, so the first Jump, Move or
 * other query on it throws; only Update works, running the base buffer countdown.
 */
using UnityEngine;

public class InputAccelerometer : InputModule
{
	public InputAccelerometer(Player player)
        :base(player)
    {

    }
	public override bool Reset()
	{
		throw new System.NotImplementedException();
	}

	public override bool Jump()
	{
		throw new System.NotImplementedException();
	}

	public override bool Hop()
	{
		throw new System.NotImplementedException();
	}

	public override int Dash()
    {
        throw new System.NotImplementedException();
    }

    public override bool Slam()
    {
        throw new System.NotImplementedException();
    }

	public override float Move()
	{
		throw new System.NotImplementedException();
	}

	public override bool Shot()
	{
		throw new System.NotImplementedException();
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
