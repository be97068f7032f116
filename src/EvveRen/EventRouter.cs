/*
 * Turns Unity's animator, visibility, collision and trigger messages for its game object into C#
 * events, so other code can subscribe without writing its own MonoBehaviour. Each message handler
 * passes this router as the sender, and it fires only when there is at least one subscriber.
 */
using UnityEngine;

namespace EvveRen
{
	/// <summary>
	/// Relays the animator, visibility, collision and trigger messages of its game object as C# events.
	/// </summary>
	public sealed class EventRouter : MonoBehaviour
	{
		/// <summary>
		/// Unity finds these message methods by name, so they stay private and need no override.
		/// </summary>
		void OnAnimatorIK(int layerIndex)
		{
			if (AnimatorIKed != null)
				AnimatorIKed(this, layerIndex);
		}
		
		/// <summary>
		/// Having an OnAnimatorMove method makes Unity leave root motion to the script instead of
		/// applying it automatically.
		/// </summary>
		void OnAnimatorMove()
		{
			if (AnimatorMoved != null)
				AnimatorMoved(this);
		}
		
		/// <summary>
		/// The visibility messages arrive only when the object has a Renderer.
		/// </summary>
		void OnBecameInvisible()
		{
			if (BecameInvisible != null)
				BecameInvisible(this);
		}
		
		void OnBecameVisible()
		{
			if (BecameVisible != null)
				BecameVisible(this);
		}
		
		/// <summary>
		/// Collision messages carry the contact data, while the trigger messages below only pass
		/// the other Collider.
		/// </summary>
		void OnCollisionEnter(Collision collision)
		{
			if (CollisionEntered != null)
				CollisionEntered(this, collision);
		}
		
		void OnCollisionExit(Collision collision)
		{
			if (CollisionExited != null)
				CollisionExited(this, collision);
		}
		
		void OnCollisionStay(Collision collision)
		{
			if (CollisionStayed != null)
				CollisionStayed(this, collision);
		}

		void OnTriggerEnter (Collider collider) 
		{
			if (TriggerEntered != null)
				TriggerEntered(this, collider);
		}
		
		void OnTriggerStay (Collider collider) 
		{
			if (TriggerStayed != null)
				TriggerStayed(this, collider);
		}
		
		void OnTriggerExit (Collider collider) 
		{
			if (TriggerExited != null)
				TriggerExited(this, collider);
		}

		public event IntEventHandler AnimatorIKed;
		public event SenderEventHandler AnimatorMoved;
		public event SenderEventHandler BecameInvisible;
		public event SenderEventHandler BecameVisible;
		public event CollisionEventHandler CollisionEntered;
		public event CollisionEventHandler CollisionExited;
		public event CollisionEventHandler CollisionStayed;
		public event ColliderEventHandler TriggerEntered;
		public event ColliderEventHandler TriggerStayed;
		public event ColliderEventHandler TriggerExited;
	}
}
