/*
 * Each frame, sets the object's local position on a circle in x and y whose radius pulses with a
 * sine wave, at a fixed local z.
 */
using UnityEngine;

public class SpiralPosition : MonoBehaviour
{

    public float Phase;
    public float PhaseSpiral;
    public float TotalScale;
    public float RotationSpeed;
    public float SpiralTime;

    public float RadiusOffset;
    public float PositionOffset;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // The angle is (time + Phase) * RotationSpeed. The radius is TotalScale * (sin((time +
        // PhaseSpiral) * SpiralTime) + RadiusOffset), so with RadiusOffset 1 it swings between 0
        // and 2 * TotalScale.
        Vector3 dummyPos = new Vector3(Mathf.Sin((Time.time + Phase) * RotationSpeed) * TotalScale * (Mathf.Sin((Time.time + PhaseSpiral) * SpiralTime) + RadiusOffset), Mathf.Cos((Time.time + Phase) * RotationSpeed) * TotalScale * (Mathf.Sin((Time.time + PhaseSpiral) * SpiralTime) + RadiusOffset), PositionOffset);

        transform.localPosition = dummyPos;


    }
}
