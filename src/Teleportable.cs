using System;
using UnityEngine;

/// <summary>
/// An object the teleport remote can collect and put back out (see TeleportableObject).
/// </summary>
public interface Teleportable {
	GameObject gameObject { get; }
	Transform transform { get; }
	Type ObjectType { get; }
	Vector3 CachedScale { get; }
	Bounds CachedBounds { get; }
	void AlertOn();
	void AlertOff();
	void CollectItem();
	void UseItem();
}
