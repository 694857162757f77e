/*
 * Lifts its rigidbody each physics step with an upward force scaled by mass. It pops on any
 * collision, or when a tap hits the selector object; popping marks the linked player dead, if
 * there is one, and sends a balloon-popped notification.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
	public PlayerData 	playerData;
	public GameObject 	selector;
	public Rigidbody 	handle;
	public float 		upForce = 80.0f;

	protected  SideScrollingCamera ssc;
	
	void FixedUpdate()
	{
		// Scaling by mass gives an upward acceleration of upForce, 80 units/s² by default, before
		// gravity.
		this.rigidbody.AddForce(Vector3.up * this.rigidbody.mass * upForce);
	}
		
	void Start()
	{
		// Subscribed in Start and removed in OnDestroy, so taps are still handled while the
		// component is disabled.
		FingerGestures.OnFingerTap += OnFingerTap;
	}
	
	void OnDestroy()
	{
		FingerGestures.OnFingerTap -= OnFingerTap;
	}
	
	public void OnCollisionEnter( Collision collision )
	{
		// Any collision pops, whatever was hit, and each call to Pop sends the notification again.
		this.Pop();
	}
	
	public void Pop()
	{
		if (this.playerData != null)
		{
			this.playerData.State = PlayerData.DEATH_RAGDOLL;
		}
		
		EntityData.SendNotification((int)EntityAction.Pop);
	}
	
	protected void OnFingerTap( int fingerIndex, Vector2 position )
	{
		GameObject pickObject = PickObject( position );
		
		if(pickObject == selector)
		{
			Pop();
		}
	}
	
	protected GameObject PickObject( Vector2 screenPos )
	{		
		// Only the first collider along the ray counts, so a collider in front of the selector
		// blocks the tap.
		this.ssc = SideScrollingCamera.GetActiveCamera();
		
		if(this.ssc.camera == null)
		{
			
			return null;
		}
		
		Ray ray = this.ssc.camera.ScreenPointToRay( screenPos );
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit))
		{
			return hit.collider.gameObject;
		}
		
		return null;
	}
}
