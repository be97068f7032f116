// Stand-in for Unity's animation: Animator keeps its parameters and the state last played, Animation its states; clips take no time here.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state;

		public float speed { get; set; } = 1;
		public bool applyRootMotion { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void Play(string stateName) => state = stateName;
		public void CrossFade(string stateName, float transitionDuration, int layer = -1) => state = stateName;
		/// <summary>
		/// The layer index is ignored: every layer reports the state last passed to Play or
		/// CrossFade, where Unity keeps one per layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = true;
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) => state == name;
	}

	public class RuntimeAnimatorController : Object { }

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public void AddClip(AnimationClip clip, string newName) => _ = this[newName];
		public bool Play() => true;
		public bool Play(string animation) => this[animation].enabled = true;
		/// <summary>
		/// Always false, even right after Play; Unity reports true while a clip plays.
		/// </summary>
		public bool IsPlaying(string name) => false;
	}

	public class AnimationState
	{
		public AnimationBlendMode blendMode { get; set; }
		public bool enabled { get; set; }
		public float length => 0;
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationClip : Object { }
	public class AudioClip : Object
	{
		public float length => 0;
	}

	public enum AnimationBlendMode { Blend = 0 }
	public enum WrapMode { Once = 1 }
}
