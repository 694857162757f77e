using UnityEngine;

/// <summary>
/// Movement settings and runtime values for an entity. NonSerialized fields are reset each play and
/// are not shown in the inspector.
/// </summary>
public class Movement : MonoBehaviour
{


	#region Public

	/// <summary>
	/// Is the character grounded
	/// </summary>
	[System.NonSerialized]
	public bool isGrounded;

	/// <summary>
	/// the characters velocity
	/// </summary>
	[System.NonSerialized]
	public Vector3 velocity;

	/// <summary>
	/// Reference to the spline for the level
	/// </summary>
	public GameObject spline;

	[System.NonSerialized]
	public GameObject target;

	[System.NonSerialized]
	public Vector3 lastKnownTargetPosition;

	/// <summary>
	/// Reference to they spline node we are on
	/// </summary>
	[System.NonSerialized]
	public SplineNode currentSplineNode;

	/// <summary>
	/// If true the player for control control the character
	/// </summary>
	public bool canControl = true;

	/// <summary>
	/// The walking speed
	/// </summary>
	public float walkSpeed = 3.0f;

	/// <summary>
	/// The running speed
	/// </summary>
	public float runSpeed = 10.0f;

	/// <summary>
	/// The max velocity change
	/// </summary>
	public float maxVelocityChange = 10.0f;

	/// <summary>
	/// Smoothing value applied to the speed
	/// </summary>
	public float speedSmoothing = 5.0f;

	/// <summary>
	/// Smoothing value applied to the rotation
	/// </summary>
	public float rotationSmoothing = 10.0f;

	[System.NonSerialized]
	/// <summary>
	/// The controller input, -1 = left, 1 = right, 0 = none.
	/// </summary>
	public Vector3 direction = Vector3.zero;

	/// <summary>
	/// -10 is a time well in the past, so the entity does not count as recently grounded at start.
	/// </summary>
	[System.NonSerialized]
	public float lastGrounded = -10;
	[System.NonSerialized]
	public float lastLeftGround = -10;

	/// <summary>
	/// Seconds; the NonSerialized attribute means any inspector value is not kept.
	/// </summary>
	[System.NonSerialized]
	public float leftGroundTolerance = 0.1f;

	public Contacts contacts = new Contacts();
	#endregion


	#region Init
	/// <summary>
	/// Registers itself on EntityData so controllers can reach it through data.Movement; it does
	/// nothing if EntityData is absent.
	/// </summary>
	void Awake ()
	{
		var data = gameObject.GetComponent<EntityData>();

		if (data != null)
		{
			data.Movement = this;
		}
	}	
	#endregion
}
