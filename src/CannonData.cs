/*
 * Holds a cannon's timings, explosion force and effect references. Start records the muzzle's
 * world rotation as Euler angles, which OriginalRotation exposes read-only.
 */
using Easing;
using LANROTO.PathFinding;
using UnityEngine;

public class CannonData : MonoBehaviour 
{
	public ParticleSystem[] particleSystems;
	public ParticleSystem[] fuse;
	public Transform cannonMuzzle;
	
	public float armTime = 2;
	public float fuseTime = 2;
	public float explosionForce = 1;
	
	private Vector3 originalRotation;
	public Vector3 OriginalRotation
	{
		get {return this.originalRotation;}
	}
	
	// Use this for initialization
	public void Start ()
	{
		originalRotation = cannonMuzzle.rotation.eulerAngles;
	}
}
