/*
 * Runs a cactus enemy that shoots pooled spines in a repeating cycle. While inactive, Update waits
 * for the collider to enter the camera's activation area. Activation counts down one second, plays
 * Attack and fires one spine on the clip's first event. When the clip ends it plays Idle, waits
 * pauseDuration and resets to inactive, after which the activation check starts again. While
 * active, leaving view resets or destroys the cactus, depending on resetOffScreen and
 * destroyOnExitScreen.
 */
using UnityEngine;
using System.Collections;

public class Cactus : IEnemy
{
	public bool destroyOnExitScreen = true;
	public bool resetOffScreen;

	public GameObject spine;
	public tk2dAnimatedSprite spriteAnimation;
	public float pauseDuration = 1f;
	public int poolSize = 4;
    
    private float animationDuration = 1f;
	private float animationDelay;
    private bool isActive;
    private bool isInActivationArea;
    private float onScreenDuration;
    private System.Collections.Generic.List<GameObject> spinePool = new System.Collections.Generic.List<GameObject>();

    public EntityData data;

    private BaseEntityState cachedState;
    protected BaseEntityState currentState;

	private int spinePoolIndex;
	
	/// <summary>
	/// Hands out pool entries round robin: with four spines the index runs 0, 1, 2, 3 and wraps to
	/// 0, so a fifth shot reuses the first spine. Needs the non-empty pool built in Start.
	/// </summary>
	private GameObject GetSpineFromPool()
	{
	    GameObject spine = spinePool[spinePoolIndex];

	    spinePoolIndex = spinePoolIndex < (spinePool.Count - 1) ? ++spinePoolIndex : 0;
	    
	    return spine;
	}

    public void setActive(bool val)
    {
        // Ends a wind-up or pause still running, so cycles never overlap or run while inactive.
        StopAllCoroutines();
        isActive = val;

        if (val)
        {
        	data.State = (int)EnemyState.Idle;
            StartCoroutine(PlayAndWaitForAnimation());
        }
        else
        {
        	// Wait is used here only as the inactive state id.
        	data.State = (int)EnemyState.Wait;
        }
    }

    void Start()
    {
        // The template itself stays inactive and only supplies the position and rotation that
        // every fired spine is copied from.
        if (spine != null)
        {
        	spine.SetActive(false);
        	for (int i = 0; i < poolSize; i++)
        	{
				GameObject spineObj = Instantiate(spine, spine.transform.position, spine.transform.rotation) as GameObject;
				spineObj.SetActive(false);
				spinePool.Add(spineObj);
        	}
        }
    }
    
    void Update()
    {
        if (!isActive)
        {
        	CheckForActivation();
		}
		else
		{
			// resetOffScreen wins when both flags are set; with neither set, the cactus stays
			// active off screen.
			if (resetOffScreen)
			{
				CheckForReset();
			}
			else if (destroyOnExitScreen)
			{
	        	CheckForDestruction();
	        }
        }
    }

    private void CheckForActivation()
    {
        if (!isInActivationArea)
        {
        	// Stays true once seen until Reset clears it, so leaving the area afterwards does not
        	// stop the delay count.
        	isInActivationArea = SideScrollingCamera.IsInActivationArea(collider);
        }
        
		if (!isInActivationArea)
        {
            return;
        }

        // onScreenDuration is never cleared, so after it first reaches animationDelay every later
        // check activates at once.
        onScreenDuration += Time.deltaTime;
        if (onScreenDuration >= animationDelay)
        {
            setActive(true);
        }
    }

	private void CheckForDestruction()
	{
		if (!SideScrollingCamera.IsVisible(collider, true))
		{
			Destroy(gameObject);
		}
	}

	private void CheckForReset()
	{
		if (!SideScrollingCamera.IsVisible(collider, true))
		{
			Reset();
		}
	}

	private void Reset()
	{
		// Deactivating also stops the running wind-up or pause.
		setActive(false);
		
		isInActivationArea = false;

        gameObject.layer = CollisionLayer.Enemy;
	}

	private void Fire()
	{
		if (spine != null)
		{
			// Both callbacks are assigned on every shot because each handler clears its own
			// callback after running.
			spriteAnimation.animationEventDelegate = HandleSpriteAnimationEvent;
			spriteAnimation.animationCompleteDelegate = HandleSpriteAnimationComplete;
			spriteAnimation.Play("Attack");

			data.State = (int)EnemyState.Attack;
		}
	}
	
	private void HandleSpriteAnimationEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if (spine != null)
		{
			GameObject spineObj = GetSpineFromPool();
			spineObj.transform.position = spine.transform.position;
			spineObj.transform.rotation = spine.transform.rotation;
			spineObj.SetActive(true);
			spineObj.layer = LayerMask.NameToLayer("Enemy");
			// Cleared after the first event, so one Attack play launches only one spine.
			spriteAnimation.animationEventDelegate = null;
		}
	}
	
	private void HandleSpriteAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
	{
		data.State = (int)EnemyState.Idle;
    	spriteAnimation.animationCompleteDelegate = null;
		spriteAnimation.Play("Idle");
		
		StartCoroutine(PauseDuration());
	}

	IEnumerator PlayAndWaitForAnimation()
	{
		// Counts down by frame time, so with the 1 s duration at 60 fps, Fire runs after about 60
		// frames.
		float timer = animationDuration;

		while (timer > 0)
		{	
			timer -= Time.deltaTime;
			yield return null;
		}

		Fire();
	}
	
	IEnumerator PauseDuration()
	{
		float timer = pauseDuration;

		while (timer > 0)
		{	
			timer -= Time.deltaTime;
			yield return null;
		}

		Reset();
	}

	public override void OnHitByPlayer(PlayerController player)
	{
	}
	
	public override void OnHitPlayer(PlayerController player)
	{
	}

	public void OnCollisionEnter(Collision collision)
	{
	    // Only objects tagged Player are hurt, and this cactus's data is passed as the attacker.
	    if (collision.gameObject.tag == "Player")
	    {
            var playerController = collision.gameObject.GetComponentInChildren<PlayerController>();
            if (playerController != null)
            {
                playerController.OnHitByEnemy(data);
            }
	    }
	}

	public void OnDeathCollisionEnter(Collider trigger)
	{
		// Both death handlers explode through PuffExplosion when one is attached and otherwise
		// destroy the object.
		var puffExplosion = GetComponent<PuffExplosion>();

		if (puffExplosion != null)
		{
			puffExplosion.ExplodeImmediately();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void OnDeathTriggerEnter(Collider trigger)
	{
		var puffExplosion = GetComponent<PuffExplosion>();

		if (puffExplosion != null)
		{
			puffExplosion.ExplodeImmediately();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
