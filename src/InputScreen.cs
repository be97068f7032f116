/*
 * Turns one pointer's position and touch phase into player actions. Subclasses set phase and
 * currentPosition each frame, then call UpdateScreenInput: Began records anchor points, a held
 * pointer runs the swipe checks, and Ended runs them once more and tracks double taps. Swipes past
 * the player's thresholds go into the base buffer, which Jump, Hop, Slam and Dash consume; Move
 * steers from the drag or from where the pointer sits, per the swipe option.
 */
using UnityEngine;

public abstract class InputScreen : InputModule
{
	protected TouchPhase phase;
    protected Vector2 currentPosition;
    protected Vector2 previousPosition;
    /// <summary>
    /// Set after a quick first tap ends inside tapDelay; a second tap ending inside the window
    /// raises shot for one frame.
    /// </summary>
    protected bool tapped = false;
    protected bool move = false;
    protected bool shot = false;

    private float jumpTime = 0;
    private float slamTime = 0;
    private float dashTime = 0;
    private Vector2 movePosition;
    private Vector2 jumpPosition;
    private Vector2 slamPosition;
    private Vector2 dashPosition;
    private float doubleTapTime = 0;

    public InputScreen(Player player)
        : base(player)
    {

    }

	public override bool Released()
	{
		return phase == TouchPhase.Canceled || phase == TouchPhase.Ended;
	}

	public override bool Reset ()
	{
		return false;
	}

    /// <summary>
    /// Also restarts every swipe anchor at the current point and time, so a consumed swipe cannot
    /// fire again from the same stroke.
    /// </summary>
    public override void ClearBuffer()
    {
        base.ClearBuffer();
        jumpTime = slamTime = dashTime = Time.time;
        jumpPosition = slamPosition = dashPosition = currentPosition;
    }

    public override bool Jump()
    {
        if (IsBuffered(InputBufferType.Jump))
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Shares the Jump buffer with Jump, so whichever is queried first takes the swipe; without the
	/// Hop ability this returns false and leaves the buffer.
	/// </summary>
	public override bool Hop()
	{
		if(!EnumExtension.Has(Manager<PlayerLevelManager>.Instance.abilities, PlayerAbility.Hop))
			return false;

		if (IsBuffered(InputBufferType.Jump))
			return true;

		return false;
	}

    public override int Dash()
    {
		if(!EnumExtension.Has(Manager<PlayerLevelManager>.Instance.abilities, PlayerAbility.Dash))
			return 0;

        // The sign is opposite to the buffer name: a leftward screen swipe buffers DashRight,
        // which returns -1.
        if (IsBuffered(InputBufferType.DashRight))
            return -1;
        if (IsBuffered(InputBufferType.DashLeft))
            return 1;
        return 0;
    }

    public override bool Slam()
    {
		if(!EnumExtension.Has(Manager<PlayerLevelManager>.Instance.abilities, PlayerAbility.Slam))
			return false;

        if (IsBuffered(InputBufferType.Slam))
        {
            return true;
        }
        return false;
    }

    public override float Move()
    {
        float value = ScreenMove();

        if (player.WallCollision == PlayerDirection.Right && value > 0)
			return 0;

        if (player.WallCollision == PlayerDirection.Left && value < 0)
			return 0;

        return value;
    }

    public override bool Shot()
    {
        return shot;
    }

    protected void UpdateScreenInput()
    {
        // shot and move last only until the next call, so this must run once per frame after phase
        // and position are set.
        shot = move = false;

        if (phase == TouchPhase.Stationary || phase == TouchPhase.Moved)
        {
            move = true;

            CheckJump();

            CheckSlam();

            CheckDash();
        }
        else if (phase == TouchPhase.Began)
        {
            jumpTime = slamTime = dashTime = Time.time;
            jumpPosition = slamPosition = dashPosition = movePosition = currentPosition;
            if (Time.time - doubleTapTime >= player.tapDelay)
            {
                tapped = false;
                doubleTapTime = Time.time;
            }
        }
        else if (phase == TouchPhase.Ended)
        {
            // move is false here, so gestures set to fire on release are checked only in this
            // pass.
            CheckJump();
            CheckSlam();
            CheckDash();

            // Example with tapDelay 0.3: a tap ending at 0.1 sets tapped and restarts the window;
            // a second ending at 0.3 is 0.2 later, under 0.3, so shot fires.
            if (Time.time - doubleTapTime < player.tapDelay)
            {
                if (tapped)
                {
                    tapped = false;
                    shot = true;
                }
                else
                {
                    doubleTapTime = Time.time;
                    tapped = true;
                }
            }
            else
            {
                tapped = false;
            }
        }

        previousPosition = currentPosition;
    }

    protected void CheckJump()
    {
        // Once swipeUpTimeThreshold passes, the anchor catches up with the pointer, so the rise
        // must happen within one window. Example: anchor y 100, pointer y 160, x drift 20,
        // SwipeUpThreshold 50 buffers Jump.
        if (Time.time - jumpTime >= player.swipeUpTimeThreshold)
        {
            jumpPosition = currentPosition;
            jumpTime = Time.time;
        }

        if (move && player.jumpOnRelease)
            return;

        Vector2 deltaPosi = currentPosition - jumpPosition;
        if (Mathf.Abs(deltaPosi.x) < Mathf.Abs(deltaPosi.y) && currentPosition.y > jumpPosition.y &&
            (currentPosition.y - jumpPosition.y) > player.SwipeUpThreshold)
        {
            jumpPosition = currentPosition;
            jumpTime = Time.time;
            Buffer = InputBufferType.Jump;
        }
    }

    protected void CheckSlam()
    {
        if (Time.time - slamTime >= player.swipeDownTimeThreshold)
        {
            slamPosition = currentPosition;
            slamTime = Time.time;
        }

        if (move && player.slamOnRelease)
            return;

        Vector2 deltaPos = currentPosition - slamPosition;
        if (Mathf.Abs(deltaPos.x) < Mathf.Abs(deltaPos.y) && currentPosition.y < slamPosition.y &&
            (slamPosition.y - currentPosition.y) > player.SwipeDownThreshold)
        {
            slamPosition = currentPosition;
            slamTime = Time.time;
            Buffer = InputBufferType.Slam;
        }
    }

    protected void CheckDash()
    {
        if (Time.time - dashTime >= player.dashTimeThreshold)
        {
            dashPosition = currentPosition;
            dashTime = Time.time;
        }

        if (move && player.dashOnRelease)
            return;

        Vector2 deltaPos = currentPosition - dashPosition;
        // Horizontal motion must dominate and exceed DashThreshold; once the first branch moves
        // the anchor, the second cannot match in the same call.
        if (Mathf.Abs(deltaPos.x) > Mathf.Abs(deltaPos.y) && Mathf.Abs(deltaPos.x) > player.DashThreshold)
        {
            if (currentPosition.x < dashPosition.x)
            {
                dashPosition = currentPosition;
                dashTime = Time.time;
                Buffer = InputBufferType.DashRight;
            }
            if (currentPosition.x > dashPosition.x)
            {
                dashPosition = currentPosition;
                dashTime = Time.time;
                Buffer = InputBufferType.DashLeft;
            }
        }
    }

    protected float ScreenMove()
    {
        float deltaPos = 0;
        float currPos = player.GetDistanceFromCenter();

		if (move)
		{
			if (Manager<OptionManager>.Instance.swipe)
			{
				// Scales the drag from pixels to the whole road width: width 1000, roads 3.5 +
				// 3.5, a 100 px drag gives 0.7, clamped to 0.2 at fixedDeltaTime 0.02 and
				// strafeSpeed 10.
				float swipeDelta = currentPosition.x - movePosition.x;
				swipeDelta /= Screen.width;
				swipeDelta *= (player.currentRoadWidthLeft + player.currentRoadWidthRight);

				if (swipeDelta > 0)
					deltaPos = swipeDelta;
				else if (swipeDelta < 0)
					deltaPos = swipeDelta;

				deltaPos = Mathf.Clamp(deltaPos, -(Time.fixedDeltaTime * player.Stat.strafeSpeed), (Time.fixedDeltaTime * player.Stat.strafeSpeed));

				movePosition = currentPosition;

				// A step that would cross the edge on the player's current side is dropped whole
				// rather than shortened.
				if (currPos > 0)
				{
					if (currPos + deltaPos > player.currentRoadWidthRight)
						return 0;
				}
				else if (currPos < 0)
				{
					if (currPos + deltaPos < -player.currentRoadWidthLeft)
						return 0;
				}

				return deltaPos;
			}
			else
			{
				float halfWidth = Screen.width * 0.5f;
				// Maps the pointer to -1..1 across the middle controlSafeFrame share of the
				// screen: width 1000, controlSafeFrame 0.8, x 700 gives 200 / 400 = 0.5.
				float touchPos = (currentPosition.x - halfWidth) / (halfWidth * player.controlSafeFrame);
				touchPos = Mathf.Clamp(touchPos, -1f, 1f);
				if (currPos > 0)
					touchPos *= player.currentRoadWidthRight;
				else
					touchPos *= player.currentRoadWidthLeft;

				if (touchPos > currPos)
					deltaPos = (Time.fixedDeltaTime * player.Stat.strafeSpeed);
				else if (touchPos < currPos)
					deltaPos = -(Time.fixedDeltaTime * player.Stat.strafeSpeed);
				// Moves a full step toward the target, or only the remaining gap when closer: at
				// 1.0 aiming at 1.1 with step 0.2, it returns 0.1.
				if (Mathf.Abs(currPos - touchPos) > Mathf.Abs(deltaPos))
					return deltaPos;
				return -(currPos - touchPos);
			}
		}
		else
		{
			if (currPos < -player.currentRoadWidthLeft)
				return -player.currentRoadWidthLeft - currPos;
			if (currPos > player.currentRoadWidthRight)
				return player.currentRoadWidthRight - currPos;

			return 0;
		}
    }
}
