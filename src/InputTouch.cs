/*
 * Feeds the first touch into the screen gesture logic, reporting Canceled when there is no touch
 * or it lies in the top quarter of the screen; further fingers are ignored.
 */
using UnityEngine;

public class InputTouch : InputScreen
{
	public InputTouch(Player player) :
		base(player)
	{
	}

	public override void Update()
	{
		base.Update();

		if (Input.touchCount >= 1)
		{
			currentPosition = Input.touches[0].position;
			if (currentPosition.y > Screen.height * 0.75f)
				phase = TouchPhase.Canceled;
			else
				phase = Input.touches[0].phase;
		}
		else
		{
			phase = TouchPhase.Canceled;
		}

		UpdateScreenInput();
	}
}
