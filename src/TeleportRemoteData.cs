using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The teleport remote the player carries: the level's teleportables, the one held (at most one)
/// and the last one put back out, the remote's visuals, and the events for a collect and a use.
/// </summary>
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

	private List<Teleportable> teleportables = new List<Teleportable>();
	private NodeGraphData nodeGraphData;

	public List<Teleportable> Teleportables { get { return teleportables; } }
	public Teleportable CurrentTeleportable { get; set; }
	public Teleportable LastTeleportable { get; set; }

	void Start() {
		// Only the teleportables in the scene at start-up are known to the remote.
		foreach (Object teleportable in FindObjectsOfType(typeof(TeleportableObject))) {
			teleportables.Add((Teleportable)teleportable);
		}
		nodeGraphData = FindObjectOfType(typeof(NodeGraphData)) as NodeGraphData;
		HideVisuals();
	}

	public void ShowVisuals() {
		visuals.SetActive(true);
	}

	public void HideVisuals() {
		visuals.SetActive(false);
	}

	public void ItemCollected(Teleportable teleportable) {
		if (TeleportableCollected != null) TeleportableCollected(teleportable);
	}

	public void ItemUsed(Teleportable teleportable) {
		if (TeleportableUsed != null) TeleportableUsed(teleportable);
	}

	/// <summary>
	/// Whether the screen point lies inside the level's solid tiles; the debug marker shows the
	/// point tested.
	/// </summary>
	public bool WillCollideWithEnvironment(Vector3 position) {
		Camera cam = SideScrollingCamera.GetActiveCamera().camera;
		Vector3 worldPoint = cam.ScreenToWorldPoint(new Vector3(position.x, position.y, transform.position.z - cam.transform.position.z));
		if (debugMarker != null) {
			debugMarker.transform.position = worldPoint;
		}
		return nodeGraphData.tileMap.GetTileIdAtPosition(worldPoint, 0) != -1;
	}
}
