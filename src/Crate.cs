/*
 * Marks a crate among the track's items, the kind a laser destroys.
 */
using UnityEngine;

public class Crate : MonoBehaviour
{
}
