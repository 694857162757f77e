using UnityEngine;

public class PlayerMagnet : MonoBehaviour {
	public bool IsActive { get { throw new System.NotImplementedException("pending"); } }
	public void SetActive(bool active) { throw new System.NotImplementedException("pending"); }
}
