/*
 * Delegate type for handlers that receive a sender and an EventData value.
 */
using UnityEngine;

public delegate void EventDataHandler(object sender, EventData value);
