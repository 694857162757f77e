/*
 * Pulls tagged rigidbodies toward this object's center while switched on. Trigger enter and stay
 * register each "Attractable" body, caching its mass and collider material and swapping in a
 * slippery material. FixedUpdate pushes every registered body toward the center with a force that
 * fades to zero at the collider's x extent. Trigger exit, or switching off through AttractIsOn,
 * restores the cached values and drops the body. The list and the cache must stay in step, because
 * restoring reads the cache entry of each listed body.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attractor's are the perfect way to simulate gravity inside of your games.
/// They allow you to create areas that attract all of the GameObject's tagged with "Attractable".
/// </summary>
public class Attractor : MonoBehaviour
{
	public bool startOn;
	public float strength = 30.0f;

	private List<Rigidbody> rigidbodies = new List<Rigidbody>();
	
	/// <summary>
	/// Keyed by rigidbody; holds the original values that are written back when the body is
	/// released.
	/// </summary>
	private Dictionary<Rigidbody, AttractorTargetPropertyCache> rigidBodyCaches = new Dictionary<Rigidbody, AttractorTargetPropertyCache>();

	private bool attractIsOn;
	public bool AttractIsOn
	{
		get
		{
			return this.attractIsOn;
		}

		set
		{
			this.attractIsOn = value;

			// Switching off releases every body at once; switching on adds nothing until the next
			// trigger callback.
			if(value == false)
				this.RemoveAttractedBodies();
		}
	}

	private float forceDistance;
	private float modifier;

	private PhysicMaterial slipperyMaterial;

	// Use this for initialization
	void Start ()
	{
		// Goes through the property rather than the field, so a startOn of false also runs the
		// release path.
		AttractIsOn = this.startOn;
		this.slipperyMaterial = Resources.Load("PhysicMaterials/Slippery") as PhysicMaterial;
	}

	void OnTriggerEnter(Collider hit)
	{
		if(this.attractIsOn == false)
			return;
	
		// If the hit objects tag is equal to "Attractable"
		if(hit.tag == "Attractable")
		{
			// Add it to the list of rigidbodies that need to be attracted to this object
			AddAttractedBody( hit.gameObject.rigidbody );
		}
	}

	/// <summary>
	/// Stay runs on every physics step, so bodies already inside when the attractor switches on are
	/// picked up; AddAttractedBody ignores duplicates.
	/// </summary>
	void OnTriggerStay(Collider hit)
	{
		if(this.attractIsOn == false)
			return;

		// If the hit objects tag is equal to "Attractable"
		if(hit.tag == "Attractable")
		{
			// Add it to the list of rigidbodies that need to be attracted to this object
			AddAttractedBody( hit.gameObject.rigidbody );
		}
	}

	void OnTriggerExit(Collider hit)
	{
		if(this.attractIsOn == false)
			return;
	
		Rigidbody rigidBody = hit.gameObject.rigidbody;

		// if the tag is equal to Atractable and the rigidbodies list contains the rigidbody that was hit, remove it from the list
		if(hit.tag == "Attractable" && rigidBody != null && this.rigidbodies.Contains( rigidBody ))
		{
			this.rigidbodies.Remove(rigidBody);

			// Contains passed above, so the cache entry exists; the indexer would throw without
			// it.
			AttractorTargetPropertyCache propertyCache = this.rigidBodyCaches[rigidBody];

			rigidBody.mass				= propertyCache.mass;
			rigidBody.collider.material	= propertyCache.material;

			this.rigidBodyCaches.Remove(rigidBody);
		}
	}

	void FixedUpdate() 
	{
		// if the gravity should be activated, apply the force that is defined to the bodies collected by the collider
		if(this.attractIsOn)
		{
			// Iterating backward lets RemoveAt drop destroyed bodies, which compare equal to null
			// in Unity, without skipping unvisited entries.
			for(int i = this.rigidbodies.Count - 1; i >= 0; i--)
			{
				Rigidbody rigidBody = this.rigidbodies[i];

				if(rigidBody == null)
				{
					rigidbodies.RemoveAt(i);
					continue;
				}

				this.forceDistance	= this.collider.bounds.extents.x;
				// With extents.x of 5 and a body 2 units away, modifier is 1 - 2/5 = 0.6; at 5
				// units or more it clamps to 0, and at the center it is 1.
				modifier			= 1.0f - ( base.transform.position - rigidBody.worldCenterOfMass).magnitude / this.forceDistance;
				modifier			= Mathf.Clamp(modifier, 0.0f, 1.0f);
	
				// At exactly the center, Normalize leaves a zero vector, so no force is applied.
				Vector3 direction	= base.transform.position - rigidBody.worldCenterOfMass;
				direction.Normalize();
	
				// Force scales with mass, so the acceleration is strength times modifier whatever
				// the mass: 30 × 0.6 = 18 units/s² in the example above.
				rigidBody.AddForce(direction * rigidBody.mass * this.strength * modifier);
			}
		}
	}
	
	private void AddAttractedBody(Rigidbody other)
	{
		if(other != null && !this.rigidbodies.Contains(other))
		{
			this.rigidbodies.Add(other);
			// The cache is filled before the material swap, so the original material is what gets
			// restored; the Contains check keeps Add from hitting a duplicate key.
			this.rigidBodyCaches.Add(other, new AttractorTargetPropertyCache(other.mass, other.collider.material));
			
			other.collider.material  = this.slipperyMaterial;
		}
	}
	
	private void RemoveAttractedBody(Rigidbody other)
	{
		if(other != null && this.rigidbodies.Contains(other))
		{
			this.rigidbodies.Remove(other);

			AttractorTargetPropertyCache propertyCache = this.rigidBodyCaches[other];

			other.mass			= propertyCache.mass;
			other.collider.material	= propertyCache.material;

			this.rigidBodyCaches.Remove(other);
		}
	}

	private void RemoveAttractedBodies()
	{
		// Backward loop because RemoveAttractedBody removes from this same list.
		for(int i = rigidbodies.Count - 1; i >= 0; i--)
		{
			RemoveAttractedBody(this.rigidbodies[i]);
		}
	}
	/// <summary>
	/// Private utility class used to maintain Rigidbody property values during the
	/// transition of a Rigidbody from the normal physics simulation to attractor style
	/// simulation.
	/// </summary>
	private class AttractorTargetPropertyCache
	{
		public float mass;
		public PhysicMaterial material;

		public AttractorTargetPropertyCache(float mass, PhysicMaterial material)
		{
			this.mass = mass;
			this.material = material;
		}
	}
}
