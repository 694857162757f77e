/*
 * Drives the player's legacy Animation component from state changes. Start sets the speed, wrap
 * mode, layer and blend mode of the named clips, then subscribes OnStateChange to
 * PlayerData.StateChange. Each state change resets the facing to the right and cross-fades that
 * state's clip, mostly with PlayMode.StopAll, which also stops clips on other layers. While
 * running, Update mirrors the model along x to match the movement direction. Land, which
 * PlayerController calls on a magnet collision, overlays a partial-weight blend that a coroutine
 * later removes.
 */
using UnityEngine;
using System.Collections;

public class PlayerAnimationController : MonoBehaviour 
{
	public WrapMode 	landAnimationWrapMode;
	public int[] 		layersToSync;

	public string 		idleAnimationName = "idle";
	public float 		idleAnimationSpeed = 1.0f;
	public WrapMode 	idleAnimationWrapMode = WrapMode.Loop;
	public int 			idleAnimationLayer = 1;

	public string 		runAnimationName = "run";
	public float 		runAnimationSpeed = 1.0f;
	public WrapMode 	runAnimationWrapMode = WrapMode.Loop;
	public int 			runAnimationLayer = 1;

	public string 		jumpAnimationName = "jump";
	public float 		jumpAnimationSpeed = 1.0f;
	public WrapMode 	jumpAnimationWrapMode = WrapMode.ClampForever;
	public int			jumpAnimationLayer = 1;

	public string 		fallAnimationName = "fall";
	public float		fallAnimationSpeed = 1.0f;
	public WrapMode 	fallAnimationWrapMode = WrapMode.ClampForever;
	public int			fallAnimationLayer = 1;

	public string		landAnimationName = "land";
	public float		landAnimationSpeed = 1.0f;
	public int			landAnimationLayer = 1;

	public string		balloonAnimationName = "balloon";
	public float		balloonAnimationSpeed = 1.0f;
	public WrapMode		balloonAnimationWrapMode = WrapMode.Loop;
	public int			balloonAnimationLayer = 1;

	private AnimationState idle;
	private AnimationState run;
	private AnimationState jump;
	private AnimationState land;
	private AnimationState fall;
	private AnimationState balloon;

	private PlayerData 	playerData;

	private void Start()
	{
		// The clips are configured first, then Stop halts every playing clip, so nothing plays
		// until the first state change.
		InitAnimationStates();

		animation.Stop();

		playerData = gameObject.GetComponent<PlayerData>();
		playerData.StateChange += OnStateChange;
	}

	private void OnDestroy()
	{
		playerData.StateChange -= OnStateChange;
	}

	private void Update()
	{
		if(playerData.State == PlayerData.RUN)
		{
			Movement movement = playerData.Movement;
			// && binds tighter than ||, so this flips when moving right (x >= 0) while mirrored
			// (scale.x <= 0), or moving left while unmirrored. For example, direction.x = -1 with
			// scale.x = 1 gives scale.x = -1.
			if(movement.direction.x >= 0.0f && transform.localScale.x <= 0.0f || (movement.direction.x < 0.0f && transform.localScale.x > 0.0f))
			{
				Vector3 scale = gameObject.transform.localScale;
				scale.x *= -1.0f;
				gameObject.transform.localScale = scale;
			}
		}
	}

	public void Play(string animationName, float fadeTime, PlayMode playMode)
	{
		animation.CrossFade(animationName, fadeTime, playMode);
	}

	public void Land()
	{
		// Fades the land clip in at once (fade time 0) to weight 0.4 on top of whatever is
		// playing; WaitAndRemoveBlend fades it out again.
		animation.Blend(landAnimationName, 0.4f, 0);
		StartCoroutine(WaitAndRemoveBlend());
	}

	public void Shrug()
	{
		// StopSameLayer stops only clips on the shrug layer, which InitAnimationStates puts one
		// above the idle layer, so the idle clip keeps playing beneath.
		animation.CrossFade("shrug-right", 0.25f, PlayMode.StopSameLayer);
	}

	/**
	 * State change handlers
	 */
	private void OnStateChange(int state)
	{
		Vector3 scale = gameObject.transform.localScale;
		// Making x positive resets the facing to the right before each state handler runs, and
		// keeps the size. For example, -2 becomes 2.
		scale.x = Mathf.Abs(scale.x);
		gameObject.transform.localScale = scale;

		// Values with no case, such as the death states, only reset the facing and leave the
		// current clip playing.
		switch(state)
		{
			case PlayerData.FALL:
				OnFall();
				break;
			case PlayerData.IDLE:
				OnIdle();
				break;
			case PlayerData.JUMP:
				OnJump();
				break;
			case PlayerData.RUN:
				OnRun();
				break;
			case PlayerData.BALLOON:
				OnBalloon();
				break;
			case PlayerData.GRAPPLING_HOOK:
				OnGrapplingHook();
				break;
			case PlayerData.CLIMB_OFF:
				OnClimbOff();
				break;
			case PlayerData.CLIMB_LOW:
				OnClimbLow();
				break;
			case PlayerData.CLIMB_HIGH:
				OnClimbHigh();
				break;
			case PlayerData.PUSH_PULL:
				OnPushPull();
				break;
			case PlayerData.CAMOUFLAGE:
				OnCamouflage();
				break;
			case PlayerData.PROPULSION:
				break;
		}
	}

	private void OnPropulsion()
	{
		animation.CrossFade("rocket-fly", 0.25f, PlayMode.StopAll);
	}

	private void OnCamouflage()
	{
		// Random.Range with int arguments excludes the upper bound, so this picks statue-1 or
		// statue-2.
		string animationName = "statue-" + Random.Range(1, 3);
		animation.CrossFade(animationName, 0.25f, PlayMode.StopAll);
	}

	private void OnFall()
	{
		animation.CrossFade(fallAnimationName, 0.25f, PlayMode.StopAll);
	}

	public void OnIdle()
	{
		string animationName = "idle-";
		// Gives 0, 1 or 2, mapped to the suffix a, b or c.
		int offset = Random.Range(0, 3);
		animationName += offset == 0 ? "a" : offset == 1 ? "b" : "c";
		// OnStateChange has just made scale.x positive, so multiplying by -1 when moving left
		// mirrors the model; moving right or standing still (x = 0) keeps it facing right.
		float direction = (playerData.Movement.direction.x >= 0.0f) ? 1 : -1;
		Vector3 scale = gameObject.transform.localScale;
		scale.x *= direction;
		gameObject.transform.localScale = scale;
		animation.CrossFade(animationName, 0.25f, PlayMode.StopSameLayer);
	}

	private void OnPushPull()
	{
		animation.CrossFade("push-idle", 0.1f, PlayMode.StopAll);
	}

	private void OnJump()
	{
		animation.CrossFade(fallAnimationName, 0.2f, PlayMode.StopAll);
	}

	private void OnRun()
	{
		animation.CrossFade(runAnimationName, 0.10f, PlayMode.StopAll);
	}

	private void OnBalloon()
	{
		animation.CrossFade(balloonAnimationName, 0.25f, PlayMode.StopAll);
	}

	private void OnGrapplingHook()
	{
		animation.CrossFade("grappling-gun-pullout", 0.25f, PlayMode.StopAll);
	}

	private void OnClimbOff()
	{
		animation.CrossFade("climb-off", 0.2f, PlayMode.StopAll);
	}

	private void OnClimbLow()
	{
		animation.CrossFade("climb-low", 0.25f, PlayMode.StopAll);
	}

	private void OnClimbHigh()
	{
		animation.CrossFade("climb-high", 0.25f, PlayMode.StopAll);
	}

	private void InitAnimationStates()
	{
		// animation[name] returns each clip's AnimationState; a name missing from the component
		// gives null, and the assignments that follow would throw.
		run = animation[runAnimationName];
		run.speed = runAnimationSpeed;
		run.wrapMode = runAnimationWrapMode;
		run.layer = runAnimationLayer;
		run.blendMode = AnimationBlendMode.Blend;

		jump = animation[jumpAnimationName];
		jump.speed = jumpAnimationSpeed;
		jump.wrapMode = jumpAnimationWrapMode;
		jump.layer = jumpAnimationLayer;
		jump.blendMode = AnimationBlendMode.Blend;

		// Only the layer is set for land; its speed and wrap mode stay as the clip has them.
		land = animation[landAnimationName];
		land.layer = landAnimationLayer;

		fall = animation[fallAnimationName];
		fall.speed = fallAnimationSpeed;
		fall.wrapMode = fallAnimationWrapMode;
		fall.layer = fallAnimationLayer;
		fall.blendMode = AnimationBlendMode.Blend;

		balloon = animation[balloonAnimationName];
		balloon.speed = balloonAnimationSpeed;
		balloon.wrapMode = balloonAnimationWrapMode;
		balloon.layer = balloonAnimationLayer;
		balloon.blendMode = AnimationBlendMode.Blend;

		// Both shrug clips sit one layer above the idle clips, so a shrug takes weight over idle
		// while it plays. The idle field is reused for each lookup.
		idle = animation["shrug-left"]; idle.layer = idleAnimationLayer + 1;
		idle = animation["shrug-right"]; idle.layer = idleAnimationLayer + 1;

		// These three variants are the clips OnIdle picks among, so they share the idle wrap mode
		// and layer.
		idle = animation["idle-a"];
		idle.wrapMode = idleAnimationWrapMode;
		idle.layer = idleAnimationLayer;

		idle = animation["idle-b"];
		idle.wrapMode = idleAnimationWrapMode;
		idle.layer = idleAnimationLayer;

		idle = animation["idle-c"];
		idle.wrapMode = idleAnimationWrapMode;
		idle.layer = idleAnimationLayer;

		idle = animation[idleAnimationName];
		idle.wrapMode = idleAnimationWrapMode;
		idle.layer = idleAnimationLayer;

		// SyncLayer keeps the clips on each listed layer in step with each other; an empty array
		// syncs nothing.
		foreach(int layer in layersToSync)
		{
			animation.SyncLayer(layer);
		}
	}

	private IEnumerator WaitAndRemoveBlend()
	{
		// After 0.3 seconds, fades the land clip's weight to 0 over 0.25 seconds.
		yield return new WaitForSeconds(0.3f);
		animation.Blend(landAnimationName, 0, 0.25f);
	}

	private IEnumerator WaitAndStopLand(string name)
	{
		if(!animation.IsPlaying("land"))
		{
			yield break;
		}

		yield return new WaitForSeconds(0.3f);

		if(!animation.IsPlaying("land"))
		{ 
			yield break;
		}

		animation.CrossFade(name, 0.25f, PlayMode.StopAll);
	}
}
