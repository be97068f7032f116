/*
 * Delegate type for handlers that receive the DeathType of a death.
 */
using UnityEngine;

public delegate void OnDeathHandler(DeathType deathType);
