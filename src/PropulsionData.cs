/*
 * Holds propulsion tuning and the runtime currentForce. At Start it puts its presentation into an
 * idle state: renderers under visuals are hidden, the listed particle systems are stopped and the
 * selector collider is disabled.
 */
using UnityEngine;

public class PropulsionData : MonoBehaviour 
{
	public float launchCountDown = 2;
	public float warmUpAcceleration = 1.1f;
	public float forceStrength = 5;
	public Vector3 forceDirection = Vector3.down;
	public float rotationLerpWeight = 0.2f;
	public float duration = 6;

	public GameObject visuals;
	public ParticleSystem[] particleSystems;
	public Collider selector;

	[System.NonSerialized]
	public Vector3 currentForce = Vector3.zero;

	// Use this for initialization
	void Start ()
	{
		if(visuals != null)
        {
			Renderer[] renderers = visuals.GetComponentsInChildren<Renderer>();
			
			foreach(Renderer renderer in renderers)
            {
				renderer.enabled = false;
			}
		}

		if(particleSystems != null)
        {
			foreach(ParticleSystem psys in particleSystems){
				psys.Stop();
			}
		}

		// Unlike visuals and particleSystems, selector has no null check, so it must be assigned.
		selector.enabled = false;
	}
}
