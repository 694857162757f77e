using UnityEngine;

/// <summary>
/// The player's magnet. It sits on the player beside PlayerData and follows IsMagnetActive: while
/// active, the Attractor on its child (a trigger around the player) pulls Attractable bodies in.
/// </summary>
public class PlayerMagnet : MonoBehaviour {

	private PlayerData playerData;
	private Attractor attractor;
	private bool isActive = false;

	public bool IsActive { get { return isActive; } }

	void Awake() {
		playerData = GetComponent<PlayerData>();
		attractor = GetComponentInChildren<Attractor>();
		playerData.MagnetActiveStateChange += SetActive;
	}

	void OnDestroy() {
		playerData.MagnetActiveStateChange -= SetActive;
	}

	public void SetActive(bool active) {
		isActive = active;
		attractor.AttractIsOn = active;
	}
}
