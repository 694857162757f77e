/*
 * Casts rays from a screen position to check whether an object is the nearest hit. Also finds a
 * Selector-tagged object in an object's hierarchy and merges the renderer or collider bounds of
 * its direct children.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// Returns true only when the nearest collider on the camera ray belongs to this exact object.
	/// A hit on a child's collider returns false, and so does a null camera.
	/// </summary>
	public static bool IsTouchTarget(this GameObject gameObject, Vector2 screenPosition, Camera camera)
	{
		GameObject hitObj = null;
		if (camera == null) { return false; }
		Ray ray = camera.ScreenPointToRay(screenPosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)) {
			hitObj = hit.collider.gameObject;
		}
		
		return (gameObject == hitObj);
	}
	
	/// <summary>
	/// Runs the same test, limited to distance and layerMask, so nearer objects on excluded layers
	/// no longer block the hit.
	/// </summary>
	public static bool IsTouchTarget(this GameObject gameObject, Vector2 screenPosition, Camera camera, float distance, int layerMask)
	{
		GameObject hitObj = null;
		if (camera == null) { return false; }
		Ray ray = camera.ScreenPointToRay(screenPosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, distance, layerMask)) {
			hitObj = hit.collider.gameObject;
		}
		
		return (gameObject == hitObj);
	}
	
	/// <summary>
	/// Scans every Selector-tagged object in the scene on each call and returns the first under
	/// this hierarchy. IsChildOf also counts the object itself, and the result is null when none
	/// matches.
	/// </summary>
	public static GameObject FindSelector(this GameObject gameObject)
	{
		GameObject foundSelector = null;
		GameObject[] selectors = GameObject.FindGameObjectsWithTag("Selector");
		
		foreach (GameObject selector in selectors)
		{
			if (selector.transform.IsChildOf(gameObject.transform))
			{
				foundSelector = selector;
				break;
			}
		}
		
		return foundSelector;
	}
	
	/// <summary>
	/// Only direct children are read, not deeper descendants. With no child renderer the result is
	/// zero-size bounds at the origin.
	/// </summary>
	public static Bounds GetRenderBounds(this GameObject gameObject)
	{
		bool initialized = false;
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			Transform child = gameObject.transform.GetChild(i);
			
			if (child.renderer != null)
			{
				// The first child renderer seeds the bounds even if its size is zero, so its
				// position still ends up inside the result.
				if (!initialized)
				{
					bounds = child.renderer.bounds;
					initialized = true;
				}
				
				if (child.renderer != gameObject.renderer)
				{
					if (child.renderer.bounds.size != Vector3.zero)
					{
						bounds.Encapsulate(child.renderer.bounds);
					}
				}
			}
		}
		
		return bounds;
	}
	
	/// <summary>
	/// Works like GetRenderBounds but reads colliders, and returns the same zero bounds at the
	/// origin when no child has one.
	/// </summary>
	public static Bounds GetColliderBounds(this GameObject gameObject)
	{
		bool initialized = false;
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			Transform child = gameObject.transform.GetChild(i);
			
			if (child.collider != null)
			{
				if (!initialized)
				{
					bounds = child.collider.bounds;
					initialized = true;
				}
				
				if (child.collider != gameObject.collider)
				{
					if (child.collider.bounds.size != Vector3.zero)
					{
						bounds.Encapsulate(child.collider.bounds);
					}
				}
			}
		}
		
		return bounds;
	}
}
