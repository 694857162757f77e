using UnityEngine;

public class HeadLookController : MonoBehaviour {
	public Vector3 target;
	public void ResetSegments() { throw new System.NotImplementedException("pending"); }
}
