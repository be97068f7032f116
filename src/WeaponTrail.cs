/*
 * The trail behind the dash effect. The game only calls ClearTrail, when the effect comes back to the
 * player; drawing is record-only here, so there is no trail to clear.
 */
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
    public void ClearTrail()
    {
    }
}
