using UnityEngine;

public class LevelSelectCenterOnPage : MonoBehaviour {
	public GameObject Recenter() { throw new System.NotImplementedException("pending"); }
}
