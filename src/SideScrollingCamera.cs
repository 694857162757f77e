using UnityEngine;

/// <summary>
/// The level camera. It follows the object that carries ScrollingCameraTargetAttributes (the
/// player): the target sits at the attributes' framing, in viewport units, and the camera takes
/// their orthographicSize. The enabled one is the active camera that scripts project touches with.
/// </summary>
[RequireComponent(typeof(Camera))]
public class SideScrollingCamera : MonoBehaviour {

	/// <summary>
	/// How far, in world units, the activation area stays inside each edge of the view, so that
	/// enemies start once they are on screen (and are not taken for off screen as they start).
	/// </summary>
	public float activationDistance = 2f;

	private static SideScrollingCamera activeCamera;

	private ScrollingCameraTargetAttributes target;

	public static SideScrollingCamera GetActiveCamera() {
		return activeCamera;
	}

	/// <summary>
	/// Whether the collider lies, at least partly, within the view narrowed by activationDistance.
	/// </summary>
	public static bool IsInActivationArea(Collider collider) {
		return activeCamera.Overlaps(collider.bounds, -activeCamera.activationDistance, true);
	}

	/// <summary>
	/// Whether the collider is on screen: partly when partially is true, else wholly.
	/// </summary>
	public static bool IsVisible(Collider collider, bool partially) {
		return activeCamera.Overlaps(collider.bounds, 0f, partially);
	}

	private void OnEnable() {
		activeCamera = this;
	}

	private void OnDisable() {
		if (activeCamera == this) {
			activeCamera = null;
		}
	}

	/// <summary>
	/// Runs after the target has moved and its framing has been set this frame.
	/// </summary>
	private void LateUpdate() {
		if (target == null) {
			target = FindObjectOfType(typeof(ScrollingCameraTargetAttributes)) as ScrollingCameraTargetAttributes;
			if (target == null) {
				return;
			}
		}

		camera.orthographicSize = target.orthographicSize;

		// Moves the camera in its plane by the gap between the target and the world point at the
		// framing; framing (0.5, 0.5) centres the target.
		float distance = target.transform.position.z - transform.position.z;
		Vector3 framedPoint = camera.ViewportToWorldPoint(new Vector3(target.framing.x, target.framing.y, distance));
		transform.position += target.transform.position - framedPoint;
	}

	/// <summary>
	/// Compares the world box with the view's rectangle at the box's depth, grown by margin.
	/// </summary>
	private bool Overlaps(Bounds bounds, float margin, bool partially) {
		float distance = bounds.center.z - transform.position.z;
		Vector3 min = camera.ViewportToWorldPoint(new Vector3(0f, 0f, distance)) - new Vector3(margin, margin, 0f);
		Vector3 max = camera.ViewportToWorldPoint(new Vector3(1f, 1f, distance)) + new Vector3(margin, margin, 0f);

		if (partially) {
			return bounds.max.x >= min.x && bounds.min.x <= max.x && bounds.max.y >= min.y && bounds.min.y <= max.y;
		}

		return bounds.min.x >= min.x && bounds.max.x <= max.x && bounds.min.y >= min.y && bounds.max.y <= max.y;
	}
}
