/*
 * Maps the mouse to touch phases for the screen gesture logic: the left button's press frame is
 * Began, held is Moved, release frame is Ended, and anything else, or any point in the top quarter
 * of the screen, is Canceled.
 */
using UnityEngine;

public class InputMouse : InputScreen
{
	public InputMouse(Player player) :
		base(player)
	{
	}

	public override void Update()
	{
		base.Update();

		currentPosition = Input.mousePosition;

		if (currentPosition.y > Screen.height * 0.75f)
			phase = TouchPhase.Canceled;
		else
			phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began :
				Input.GetMouseButton(0) ? TouchPhase.Moved :
					Input.GetMouseButtonUp(0) ? TouchPhase.Ended :
						TouchPhase.Canceled;

		UpdateScreenInput();
	}
}
