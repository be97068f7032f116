/*
 * Which of Unity's update loops a behaviour does its work in.
 */
public enum UpdateType
{
	Update,
	FixedUpdate,
	LateUpdate
}
