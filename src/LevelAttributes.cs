/*
 * Holds per-level settings and run-time progress for the loaded scene. On Awake it records the
 * start time and scene index and registers itself with GameData as the current level, which is
 * where collectibles add to the token count. In the editor it draws its bounds as a wireframe box.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelAttributes : MonoBehaviour
{
	/// <summary>
	/// Run-time fields are NonSerialized, so they start from their initializers on every load
	/// instead of keeping values set in the inspector.
	/// </summary>
	[System.NonSerialized]
	public float startTime;

	public float levelIndex;

	[System.NonSerialized]
	public int tokensCollected;
	public float parTime = 10;
	public int tokensRequired = 3;
	public Bounds bounds = new Bounds(Vector3.zero, new Vector3(25, 25, 25));

	public float spiderEnterDelay = 10.0f;
	[System.NonSerialized]
	public List<CogVO.Type> cogsCollected = new List<CogVO.Type>();
	

	private Color sceneViewDisplayColor = new Color(0.2f, 0.74f, 0.27f, 0.5f);

	void Awake()
    {
		// realtimeSinceStartup keeps counting while Time.timeScale is zero.
		this.startTime =	Time.realtimeSinceStartup;
		this.levelIndex =	Application.loadedLevel;
	
		// Each level that loads replaces the previous registration; if a scene holds more than one
		// instance, the last to wake wins.
		GameData.Instance.CurrentLevelAttributes = this;
    }
	

	public void OnDrawGizmos()
	{
		Gizmos.color = this.sceneViewDisplayColor;
 
		// The corners come from min and max: with the default center of zero and size 25, min is
		// (-12.5, -12.5, -12.5) and max is (12.5, 12.5, 12.5).
		Vector3 min = this.bounds.min;
		Vector3 max = this.bounds.max;
 
		Vector3 upFrontLeft		= new Vector3(min.x, max.y, min.z);
		Vector3 upFrontRight	= new Vector3(max.x, max.y, min.z);
		Vector3 upBackRight		= new Vector3(max.x, max.y, max.z);
		Vector3 upBackLeft		= new Vector3(min.x, max.y, max.z);
 
		Vector3 downFrontLeft	= new Vector3(min.x, min.y, min.z);
		Vector3 downFrontRight	= new Vector3(max.x, min.y, min.z);
		Vector3 downBackRight	= new Vector3(max.x, min.y, max.z);
		Vector3 downBackLeft	= new Vector3(min.x, min.y, max.z);
 
		// Draws the four top edges, then the four bottom edges, then the four vertical edges
		// joining them.
		Gizmos.DrawLine(upFrontLeft,	upFrontRight	);
		Gizmos.DrawLine(upFrontRight,	upBackRight		);
		Gizmos.DrawLine(upBackRight,	upBackLeft		);
		Gizmos.DrawLine(upBackLeft,		upFrontLeft		);
 
		Gizmos.DrawLine(downFrontLeft,	downFrontRight	);
		Gizmos.DrawLine(downFrontRight,	downBackRight	);
		Gizmos.DrawLine(downBackRight,	downBackLeft	);
		Gizmos.DrawLine(downBackLeft,	downFrontLeft	);
 
		Gizmos.DrawLine(upFrontLeft,	downFrontLeft	);
		Gizmos.DrawLine(upFrontRight,	downFrontRight	);
		Gizmos.DrawLine(upBackRight,	downBackRight	);
		Gizmos.DrawLine(upBackLeft,		downBackLeft	);
	}
}
