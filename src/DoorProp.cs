/*
 * Swings a door transform with GoKit tweens between 0 and 85 degrees about Y, taking half a second
 * each way. OpenAndClose chains a close that starts idleDuration seconds after the open finishes,
 * using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DoorProp : MonoBehaviour {


	public Transform door;
	public bool autoPlay = true;

	public float idleDuration = 0.5f;

	void Start () {

		if(autoPlay) {
			OpenAndClose();
		}

	}

	public void OpenAndClose() {
		// Passing false makes 85 degrees an absolute end rotation rather than an offset, so
		// repeated calls don't keep turning the door.
		Go.to(door, 0.5f, new TweenConfig()
		   .rotation(new Vector3(0f, 85f, 0f), false)
		   .onComplete((tween) => { OnOpen(tween); }));
	}

	public void Open() {
		Go.to(door, 0.5f, new TweenConfig()
		   .rotation(new Vector3(0f, 85f, 0f), false));
	}

	public void Close() {
		Go.to(door, 0.5f, new TweenConfig()
		   .rotation(new Vector3(0f, 0f, 0f), false));
	}
	
	private void OnOpen(AbstractTween tween) {
		// Called from the open tween's onComplete, so the idle wait starts only once the door is
		// fully open.
		StartCoroutine(WaitAndClose(idleDuration));
	}

	private IEnumerator WaitAndClose(float duration) {
		yield return new WaitForSeconds(duration);
		Close();
	}
}
