/*
 * Keeps one BACK button alive across scenes that returns to the dispatch scene; the static flag
 * destroys any later copies.
 */
using UnityEngine;

public class _BackToDispatch : MonoBehaviour
{
public string dispatchLevel = "_Dispatch";
static bool started = false;
void Awake()
{
if (started) { Destroy(gameObject); return; }
started = true;
DontDestroyOnLoad(this);
}
void OnGUI()
{
if (Application.loadedLevelName != dispatchLevel && GUI.Button(new Rect(Screen.width/2-100, Screen.height-150, 200, 150), "BACK"))
Application.LoadLevel(dispatchLevel);
}
}
