/*
 * Calls Trigger on a CustomEmitter whose collider, tagged as below, enters this trigger.
 */
using UnityEngine;

public class FxTrigger : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "CutomEmiter")
        {
            other.GetComponent<CustomEmitter>().Trigger();
        }
    }
}
