using System;
using UnityEngine;

/// <summary>
/// A level object that the teleport remote can collect and put back out (a crate, or a holder that
/// carries an enemy as its child). Its alert shows while the remote is out; once put back out, the
/// enemies it carries are told to start again.
/// </summary>
public class TeleportableObject : MonoBehaviour, Teleportable {
	public GameObject alert;

	private Vector3 cachedScale;
	private Bounds cachedBounds;

	/// <summary>
	/// EnemyController for a holder of an enemy, so a tap on the enemy does not pick its holder.
	/// </summary>
	public Type ObjectType {
		get { return GetComponentInChildren<EnemyController>() != null ? typeof(EnemyController) : GetType(); }
	}
	public Vector3 CachedScale { get { return cachedScale; } }
	public Bounds CachedBounds { get { return cachedBounds; } }

	void Start() {
		cachedScale = transform.localScale;
		cachedBounds = collider.bounds;
		AlertOff();
	}

	public void AlertOn() {
		if (alert != null) alert.SetActive(true);
	}

	public void AlertOff() {
		if (alert != null) alert.SetActive(false);
	}

	public void CollectItem() {
		AlertOff();
	}

	public void UseItem() {
		AlertOn();
		BroadcastMessage("RespawnAfterTeleport", SendMessageOptions.DontRequireReceiver);
	}
}
