/*
 * Moves a target along a path over time and faces along the path. A stored travel parameter
 * advances by deltaTime times speed at most once per frame (or fixed step), on the first GetPosition or
 * GetOrientation call of that frame. The path is always sampled at that parameter plus
 * pathOffset.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Path Mover Target")]
public class CameraPathMoverTarget : CameraTarget
{
	/// <summary>
	/// How far ahead along the path the second point for the heading is sampled.
	/// </summary>
	private const float LOOKAT_OFFSET = 0.25f;

	[SerializeField]
	private Path path;
	[SerializeField]
	private float pathOffset;
	[SerializeField]
	private float speed = 1.0f;
	[SerializeField]
	private Vector3 offset = Vector3.zero;

	/// <summary>
	/// The accumulated travel parameter, starting at zero.
	/// </summary>
	private float position;

	/// <summary>
	/// The game time at which the travel parameter last advanced.
	/// </summary>
	private float lastAdvanceTime = -1.0f;

	private void Advance()
	{
		if (lastAdvanceTime == Time.time)
			return;
		lastAdvanceTime = Time.time;
		position += Time.deltaTime * speed;
	}

	[Inspect, AllowSceneObject]
	public Path Path
	{
		get { return path; }
		set { this.path = value; }
	}

	[Inspect]
	public float Speed
	{
		get { return speed; }
		set { this.speed = value; }
	}

	[Inspect]
	public float PathOffset
	{
		get { return pathOffset; }
		set { this.pathOffset = value; }
	}

	[Inspect]
	public Vector3 Offset
	{
		get { return offset; }
		set { this.offset = value; }
	}

	public override Vector3 GetPosition()
	{
		if (path == null)
			return Vector3.zero;
		Advance();
		return path.GetPosition(position + this.pathOffset) + this.offset;
	}

	public override Quaternion GetOrientation()
	{
		if (path == null)
			return Quaternion.identity;
		Advance();
		// Faces from the current point toward the point LOOKAT_OFFSET further on; for example,
		// points (0,0,0) and (0,0,1) give the identity rotation.
		return Quaternion.LookRotation(Vector3.Normalize(path.GetPosition(position + LOOKAT_OFFSET + this.pathOffset) - path.GetPosition(position + this.pathOffset)));
	}
}
