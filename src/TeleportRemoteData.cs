using System.Collections.Generic;
using UnityEngine;

public class TeleportRemoteData : MonoBehaviour {
	public delegate void TeleportableHandler(Teleportable teleportable);
	public event TeleportableHandler TeleportableCollected;
	public event TeleportableHandler TeleportableUsed;

	public GameObject debugMarker;
	public GameObject visuals;
	public GameObject hideEffectRef;
	public GameObject showEffectRef;
	public Transform remoteUsePoint;
	public float teleportDelay;

	public List<Teleportable> Teleportables { get { throw new System.NotImplementedException("pending"); } }
	public Teleportable CurrentTeleportable { get { throw new System.NotImplementedException("pending"); } set { throw new System.NotImplementedException("pending"); } }
	public Teleportable LastTeleportable { get { throw new System.NotImplementedException("pending"); } set { throw new System.NotImplementedException("pending"); } }
	public void ShowVisuals() { throw new System.NotImplementedException("pending"); }
	public void HideVisuals() { throw new System.NotImplementedException("pending"); }
	public void ItemCollected(Teleportable teleportable) { throw new System.NotImplementedException("pending"); }
	public void ItemUsed(Teleportable teleportable) { throw new System.NotImplementedException("pending"); }
	public bool WillCollideWithEnvironment(Vector3 position) { throw new System.NotImplementedException("pending"); }
}
