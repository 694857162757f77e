using System;
using UnityEngine;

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
