/*
 * The event delegates of the game's managers and routers: a sender and, for most, the changed value.
 */
using UnityEngine;

public delegate void BoolEventHandler(object sender, bool value);

public delegate void FloatEventHandler(object sender, float value);

public delegate void IntEventHandler(object sender, int value);

public delegate void StringEventHandler(object sender, string value);

public delegate void SenderEventHandler(object sender);

public delegate void ColliderEventHandler(object sender, Collider collider);

public delegate void CollisionEventHandler(object sender, Collision collision);

public delegate void WebServiceCallback(WebCall call);
