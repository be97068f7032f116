/*
 * Value type carrying a camera's field of view, position and orientation through the stages. Being
 * a struct, each stage gets its own copy, and changes take effect only through the returned value.
 * Merge blends two transforms, while Add and Remove apply or undo a weighted offset.
 */
using UnityEngine;

public struct CameraTransform
{
	private float fieldOfView;
	private Vector3 position;
	private Quaternion orientation;
	
	public CameraTransform(float fieldOfView, Vector3 position, Quaternion orientation)
	{
		this.fieldOfView = fieldOfView;
		this.position = position;
		this.orientation = orientation;
	}
	
	public float FieldOfView
	{
	    get { return fieldOfView; }
	    set { fieldOfView = value; }
	}
	
	public Vector3 Position
	{
	    get { return position; }
	    set { position = value; }
	}
	
	public Quaternion Orientation
	{
	    get { return orientation; }
	    set { orientation = value; }
	}

	/// <summary>
	/// Weight 0 gives A and 1 gives B. Lerp and Slerp clamp the weight to that range, and the
	/// initializer overwrites every constructor argument.
	/// </summary>
	public static CameraTransform Merge(CameraTransform transformA, CameraTransform transformB, float weight)
	{
		return new CameraTransform(0.0f, Vector3.zero, Quaternion.identity)
		{
			fieldOfView = Mathf.Lerp(   transformA.FieldOfView, 
		                       		    transformB.FieldOfView, 
			                            weight),

			position = Vector3.Lerp(   	transformA.Position, 
		                           		transformB.Position, 
		                           		weight),

			orientation = Quaternion.Slerp(   	transformA.orientation, 
		          	                           	transformB.orientation,
		              	                      	weight)
		};
	}

	/// <summary>
	/// Field of view and position are added scaled by weight; for example, FOV 60 plus 10 at weight
	/// 0.5 gives 65. Orientation is multiplied by the part of the offset rotation given by weight.
	/// </summary>
	public static CameraTransform Add(CameraTransform target, CameraTransform add, float weight)
	{
		return new CameraTransform(0.0f, Vector3.zero, Quaternion.identity)
		{
			fieldOfView = target.fieldOfView + (add.fieldOfView * weight),
			position = target.position + (add.position * weight),
			orientation = target.orientation * Quaternion.Slerp(Quaternion.identity, add.orientation, weight)
		};
	}

	/// <summary>
	/// Mirrors Add; with the same weight, field of view and position subtract what Add added (65 −
	/// 10 × 0.5 = 60), and orientation uses the inverse rotation.
	/// </summary>
	public static CameraTransform Remove(CameraTransform target, CameraTransform remove, float weight)
	{
		return new CameraTransform(0.0f, Vector3.zero, Quaternion.identity)
		{
			fieldOfView = target.fieldOfView - (remove.fieldOfView * weight),
			position = target.position - (remove.position * weight),
			orientation = target.orientation * Quaternion.Slerp(   	Quaternion.identity, 
		                                         				    Quaternion.Inverse(remove.orientation), 
		                                         					weight)
		};
	}
}
