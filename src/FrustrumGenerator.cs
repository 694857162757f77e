/*
 * Builds an eight-vertex mesh shaped like a trapezoid that widens from widthNear at y 0 to
 * widthFar at y height, extruded depth along z and centred on x and z. Vertices pass through
 * transformMatrix. Faces are written as quads by a helper that advances a shared static cursor, so
 * CreateFrustrum resets that cursor before adding faces.
 */
using UnityEngine;

public class FrustrumGenerator {
	
	/// <summary>
	/// Write position into the triangles array; each face advances it by six.
	/// </summary>
	protected static int triIndex = 0;
	
	public static Mesh CreateFrustrum(float widthNear, float widthFar, float height, float depth, Matrix4x4 transformMatrix) {
		//would be so much neater if i could use matrix transforms, some vector overloads are a headache
		Mesh result = new Mesh();
		float hWidthNear = widthNear * 0.5f;
		float hWidthFar =  widthFar * 0.5f;
		float hDepth =     depth * 0.5f;
		
		Vector3[] verts = new Vector3[8];
		// Vector3 converts to Vector4 with w set to 0, so any translation in the matrix has no
		// effect. With widths 3 and 9, height 3 and depth 1, vertex 0 is (1.5, 0, 0.5) and vertex
		// 1 is (4.5, 3, 0.5).
		verts[0] = transformMatrix * new Vector3(hWidthNear, 0,		hDepth);
		verts[1] = transformMatrix * new Vector3(hWidthFar,  height,hDepth);
		verts[2] = transformMatrix * new Vector3(-hWidthFar,  height,hDepth);
		verts[3] = transformMatrix * new Vector3(-hWidthNear,0,		hDepth);
		verts[4] = transformMatrix * new Vector3(hWidthNear, 0, 	-hDepth);
		verts[5] = transformMatrix * new Vector3(hWidthFar,  height,-hDepth);
		verts[6] = transformMatrix * new Vector3(-hWidthFar,  height,-hDepth);
		verts[7] = transformMatrix * new Vector3(-hWidthNear,0,		-hDepth);
		
		triIndex = 0;
		// Six quads times two triangles times three indices gives 36.
		int[] triangles = new int[36];
		
		/*front*/  CreateTrianglesForFace(triangles,0,1,2,3);
		/*left*/   CreateTrianglesForFace(triangles,3,7,4,0);
		/*top*/    CreateTrianglesForFace(triangles,0,4,5,1);
		/*right*/  CreateTrianglesForFace(triangles,1,5,6,2);
		/*bottom*/ CreateTrianglesForFace(triangles,2,6,7,3);
		/*back*/  CreateTrianglesForFace(triangles,4,5,6,7);
		
		//create normals
		Vector3[] normals = new Vector3[8];
		for(int i=0;i<8;i++) {
			// Every vertex shares one -z normal, since shared corners can't carry per-face
			// normals.
			normals[i] = -Vector3.forward;
		}

		result.vertices = verts;
		result.normals = normals;
		result.triangles = triangles;

		return result;
	}
	
	/// <summary>
	/// Splits quad p1 p2 p3 p4 into triangles (p1, p2, p4) and (p4, p2, p3) at the cursor.
	/// </summary>
	protected static void CreateTrianglesForFace(int[] triangles, int p1, int p2, int p3, int p4) {
		triangles[triIndex] = p1;
		triangles[triIndex+1] = p2;
		triangles[triIndex+2] = p4;
		triangles[triIndex+3] = p4;
		triangles[triIndex+4] = p2;
		triangles[triIndex+5] = p3;
		triIndex += 6;
	}
}
