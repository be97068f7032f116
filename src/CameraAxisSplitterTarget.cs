/*
 * Camera target that builds one position or orientation from up to three other targets, each
 * adding only the axes chosen in its bit mask. Non-null targets are applied in A, B, C order onto
 * a zero vector. A later target overwrites any axis an earlier one also set, and axes no target
 * claims stay zero. Orientations are mixed the same way on Euler angles and turned back into a
 * quaternion.
 */
using UnityEngine;

[Descriptor(Name="Axis Splitter Target")]
[AddComponentMenu("")]
public class CameraAxisSplitterTarget : CameraTarget
{
	#region NESTED
	
	/// <summary>
	/// Values are powers of two so they combine as flags; X and Z together give 5.
	/// </summary>
	public enum Axis
	{
		X = 1,
		Y = 2,
		Z = 4
	}
	
	#endregion
	
	#region FIELDS
	
	[SerializeField]
	private CameraTarget targetA;
	
	[SerializeField]
	private CameraAxisSplitterTarget.Axis targetAAxis;
	
	[SerializeField]
	private CameraTarget targetB;
	
	[SerializeField]
	private CameraAxisSplitterTarget.Axis targetBAxis;
	
	[SerializeField]
	private CameraTarget targetC;
	
	[SerializeField]
	private CameraAxisSplitterTarget.Axis targetCAxis;
	
	#endregion
	
	#region PROPERTIES
	
	[CreateDerived]
	[Inspect]
	public CameraTarget TargetA
	{
		get { return this.targetA; }
		set { this.targetA = value; }
	}
	
	[Descriptor(Name="Target A Axis")]
	[Inspect]
	[MaskedEnum]
	public CameraAxisSplitterTarget.Axis TargetAAxis
	{
		get { return this.targetAAxis; }
		set { this.targetAAxis = value; }
	}
	
	[CreateDerived]
	[Inspect]
	public CameraTarget TargetB
	{
		get { return this.targetB; }
		set { this.targetB = value; }
	}
	
	[Descriptor(Name="Target B Axis")]
	[Inspect]
	[MaskedEnum]
	public CameraAxisSplitterTarget.Axis TargetBAxis
	{
		get { return this.targetBAxis; }
		set { this.targetBAxis = value; }
	}
	
	[CreateDerived]
	[Inspect]
	public CameraTarget TargetC
	{
		get { return this.targetC; }
		set { this.targetC = value; }
	}
	
	[Descriptor(Name="Target C Axis")]
	[Inspect]
	[MaskedEnum]
	public CameraAxisSplitterTarget.Axis TargetCAxis
	{
		get { return this.targetCAxis; }
		set { this.targetCAxis = value; }
	}
	
	#endregion

	#region METHODS

	public override Vector3 GetPosition()
	{
		var output = Vector3.zero;

		if(targetA != null)
			Assign(targetAAxis, ref output, targetA.GetPosition());

		if(targetB != null)
			Assign(targetBAxis, ref output, targetB.GetPosition());

		if(targetC != null)
			Assign(targetCAxis, ref output, targetC.GetPosition());

		return output;
	}
	
	/// <summary>
	/// Copies every axis whose bit is set and leaves the others as they were; a mask of 3 copies x
	/// and y only.
	/// </summary>
	void Assign(Axis axis, ref Vector3 output, Vector3 input)
	{
		if((axis & Axis.X) == Axis.X)
			output.x = input.x;
		
		if((axis & Axis.Y) == Axis.Y)
			output.y = input.y;

		if((axis & Axis.Z) == Axis.Z)
			output.z = input.z;
	}
	
	public override Quaternion GetOrientation()
	{
		var output = Vector3.zero;
		
		if(targetA != null)
			Assign(targetAAxis, ref output, targetA.GetOrientation().eulerAngles);
		
		if(targetB != null)
			Assign(targetBAxis, ref output, targetB.GetOrientation().eulerAngles);
		
		if(targetC != null)
			Assign(targetCAxis, ref output, targetC.GetOrientation().eulerAngles);
		
		return Quaternion.Euler(output);
	}
	
	#endregion
}
