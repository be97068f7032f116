/*
 * Passes mouse press and release on this object's collider to the SpinningBall on the assigned
 * core: the press starts a spin and the release launches it.
 */
using UnityEngine;

public class InputSurface : MonoBehaviour
{
    private GameObject core;

    public GameObject Core
    {
        get
        {
            return core;
        }
        set
        {
            core = value;
        }
    }

    void OnMouseDown()
    {
        core.GetComponent<SpinningBall>().BeginSpinProcess();
    }

    void OnMouseUp()
    {
        core.GetComponent<SpinningBall>().StartSpin();
        // OnMouse events need an enabled collider, so turning it off stops any further clicks on
        // this surface.
        GetComponent<MeshCollider>().enabled = false;
    }
}
