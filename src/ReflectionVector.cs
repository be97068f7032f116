using UnityEngine;

[ExecuteInEditMode]
public class ReflectionVector : MonoBehaviour {

    public Transform Target;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Target)
        {
            transform.forward = new Vector3(Target.forward.x, -Target.forward.y, Target.forward.z);
        }
	}
}
