/*
 * Play pulls this object toward the "VoidStart" object, which is found by name in Start. It moves
 * there, turns to a random orientation and shrinks to zero, with randomized damping. VoidStart
 * itself grows tenfold.
 */
using UnityEngine;

public class VoidSuckObject : MonoBehaviour
{

    private Transform VoidStart;

    // Use this for initialization
    void Start()
    {
        VoidStart = GameObject.Find("VoidStart").transform;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play()
    {
        if (VoidStart && VoidStart.transform)
        {
            // Each call adds new ProgAnimation components instead of reusing existing ones.
            ProgAnimation Anim = gameObject.AddComponent<ProgAnimation>();
            Anim.usePosition = true;
            Anim.DampingPosition = Random.Range(0.6f, 0.7f);
            Anim.TargetPosition = VoidStart.transform.position;

            Anim.useQuat = true;
            Anim.DampingSlerpQuat = Random.Range(0.3f, 0.8f);

            // Picks random Euler angles of up to 180 degrees either way on each axis.
            Quaternion q = Quaternion.Euler(Random.Range(180f, -180f), Random.Range(180f, -180f), Random.Range(180f, -180f));
            Anim.Quat = q;

            Anim.useScale = true;
            Anim.DampingScale = Random.Range(0.4f, 0.5f);
            Anim.TargetScale = Vector3.zero;

            ProgAnimation Anim2 = VoidStart.gameObject.AddComponent<ProgAnimation>();

            Anim2.useScale = true;
            // The target is ten times the current world scale, so a scale of 1 becomes 10.
            Anim2.TargetScale = Anim2.transform.lossyScale * 10;
            Anim2.DampingScale = 7.8f;
        }
    }


}
