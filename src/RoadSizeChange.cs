/*
 * A logic action that sets the player's current left and right road widths, either to the values
 * here or, with resetToDefault, to the player's defaults; the screen input uses these widths to
 * scale and bound strafing.
 */
using UnityEngine;

using EvveRen.Logic;

[Descriptor(Name = "Road Size Change")]
[AddComponentMenu("")]
[AdvancedInspector]
public class RoadSizeChange : LogicAction
{
	/// <summary>
	/// Switch to true to return back to default values
	/// </summary>
	[Inspect]
	public bool resetToDefault = false;

	[Inspect("IsNotReset")]
	public float roadLeftWidth = 3.5f;

	[Inspect("IsNotReset")]
	public float roadRightWidth = 3.5f;

	public bool IsNotReset()
	{
		return resetToDefault == false;
	}

	public override bool Play ()
	{
		if(resetToDefault)
		{
			Player.Instance.currentRoadWidthLeft = Player.Instance.DefaultRoadWidthLeft;
			Player.Instance.currentRoadWidthRight = Player.Instance.DefaultRoadWidthRight;
		}
		else
		{
			Player.Instance.currentRoadWidthLeft = roadLeftWidth;
			Player.Instance.currentRoadWidthRight = roadRightWidth;
		}
		return true;
	}
}
