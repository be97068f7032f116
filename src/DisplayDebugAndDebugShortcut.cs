/*
 * Eases a per-frame time average each frame, mirrors DisplayDebug onto the Debugger object's
 * active state, and maps arrow keys and Page Up to time scales through TimeManager.Set.
 */
using UnityEngine;

public class DisplayDebugAndDebugShortcut : MonoBehaviour {

    public bool DisplayDebug = false;
	public bool displayFPS = false;
	float deltaTime;
	public GameObject Debugger;
	// Use this for initialization
	void Start () {
		useGUILayout = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Exponential moving average that moves 10% toward the latest frame time each frame, so
		// 0.02 followed by a 0.03 frame becomes 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		
		TimeControl();


        if (this.Debugger != null)
        {
            this.Debugger.SetActive(DisplayDebug);
        }
    }

    void TimeControl()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            TimeManager.Set(1f);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            TimeManager.Set(0.5f);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            TimeManager.Set(0f);
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            TimeManager.Set(5f);
        }
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            TimeManager.Set(100f);
        }
    }


}
