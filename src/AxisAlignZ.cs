/*
 * On Awake, moves this object onto the z = 0 plane and keeps its x and y.
 */
using UnityEngine;

public class AxisAlignZ : MonoBehaviour
{
	void Awake()
	{
		Vector3 pos = this.transform.position;
		pos.z = 0.0f;
		this.transform.position = pos;
	}
}
