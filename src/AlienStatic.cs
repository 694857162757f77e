/*
 * A stationary alien that waits until its collider reaches the camera's activation area and then
 * runs attack cycles. Each cycle is a wind-up, the Attack clip, a pooled spine fired on the clip's
 * animation event, and a pause, after which the alien resets to inactive. setActive is the switch
 * between waiting and cycling: it stops running coroutines and sets the EntityData state. Once
 * active, leaving the screen resets or destroys the alien, depending on two flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AlienStatic : IEnemy
{
    public GameObject spine;
	public float pauseDuration = 1f;
	public bool destroyOnExitScreen = true;
	public int poolSize = 4;
	public bool resetOffScreen = false;
	int spinePoolIndex = 0;
	List<GameObject> spinePool = new List<GameObject>();
	/// <summary>
	/// Not public, so Unity does not serialise it; the wind-up stays at one second.
	/// </summary>
	float animationDuration = 1f;
	public tk2dAnimatedSprite spriteAnimation;
	private bool isActive;
	private bool isInActivationArea;
	/// <summary>
	/// Accumulates only while inside the activation area and is never cleared here, so with
	/// animationDelay at 0, activation happens on the first frame inside the area.
	/// </summary>
	float onScreenDuration = 0f;
	float animationDelay = 0f;
	
	public EntityData data;
	
    private BaseEntityState cachedState;
    protected BaseEntityState currentState;
		
	#region Helpers
	
	private GameObject GetSpineFromPool()
	{
		GameObject spine = spinePool[spinePoolIndex];
		spinePoolIndex = spinePoolIndex < spinePool.Count-1 ? spinePoolIndex+1 : 0;
		return spine;
	}
	
	public void setActive(bool val)
	{
		// Ends a wind-up or pause still running, so cycles never overlap or run while inactive.
		StopAllCoroutines();
		isActive = val;
		if(val)
		{
			// Activating starts the wind-up from idle; deactivating parks the entity in the wait
			// state.
			data.State = (int)EnemyState.Idle;
			StartCoroutine(PlayAndWaitForAnimation());
		}
		else
		{
			data.State = (int)EnemyState.Wait;
		}
	}
	
	#endregion
	
	#region Unity Events
	
	void Start()
	{
        if (this.spine != null)
        {
            this.spine.SetActive(false);
			for(int i = 0; i < poolSize; i++)
			{
				GameObject spine = Instantiate(this.spine, this.spine.transform.position, this.spine.transform.rotation) as GameObject;
				spine.SetActive(false);
				spinePool.Add(spine);
			}
        }
	}
	
	/// <summary>
	/// An inactive alien waits for activation; once active, leaving the screen resets it when
	/// resetOffScreen is set, else destroys it when destroyOnExitScreen is set.
	/// </summary>
	void Update()
	{
		if(!isActive)
		{
			CheckForActivation();
		}
		else if(resetOffScreen)
		{
			CheckForReset();
		}
		else if(destroyOnExitScreen)
		{
			CheckForDestruction();
		}

	}
	
	
	#endregion
	
	#region Utility
	
	private void CheckForActivation()
	{
		
		if(!isInActivationArea)
		{
			// Once this latches true, the area test is skipped until Reset clears it.
			isInActivationArea = (SideScrollingCamera.IsInActivationArea(this.collider));
		}
		
		if(!isInActivationArea)
		{
			return;
		}
		onScreenDuration+= Time.deltaTime;
		if(onScreenDuration >= animationDelay)
		{
			setActive(true);
		}
	}

    private void CheckForDestruction()
    {
        if (!SideScrollingCamera.IsVisible(this.collider, true))
        {
            Destroy(this.gameObject);
        }
    }
	
	private void CheckForReset()
	{
        if (!SideScrollingCamera.IsVisible(this.collider, true))
        {
			Reset();
        }
	}
	
	/// <summary>
	/// This also re-arms activation. If the collider is still in the area, the next
	/// CheckForActivation calls setActive(true) at once, so an alien that stays on screen fires
	/// once per wind-up, clip and pause cycle.
	/// </summary>
	private void Reset()
	{
		setActive(false);
		isInActivationArea = false;
		gameObject.layer = CollisionLayer.Enemy;
	}

    private void Fire()
    {
		
        if (this.spine != null)
        {
			// Both callbacks are set before Play, so the clip's event and its completion reach
			// this object. With no template, the wind-up ends with no attack and no pause or reset
			// follows.
			this.spriteAnimation.animationEventDelegate = HandleSpriteAnimationEvent;
			this.spriteAnimation.animationCompleteDelegate = HandleSpriteAnimationComplete;
			this.spriteAnimation.Play("Attack");
			this.data.State = (int)EnemyState.Attack;
        }
    }
	
	void HandleSpriteAnimationEvent (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
        if (this.spine != null)
        {
			GameObject spine = GetSpineFromPool();
            spine.transform.position = this.spine.transform.position;
            spine.transform.rotation = this.spine.transform.rotation;
            spine.SetActive(true);
			spine.layer = LayerMask.NameToLayer("Enemy");
			// Cleared after the first spawn, so further event frames in this clip spawn nothing.
			this.spriteAnimation.animationEventDelegate = null;
        }
	}

	void HandleSpriteAnimationComplete (tk2dAnimatedSprite sprite, int clipId)
	{
		this.data.State = (int)EnemyState.Idle;
		this.spriteAnimation.animationCompleteDelegate = null;
		this.spriteAnimation.Play("Idle");
		// Pause then Reset close the cycle; setActive stops this coroutine if the alien is reset
		// or reactivated first.
		this.StartCoroutine(PauseDuration());
	}
	#endregion
		
	#region Coroutines

	IEnumerator PlayAndWaitForAnimation()
	{
		// delay the attack by the duration of the animation
		float timer = animationDuration;
		// Counts down by frame time: 1 second at 60 fps is about 60 frames.
		while(timer > 0)
		{
			timer-= Time.deltaTime;
			yield return null;
		}
		Fire();
	}
	
	IEnumerator PauseDuration()
	{
		float timer = pauseDuration;
		while(timer > 0)
		{
			timer-= Time.deltaTime;
			yield return null;
		}
		Reset();
	}
	#endregion

	#region Overridden Methods
    
    public override void OnHitByPlayer(PlayerController player)
    {
		
    }
    public override void OnHitPlayer(PlayerController player)
    {
		
    }
	
	public void OnCollisionEnter (Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			PlayerController player = collision.gameObject.GetComponentInChildren<PlayerController>();
			if(player != null)
			{
				player.OnHitByEnemy(this.data);
			}
		}
	}
	
	public void OnDeathTriggerEnter(Collider trigger)
	{
        PuffExplosion puffExplosion = this.GetComponent<PuffExplosion>();
        if (puffExplosion != null)
        {
            puffExplosion.ExplodeImmediately();
        }
        else
        {
		    Destroy (this.gameObject);
        }
	}
    public void OnDeathCollisionEnter(Collider trigger)
    {
        PuffExplosion puffExplosion = this.GetComponent<PuffExplosion>();
        if (puffExplosion != null)
        {
            puffExplosion.ExplodeImmediately();
        }
        else
        {
            Destroy (this.gameObject);
        }
    }
    #endregion
    #region Checkpoint Events
    public void RespawnAfterTeleport()
    {
        setActive(true);
    }
	#endregion
}
