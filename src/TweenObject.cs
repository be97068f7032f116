/*
 * Runs iTween move and rotate tweens set in the inspector and relays their start, update and
 * completion to other GameObjects by SendMessage. Start resolves named objects and a TweenSequence
 * on the parent, and may launch the tweens itself. iTween then calls the private handlers here,
 * which merge the paired callbacks when both tweens run. Completion also advances the sequence, if
 * there is one.
 */
using UnityEngine;

public class TweenObject : MonoBehaviour {
	
	public bool enableAtStartUp;
	
	public bool doMoveTo = true;
	public bool doRotateTo;
	
	public bool stayAtPosition = true;
	
	public TweenMoveTo moveTo;
	public TweenRotateTo rotateTo;
	
	public string onCompleteTarget;
	public string onCompleteFunction;
	public string onCompleteArg;
	
	public string onUpdateTarget;
	public string onUpdateFunction;
	public string onUpdateArg;
	
	public string onStartTarget;
	public string onStartFunction;
	public string onStartArg;
	
	private int startCount;
	private int updateCount;
	private int completeCount;
	
	private GameObject startTarget;
	private GameObject updateTarget;
	private GameObject completeTarget;
	
	private TweenSequence tweenSequence;
	
	void Start () {
		
		// Targets are looked up by name only once, here. A name that finds no object leaves its
		// target null, and that callback is then never registered.
		if( onStartTarget.Trim() != string.Empty ) startTarget = GameObject.Find(onStartTarget);
		if( onUpdateTarget.Trim() != string.Empty ) updateTarget = GameObject.Find(onUpdateTarget);
		if( onCompleteTarget.Trim() != string.Empty ) completeTarget = GameObject.Find(onCompleteTarget);
		
		// An objectToTween assigned directly takes precedence over its name.
		if( !moveTo.objectToTween && moveTo.objectToTweenName.Trim() != string.Empty )
			moveTo.objectToTween = GameObject.Find(moveTo.objectToTweenName);
		
		if( !rotateTo.objectToTween && rotateTo.objectToTweenName.Trim() != string.Empty )
			rotateTo.objectToTween = GameObject.Find(rotateTo.objectToTweenName);
		
		tweenSequence = transform.parent == null ? null : transform.parent.GetComponent<TweenSequence>();
		
		if( enableAtStartUp ) StartTweens();
		
	}
	
	public void StartTweens () {
		
		if( doMoveTo ) {
		
			// Completion is always routed to this object, even without a completeTarget, so the
			// sequence still advances. Start and update are hooked only when their target exists.
			iTween.MoveTo( moveTo.objectToTween, iTween.Hash(
				"position", moveTo.position,
				"time", moveTo.time,
				"delay", moveTo.delay,
				"looktarget", moveTo.lookTarget,
				"looktime", moveTo.lookTime,
				"oncomplete", "OnCompleteAction",
				"oncompletetarget", gameObject,
				"onstart", startTarget ? "OnStartAction" : string.Empty,
				"onstarttarget", startTarget ? gameObject : null,
				"onupdate", updateTarget ? "OnUpdateAction" : string.Empty,
				"onupdatetarget", updateTarget ? gameObject : null,
				"islocal", moveTo.islocal,
				"ignoretimescale", moveTo.ignoreTimeScale,
				"looptype", moveTo.loopType,
				"easetype", moveTo.easeType
			));
		
		}
			
		if( doRotateTo ) {
			
			// Runs a MoveTo to the object's current position over the same time as the rotation,
			// without callbacks.
			if( stayAtPosition )
				iTween.MoveTo( rotateTo.objectToTween, iTween.Hash(
					"position", rotateTo.objectToTween.transform.position,
						"time", rotateTo.time
				));
		
			iTween.RotateTo( rotateTo.objectToTween, iTween.Hash(
				"rotation", rotateTo.rotation,
				"time", rotateTo.time,
				"delay", rotateTo.delay,
				"oncomplete", "OnCompleteAction",
				"oncompletetarget", gameObject,
				"onstart", startTarget ? "OnStartAction" : string.Empty,
				"onstarttarget", startTarget ? gameObject : null,
				"onupdate", updateTarget ? "OnUpdateAction" : string.Empty,
				"onupdatetarget", updateTarget ? gameObject : null,
				"islocal", rotateTo.islocal,
				"ignoretimescale", rotateTo.ignoreTimeScale,
				"looptype", rotateTo.loopType,
				"easetype", rotateTo.easeType
			));
			
		}
		
	}
	
	private void OnStartAction() {
		
		// With both tweens, each reports a start, so only the first call of each pair is forwarded
		// and the counter resets on the second. The update handler below follows the same pattern.
		if( doMoveTo && doRotateTo ) {
			startCount++;
			if( startCount == 2 ) {
				startCount = 0;
				return;
			}
		}
		
		startTarget.SendMessage( onStartFunction, onStartArg, SendMessageOptions.DontRequireReceiver );
		
	}
	
	private void OnUpdateAction() {
		
		if( doMoveTo && doRotateTo ) {
			updateCount++;
			if( updateCount == 2 ) {
				updateCount = 0;
				return;
			}
		}
		
		updateTarget.SendMessage( onUpdateFunction, onUpdateArg, SendMessageOptions.DontRequireReceiver );
		
	}
	
	private void OnCompleteAction() {
		
		// With both tweens, the first completion returns silently and the second forwards,
		// advances the sequence and resets the count for the next run. With one tween the count
		// stays 0, so every completion forwards.
		if( doMoveTo && doRotateTo ) {
			completeCount++;
			if( completeCount == 1 ) return;
			completeCount = 0;
		}
		
		if( completeTarget ) {
			completeTarget.SendMessage( onCompleteFunction, onCompleteArg, SendMessageOptions.DontRequireReceiver );
		}
		
		if( tweenSequence ) {
			if( completeCount == 0 || completeCount == 2 ) tweenSequence.NextTween();
		}
		
	}
	
	#region Helpers
	
	/// <summary>
	/// Settings passed to iTween.MoveTo; objectToTweenName is used only when objectToTween is
	/// unset.
	/// </summary>
	[System.Serializable]
	public class TweenMoveTo {
		
		public string objectToTweenName;
		public GameObject objectToTween;
		public Vector3 position;
		public float time;
		public float delay;
		public GameObject lookTarget;
		public float lookTime;
		
		public bool islocal;
		public bool ignoreTimeScale;
		
		public iTween.LoopType loopType;
		public iTween.EaseType easeType;
		
	}
	
	/// <summary>
	/// Settings passed to iTween.RotateTo, resolved the same way as the move settings.
	/// </summary>
	[System.Serializable]
	public class TweenRotateTo {
		
		public string objectToTweenName;
		public GameObject objectToTween;
		public Vector3 rotation;
		public float time;
		public float delay;
		
		public bool islocal;
		public bool ignoreTimeScale;
		
		public iTween.LoopType loopType;
		public iTween.EaseType easeType;
		
	}
	
	#endregion
	
}
