/*
 * Plays an animation clip by stepping it by hand with real time from Time.realtimeSinceStartup
 * instead of scaled frame time, then loops back to "idle" when the clip ends. Update measures the
 * frame gap, and AnimationUpdate adds it to the shared _accumTime and moves _currState along.
 * PlayAnimation resets both, and Start opens with "idle".
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimatorIdleInGame : MonoBehaviour
{
		private float _timeAtLastFrame = 0f;
		private float _timeAtCurrentFrame = 0f;
		private float deltaTime = 0f;
		
		private AnimationState _currState;
		private bool isPlaying = false;
		
		private float _accumTime = 0f;
		
		void Start()
		{
			PlayAnimation("idle");
		}
		
		private void Update ()
		{
			_timeAtCurrentFrame = Time.realtimeSinceStartup;
			deltaTime = (_timeAtCurrentFrame - _timeAtLastFrame);
			_timeAtLastFrame = _timeAtCurrentFrame;
			
			if(isPlaying)
			{
				AnimationUpdate();
			}
		}
			
		private void AnimationUpdate()
		{
			_accumTime += (deltaTime);
			// normalizedTime is elapsed seconds over clip length; e.g. 0.5 s into a 2 s clip gives
			// 0.25.
			_currState.normalizedTime = _accumTime/_currState.length;
	
			// isPlaying is cleared before the callback, so the callback's PlayAnimation can set it
			// again and start the next clip.
			if(_accumTime >= _currState.length)
			{
				_accumTime = 0;
				_currState.enabled = false;
				isPlaying = false;
				OnAnimationCompleted();
			}
		}
	
		public void PlayAnimation(string suffix)
		{
			_accumTime = 0;
			
			_currState = animation[suffix];
			_currState.weight = 1;
			_currState.blendMode = AnimationBlendMode.Blend;
			_currState.wrapMode = WrapMode.Once;
			_currState.normalizedTime = 0.0f;
			_currState.enabled = true;
			isPlaying = true;
		}
	
		internal void OnAnimationCompleted()
		{
			PlayAnimation("idle");
		}
	
}
