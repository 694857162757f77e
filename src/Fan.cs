/*
 * Touch-operated fan. Awake builds a widening trigger mesh on windGenerator and initialises its
 * WindForce. Every finger-down on the fan's selector pushes the bodies in the wind, and a press
 * while idle also starts the fan and button animations. The isPlaying property raises StateChange
 * with 1 or 0 when it changes, and it drops back to false when a fan clip completes.
 */
using UnityEngine;

public class Fan : MonoBehaviour, IStateHandler {

	public float fanForce = 10f;
	public float windStartWidth = 3f;
	public float windEndWidth = 9f;
	public float windDistance = 3f;
	public Transform windGenerator;
	public tk2dAnimatedSprite fanAnimation;
	public tk2dAnimatedSprite buttonStateAnimation;
	public AudioClip audioClip;

	protected GameObject selector;
	public GameObject tempVisuals;
	
	private Mesh windColliderMesh;
	private MeshCollider windMeshCollider;
	private WindForce windForce;

	private bool _isPlaying = false;
	public event StateChangeHandler StateChange;
	/// <summary>
	/// The explicit interface event forwards to the public one, so subscribers share one list
	/// either way.
	/// </summary>
	event StateChangeHandler IStateHandler.StateChange
	{
		add { StateChange += value; }
		remove { StateChange -= value; }
	}
	private bool isPlaying {
		get { return _isPlaying; }
		set {
			// Fires only on a real change, passing 1 for playing and 0 for stopped.
			if(_isPlaying != value) {
				int i = 0;
				if(value == true) i = 1;
				if(StateChange != null) 
					StateChange(i);
			}
			_isPlaying = value;
		}
	}


	#region MonoBehaviour methods
	void Awake() {
		selector = gameObject.FindSelector();

		// With the identity matrix, the shape is windStartWidth wide at the generator's origin,
		// widens to windEndWidth at windDistance along local y, and is one unit deep.
		windColliderMesh = FrustrumGenerator.CreateFrustrum(windStartWidth, windEndWidth, windDistance, 1f, Matrix4x4.identity);
		windMeshCollider = windGenerator.gameObject.AddComponent(typeof(MeshCollider)) as MeshCollider;
		windMeshCollider.isTrigger = true;
		windMeshCollider.sharedMesh = windColliderMesh;
		
		windForce = windGenerator.gameObject.GetComponent(typeof(WindForce)) as WindForce;
		windForce.Initialise(fanForce, windDistance);
		
		windMeshCollider.isTrigger = true;
	}
	
	void Start() {
		// The end of any fan clip marks the fan stopped and raises the button sprite again.
		fanAnimation.animationCompleteDelegate = HandleFanAnimationComplete;
	}

	private void HandleFanAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
	{
		isPlaying = false;
		buttonStateAnimation.Play("Up");
	}

	private void OnEnable() {
		FingerGestures.OnFingerDown += new FingerGestures.FingerDownEventHandler(OnFingerDown);
	}
	
	void OnDisable() {
		FingerGestures.OnFingerDown -= new FingerGestures.FingerDownEventHandler(OnFingerDown);
	}
	#endregion

	
	protected void OnFingerDown(int fingerIndex, Vector2 position) {

		if(selector.IsTouchTarget(position, SideScrollingCamera.GetActiveCamera().camera)) {
			// Pushes on every touch, even while already playing; only the animation start is
			// gated.
			windForce.Push();

			if(!isPlaying) {
				fanAnimation.Play("On");
				buttonStateAnimation.Play("Down");
				isPlaying = true;
			}
		}
	}
}
