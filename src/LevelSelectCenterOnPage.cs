/*
 * Sits on the object that holds the level select's pages, inside the draggable panel, and centres
 * the panel on one page as NGUI's centre-on-child does: the page whose middle (its collider's
 * centre) is nearest the middle of the panel's clip, allowing for the drag's momentum, springs
 * into the middle. Recenter returns that page, or null when there are no pages.
 */
using UnityEngine;

public class LevelSelectCenterOnPage : MonoBehaviour
{
	public float springStrength = 8f;

	private UIDraggablePanel draggablePanel;

	public GameObject Recenter()
	{
		for (Transform t = transform; draggablePanel == null && t != null; t = t.parent)
		{
			draggablePanel = t.GetComponent<UIDraggablePanel>();
		}

		// The middle of the clip, in world space.
		Transform panelTransform = draggablePanel.transform;
		Vector4 clip = draggablePanel.panel.clipRange;
		Vector3 center = panelTransform.TransformPoint(new Vector3(clip.x, clip.y, 0f));

		// A flick carries on past the middle, so the page it heads for wins.
		Vector3 offsetCenter = center - draggablePanel.currentMomentum * (draggablePanel.momentumAmount * 0.1f);
		draggablePanel.currentMomentum = Vector3.zero;

		float min = float.MaxValue;
		Transform closest = null;

		for (int i = 0; i < transform.childCount; i++)
		{
			Transform page = transform.GetChild(i);
			float sqrDist = Vector3.SqrMagnitude(page.collider.bounds.center - offsetCenter);

			if (sqrDist < min)
			{
				min = sqrDist;
				closest = page;
			}
		}

		if (closest == null)
		{
			return null;
		}

		// The panel moves only along the axes it drags on.
		Vector3 offset = panelTransform.InverseTransformPoint(closest.collider.bounds.center) - panelTransform.InverseTransformPoint(center);

		if (draggablePanel.scale.x == 0f) offset.x = 0f;
		if (draggablePanel.scale.y == 0f) offset.y = 0f;
		if (draggablePanel.scale.z == 0f) offset.z = 0f;

		SpringPanel.Begin(draggablePanel.gameObject, panelTransform.localPosition - offset, springStrength);

		return closest.gameObject;
	}
}
