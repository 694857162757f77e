using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SideScrollingCamera : MonoBehaviour {
	public static SideScrollingCamera GetActiveCamera() { throw new System.NotImplementedException("pending"); }
	public static bool IsInActivationArea(Collider collider) { throw new System.NotImplementedException("pending"); }
	public static bool IsVisible(Collider collider, bool partially) { throw new System.NotImplementedException("pending"); }
}
