/*
 * Holds one camera setup: a field-of-view stage, two positioners and two orienters that are
 * blended by weights, position and orientation dampers, a collider, a banker and a shaker. Update,
 * AdditiveUpdate and JumpCut each pass a CameraTransform value through these stages in a fixed
 * order. Each stage's output feeds the next, and any stage left null is skipped. Update starts
 * from the given transform and damps toward the stage results. AdditiveUpdate starts from a zero
 * transform, and JumpCut starts from the given transform but skips both dampers and the shaker.
 * Copy replaces each assigned stage with the result of its Instantiate call, and Init calls Init
 * on every stage except the dampers.
 */
using UnityEngine;

[System.Serializable]
[Expandable]
[AdvancedInspector]
public sealed class CameraContext
{
	// Config.
	[SerializeField] private CameraFieldOfView fieldOfView;

	[SerializeField] private CameraDamper positionDamper;
	[SerializeField] private CameraDamper orientationDamper;
	[SerializeField] private CameraCollider collider;

	[SerializeField] private CameraBanker banker;
	[SerializeField] private CameraShaker shaker;
	
	/// <summary>
	/// Slots 0 and 1 back PositionnerA and PositionnerB, and the update methods index only these
	/// two slots.
	/// </summary>
	[SerializeField] private CameraPositionner[] positionners = new CameraPositionner[2];
	/// <summary>
	/// Blend factor between PositionnerA (0) and PositionnerB (1), used only when both are set; for
	/// example, 0.25 with A at (0,0,0) and B at (4,0,0) gives (1,0,0).
	/// </summary>
	[SerializeField] private float positionnersWeight = 0.5f;
	/// <summary>
	/// Blend factor between OrienterA (0) and OrienterB (1), used only when both orienters are set.
	/// </summary>
	[SerializeField] private float orientersWeight = 0.5f;
	[SerializeField] private CameraOrienter[] orienters = new CameraOrienter[2];

	[CreateDerived]
	[Inspect]
	public CameraFieldOfView FieldOfView
	{
		get { return fieldOfView; }
		set { fieldOfView = value; }
	}
	
	[Inspect]
	public float PositionnersWeight
	{
		get { return positionnersWeight; }
		// Clamped so that Merge always receives a weight between 0 and 1.
		set { positionnersWeight = Mathf.Clamp(value, 0.0f, 1.0f); }
	}
	
	[Inspect]
	[CreateDerived]
	public CameraPositionner PositionnerA
	{
		get { return positionners[0]; }
		set { positionners[0] = value; }
	}
	
	[CreateDerived]
	[Inspect]
	public CameraPositionner PositionnerB
	{
		get { return positionners[1]; }
		set { positionners[1] = value; }
	}
	
	[Inspect]
	[CreateDerived]
	public CameraDamper PositionDamper
	{
		get { return positionDamper; }
		set { positionDamper = value; }
	}
	
	[Inspect]
	public float OrientersWeight
	{
		get { return orientersWeight; }
		set { orientersWeight = Mathf.Clamp(value, 0.0f, 1.0f); }
	}

	[CreateDerived]
	[Inspect]
	public CameraOrienter OrienterA
	{
		get { return orienters[0]; }
		set { orienters[0] = value; }
	}
	
	[CreateDerived]
	[Inspect]
	public CameraOrienter OrienterB
	{
		get { return orienters[1]; }
		set { orienters[1] = value; }
	}
	
	[CreateDerived]
	[Inspect]
	public CameraDamper OrientationDamper
	{
		get { return orientationDamper; }
		set { orientationDamper = value; }
	}

	[CreateDerived]
	[Inspect]
	public CameraCollider Collider
	{
		get { return collider; }
		set { collider = value; }
	}
	
	[Inspect]
	[CreateDerived]
	public CameraBanker Banker
	{
		get { return banker; }
		set { banker = value; }
	}
	
	[Inspect]
	[CreateDerived]
	public CameraShaker Shaker
	{
		get { return shaker; }
		set { shaker = value; }
	}

	/// <summary>
	/// Only the two weights are copied as values. Each stage that exists is replaced by the result
	/// of its Instantiate call, cast back to its stage type. The implicit bool tests treat a
	/// missing or destroyed Unity object as absent, and the copy leaves those stages null.
	/// </summary>
	public CameraContext Copy()
	{
		CameraContext copy = new CameraContext();
		copy.positionnersWeight = positionnersWeight;
		copy.orientersWeight = orientersWeight;
		if(Banker)
		{
			copy.Banker = (CameraBanker) Banker.Instantiate();
		}

		if(Shaker)
		{
			copy.Shaker = (CameraShaker) Shaker.Instantiate();
		}

		if(Collider)
		{
			copy.Collider = (CameraCollider) Collider.Instantiate();
		}

		if(PositionnerA)
		{
			copy.PositionnerA = (CameraPositionner) PositionnerA.Instantiate();
		}
		
		if(PositionnerB)
		{
			copy.PositionnerB = (CameraPositionner) PositionnerB.Instantiate();
		}
		
		if(PositionDamper)
		{
			copy.PositionDamper = (CameraDamper) PositionDamper.Instantiate();
		}

		if(OrienterA)
		{
			copy.OrienterA = (CameraOrienter) OrienterA.Instantiate();
		}
		
		if(OrienterB)
		{
			copy.OrienterB = (CameraOrienter) OrienterB.Instantiate();
		}

		if(OrientationDamper)
		{
			copy.OrientationDamper = (CameraDamper) OrientationDamper.Instantiate();
		}

		if(FieldOfView)
		{
			copy.FieldOfView = (CameraFieldOfView) FieldOfView.Instantiate();
		}

		return copy;
	}

	/// <summary>
	/// The two dampers are left out because CameraDamper declares no Init.
	/// </summary>
	public void Init()
	{
		// Init positioners.
		if (PositionnerA != null)
		{
			PositionnerA.Init();
		}

		if (PositionnerB != null)
		{
			PositionnerB.Init();
		}

		// Init orienters.
		if (OrienterA != null)
		{
			OrienterA.Init();
		}

		if (OrienterB != null)
		{
			OrienterB.Init();
		}

		if (Collider != null)
		{
			Collider.Init();
		}

		if (Banker != null)
		{
			Banker.Init();
		}

		if (Shaker != null)
		{
			Shaker.Init();
		}

		if (FieldOfView != null)
		{
			FieldOfView.Init();
		}
	}

	public CameraTransform Update(CameraTransform transform)
	{
		// The input transform stays unchanged so the dampers can ease from it, the incoming
		// values, toward what the stages produce.
		CameraTransform resultTransform = new CameraTransform(transform.FieldOfView, transform.Position, transform.Orientation);

		// Position.
		if(positionners[0] != null && positionners[1] == null)
		{
			// With a single positioner its result is used as is; with both, each one processes the
			// same input and Merge blends all three fields; with neither, the position passes
			// through.
			resultTransform = positionners[0].Process(resultTransform);
		}
		else if(positionners[0] == null && positionners[1] != null)
		{
			resultTransform = positionners[1].Process(resultTransform);
		}
		else if(positionners[0] != null && positionners[1] != null)
		{
			// Because CameraTransform is a struct, both positioners get separate copies of the
			// same input, and A's output never feeds B.
			resultTransform = CameraTransform.Merge(positionners[0].Process(resultTransform), 
			                                  	positionners[1].Process(resultTransform), 
			                                  	positionnersWeight);
		}

		// Collision.
		if(collider != null)
		{
			// The collider runs before the position damper, so the damper eases toward the
			// corrected position.
			resultTransform = collider.Process(resultTransform);
		}

		// Position damper.
		if(positionDamper != null)
		{
			// Only the position is replaced, eased from the incoming position; field of view and
			// orientation keep the stage results.
			resultTransform.Position = positionDamper.Process(
				        transform.Position,
				        resultTransform.Position
				        ); 
		}

		// Orientation.
		if(orienters[0] != null && orienters[1] == null)
		{
			// Orienters run after the position damper, so a look-at orienter aims from the damped
			// position.
			resultTransform = orienters[0].Process(resultTransform);
		}
		else if(orienters[0] == null && orienters[1] != null)
		{
			resultTransform = orienters[1].Process(resultTransform);
		}
		else if(orienters[0] != null && orienters[1] != null)
		{			
			resultTransform = CameraTransform.Merge(orienters[0].Process(resultTransform), 
			                                  	orienters[1].Process(resultTransform),
			                                   orientersWeight);
		}

		// Orientation damper.
		if(orientationDamper != null)
		{
			// The orientation is eased from the incoming orientation, using the same scheme as the
			// position damper.
			resultTransform.Orientation = orientationDamper.Process(
				        transform.Orientation,
				        resultTransform.Orientation
				        );
		}

		// Banker.
		if(banker != null)
		{
			// The banker and the shaker run after both dampers, so their changes reach the result
			// without being smoothed.
			resultTransform = banker.Process(resultTransform);
		}

		// Shaker.
		if(shaker != null)
		{
			resultTransform = shaker.Process(resultTransform);
		}

		if(fieldOfView != null)
		{
			// Field of view runs last, so it sees the final position; the velocity-based variant
			// relies on this to measure movement.
			resultTransform = fieldOfView.Process(resultTransform);
		}

		return resultTransform;
	}

	public CameraTransform AdditiveUpdate()
	{
		// Starts from FOV 0, the origin and identity, so the stages build their values from a
		// neutral base. No dampers run here.
		CameraTransform resultTransform = new CameraTransform(0.0f, Vector3.zero, Quaternion.identity);
		
		// Position.
		if(positionners[0] != null && positionners[1] == null)
		{
			resultTransform = positionners[0].Process(resultTransform);
		}
		else if(positionners[0] == null && positionners[1] != null)
		{
			resultTransform = positionners[1].Process(resultTransform);
		}
		else if(positionners[0] != null && positionners[1] != null)
		{
			resultTransform = CameraTransform.Merge(positionners[0].Process(resultTransform), 
			                                  	positionners[1].Process(resultTransform), 
			                                   	positionnersWeight);
		}

		// Collision.
		if(collider != null)
		{
			resultTransform = collider.Process(resultTransform);
		}

		// Orientation.
		if(orienters[0] != null && orienters[1] == null)
		{
			resultTransform = orienters[0].Process(resultTransform);
		}
		else if(orienters[0] == null && orienters[1] != null)
		{
			resultTransform = orienters[1].Process(resultTransform);
		}
		else if(orienters[0] != null && orienters[1] != null)
		{			
			resultTransform = CameraTransform.Merge(orienters[0].Process(resultTransform), 
			                                  	orienters[1].Process(resultTransform),
			                                   orientersWeight);
		}

		// Banker.
		if(banker != null)
		{
			resultTransform = banker.Process(resultTransform);
		}

		// Shaker.
		if(shaker != null)
		{
			resultTransform = shaker.Process(resultTransform);
		}

		if(fieldOfView != null)
		{
			resultTransform = fieldOfView.Process(resultTransform);
		}

		return resultTransform;
	}
	
	public CameraTransform JumpCut(CameraTransform transform)
	{
		// Runs the same chain as Update but without either damper or the shaker, so the result is
		// the stage target with no easing.
		CameraTransform resultTransform = new CameraTransform(transform.FieldOfView, transform.Position, transform.Orientation);
		
		// Position.
		if(positionners[0] != null && positionners[1] == null)
		{
			resultTransform = positionners[0].Process(resultTransform);
		}
		else if(positionners[0] == null && positionners[1] != null)
		{
			resultTransform = positionners[1].Process(resultTransform);
		}
		else if(positionners[0] != null && positionners[1] != null)
		{
			resultTransform = CameraTransform.Merge(positionners[0].Process(resultTransform), 
			                                  	positionners[1].Process(resultTransform), 
			                                  	positionnersWeight);
		}
		
		// Collision.

		if(collider != null)
		{
			resultTransform = collider.Process(resultTransform);
		}
		
		// Orientation.
		if(orienters[0] != null && orienters[1] == null)
		{
			resultTransform = orienters[0].Process(resultTransform);
		}
		else if(orienters[0] == null && orienters[1] != null)
		{
			resultTransform = orienters[1].Process(resultTransform);
		}
		else if(orienters[0] != null && orienters[1] != null)
		{			
			resultTransform = CameraTransform.Merge(orienters[0].Process(resultTransform), 
			                                  	orienters[1].Process(resultTransform),
			                                   orientersWeight);
		}

		// Banker.
		if(banker != null)
		{
			resultTransform = banker.Process(resultTransform);
		}
		
		if(fieldOfView != null)
		{
			resultTransform = fieldOfView.Process(resultTransform);
		}
		
		return resultTransform;
	}
}
