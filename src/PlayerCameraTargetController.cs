/*
 * Adjusts the framing held in ScrollingCameraTargetAttributes from two sources. A two-finger drag
 * shifts it by the finger's movement in viewport space. Each frame, ApplyFraming eases it toward a
 * look-ahead value chosen from the player's velocity. The drag-begin handler records the viewport
 * point that each move handler measures from.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(ScrollingCameraTargetAttributes))]
public class PlayerCameraTargetController : MonoBehaviour 
{
	public float 	lookAheadSpeed = 0.3f;
	public Vector2 	lookAheadX;
	public Vector2 	lookAheadY;	

	private Transform 						thisTransform;
	private ScrollingCameraTargetAttributes	attributes;

	private Vector3 	lastPosition;
	private Vector2 	lastViewPortPoint;

	public void Start() 
	{
		thisTransform = transform;
		attributes = GetComponent<ScrollingCameraTargetAttributes>();
		lastPosition = thisTransform.position;

		FingerGestures.OnTwoFingerDragBegin += HandleFingerGesturesOnTwoFingerDragBegin;
		FingerGestures.OnTwoFingerDragMove += HandleFingerGesturesOnTwoFingerDragMove;
	}

	public void OnDestroy()
	{
		FingerGestures.OnTwoFingerDragBegin -= HandleFingerGesturesOnTwoFingerDragBegin;
		FingerGestures.OnTwoFingerDragMove -= HandleFingerGesturesOnTwoFingerDragMove;
	}

	private void HandleFingerGesturesOnTwoFingerDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		lastViewPortPoint = SideScrollingCamera.GetActiveCamera().camera.ScreenToViewportPoint(fingerPos);
	}

	private void HandleFingerGesturesOnTwoFingerDragMove(Vector2 fingerPos, Vector2 delta)
	{
		Camera camera = SideScrollingCamera.GetActiveCamera().camera;
		Vector2 viewPortPoint = camera.ScreenToViewportPoint(fingerPos);

		Vector2 framing = attributes.framing;
		Vector2 result = new Vector2();

		// Viewport units run from 0 to 1 across the screen. For example, framing.x 0.5 with the
		// finger moving from 0.40 to 0.55 gives 0.65; the result is kept within 0.2 to 0.8.
		result.x = Mathf.Clamp(framing.x + (viewPortPoint.x - lastViewPortPoint.x), 0.2f, 0.8f);
		result.y = Mathf.Clamp(framing.y + (viewPortPoint.y - lastViewPortPoint.y), 0.2f, 0.8f);

		if(result != attributes.framing)
		{
			attributes.framing = result;
		}

		lastViewPortPoint = viewPortPoint;
	}

	public void Update()
	{
		ApplyFraming();
	}

	private void ApplyFraming() 
	{
		Vector2 framing = attributes.framing;
		
		Vector3 dir = (thisTransform.position - lastPosition) * (1.0f / Time.deltaTime);
		Vector2 result = new Vector2();

		// Speeds under 0.15 units per second keep the current framing. Otherwise the target is
		// lookAheadX.x when moving left and lookAheadX.y when moving right; y works the same way.
		result.x = (Mathf.Abs(dir.x) < 0.15f) ? framing.x : (dir.x < 0.0f) ? lookAheadX.x : lookAheadX.y;
		result.y = (Mathf.Abs(dir.y) < 0.15f) ? framing.y : (dir.y < 0.0f) ? lookAheadY.x : lookAheadY.y;

		if (result != framing) 
		{
			// Moves only a fraction of the way each frame: speed 0.3 at 60 frames per second gives
			// a factor of about 0.005.
			attributes.framing = Vector2.Lerp(framing, result, lookAheadSpeed * Time.deltaTime);
		}

		lastPosition = thisTransform.position;
	}
}
