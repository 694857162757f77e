/*
 * Owns one hook instance, made from the prefab at the origin in Awake and kept inactive until
 * Activate enables and returns it.
 */
using UnityEngine;

public class PlayerGrapplingHook : MonoBehaviour
{
	public GameObject 	grapplingHook_ref;

	public GameObject 	grapplingHook;

	private void Awake()
	{
		grapplingHook = Instantiate(grapplingHook_ref, Vector3.zero, Quaternion.identity) as GameObject;
		Deactivate();
	}

	public GameObject Activate()
	{
		grapplingHook.SetActive(true);
		return grapplingHook;
	}

	public void Deactivate()
	{
		grapplingHook.SetActive(false);
	}
}
