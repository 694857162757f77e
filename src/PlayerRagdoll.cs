using UnityEngine;

public class PlayerRagdoll : MonoBehaviour {
	public GameObject Activate() { throw new System.NotImplementedException("pending"); }
}
