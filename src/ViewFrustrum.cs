/*
 * Enemy sight cone. Start builds a frustum-shaped trigger mesh as the tractor beam does. For each
 * collider inside the cone, OnInTrigger checks line of sight against Environment geometry and
 * tests the collider against targetNames and targetTags. A visible target becomes the entity's
 * movement target. It also moves the entity to alertState unless the entity is already there or in
 * a state listed in dontTransitionFrom. Leaving the cone clears the target unless storeTarget is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewFrustrum : MonoBehaviour 
{
    public Vector3 offset;
    public Vector3 rotation;

    public List<string> targetNames;
    public List<string> targetTags;
    public EnemyState alertState;
    public List<EnemyState> dontTransitionFrom;
    public bool canSeeThroughWalls;

    public EntityData entityData;

    public bool storeTarget;

	public float startWidth = 3.0f;
	public float endWidth = 9.0f;
	public float distance = 3.0f;
	public float thickness = 1.0f;
	
	Mesh colliderMesh;
	MeshCollider meshCollider;
	Matrix4x4 tranformMatrix = new Matrix4x4();
	
	// Use this for initialization
	void Start()
	{
		Quaternion rot = new Quaternion();
        rot.SetLookRotation(rotation);
        rot.eulerAngles = rotation;
        tranformMatrix.SetTRS(offset, rot, new Vector3(1.0f, 1.0f, 1.0f));
		
		colliderMesh = FrustrumGenerator.CreateFrustrum(startWidth, endWidth, distance, thickness, tranformMatrix);
		
		// Create the collider
		meshCollider = this.gameObject.AddComponent(typeof(MeshCollider)) as MeshCollider;
		meshCollider.sharedMesh = colliderMesh;
		meshCollider.isTrigger = true;
		
		MeshFilter meshFilter = this.gameObject.GetComponent<MeshFilter>();
		
		if(meshFilter == null)
            return;
		
		meshFilter.sharedMesh = colliderMesh;
	}

    void OnTriggerEnter(Collider other)
    {
        OnInTrigger(other);
    }

    void OnTriggerStay(Collider other)
    {
        OnInTrigger(other);
    }
    private void OnInTrigger(Collider other)
    {
        // Trigger messages still arrive while the component is disabled, so this check is what
        // switches sight off.
        if (!enabled)
            return;

        Vector3 dirToTarget = (other.bounds.center - transform.position).normalized;

        Ray ray = new Ray(transform.position, dirToTarget);
        RaycastHit hit;

        // The cast reaches only to the target's centre and checks just the Environment layer;
        // with canSeeThroughWalls set, walls do not block sight.
        if (!canSeeThroughWalls && Physics.Raycast(ray, out hit, Vector3.Distance(transform.position, other.bounds.center), 1 << CollisionLayer.Environment))
        {
            // A trigger collider on the Environment layer does not block sight; only a solid one
            // ends the check.
            if (!hit.collider.isTrigger)
                return;
        }


        if (IsTarget(other))
        {
            // The target is set on every sighting, even when no state change follows.
            this.entityData.Movement.target = other.gameObject;
            if (this.entityData.Movement.target && entityData.State != (int)alertState && !dontTransitionFrom.Contains((EnemyState)entityData.State))
            {
                entityData.State = (int)alertState;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!enabled)
            return;
        if (storeTarget)
            return;

        if (IsTarget(other))
        {
            if (this.entityData.Movement.target)
            {
                this.entityData.Movement.target = null;
            }
        }
    }

    protected bool IsTarget(Collider other)
    {
        bool isTarget = false;

        if(targetNames != null)
        {
            // A match on either the object's name or its tag counts; with both lists null nothing
            // is a target.
            isTarget = targetNames.Contains(other.name);
        }

        if(targetTags != null)
        {
            isTarget |= targetTags.Contains(other.tag);
        }

        return isTarget;
    }
	
}
