/*
 * Builds a trigger collider shaped by FrustrumGenerator from the width, distance and thickness
 * settings, placed by offset and rotation. When a MeshFilter is present it also shows the same
 * mesh.
 */
using UnityEngine;

public class UFOTractorBeam : MonoBehaviour 
{
    public Vector3 offset;
    public Vector3 rotation;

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
        // Assigning eulerAngles replaces the look rotation set just before, so rot ends up as the
        // Euler angles in rotation.
        rot.eulerAngles = rotation;
        // Scale is 1, so only offset and rot transform the generated mesh.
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
	
}
