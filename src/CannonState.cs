/*
 * Runs the player's cannon ride as a chain of tween and coroutine callbacks. OnEnter zooms the
 * camera out, makes the player kinematic and untouchable, and slides them under the muzzle while
 * the muzzle tweens upright. When that tween completes, EnterCannon plays the enter clip, and when
 * the clip ends the cannon is armed through OnAnimationComplete and CannonArmed. While armed, a
 * held finger aims muzzle and player at the pointer, and the contextual input lights the fuse; the
 * fuse shake calls Fire, whose recoil tween calls Launch to apply the impulse. After launch,
 * falling or any collision hands control to Fall, and OnExit undoes the cannon's rotation,
 * position and input hooks.
 */
using System.Collections;
using LANROTO.PathFinding;
using Easing;
using UnityEngine;

public class CannonState : BasePlayerState
{
    #region Member variables

    /// <summary>
    /// OnEnter reads this at once, so it must be assigned before the state is entered.
    /// </summary>
    public CannonData cannonData;

    protected float massOverride = 1;
    protected Vector3 lookDirection = Vector3.forward;
    /// <summary>
    /// Rigidbody mass saved in OnEnter and written back in OnExit.
    /// </summary>
    protected float cachedMass;
    /// <summary>
    /// Aim angle in degrees around z, taken from the pointer in CannonArmed and in each aiming
    /// frame.
    /// </summary>
    protected float currentRotation = 360;
    /// <summary>
    /// CannonArmed pushes the cannon one unit back on z; OnExit puts it back from this value.
    /// </summary>
    protected Vector3 cachedCannonPosition = Vector3.zero;

    /// <summary>
    /// Set by Launch; after that, a downward velocity or any collision switches to Fall.
    /// </summary>
    protected bool hasFired = false;
    /// <summary>
    /// True only between the FingerGestures down and up events, which are hooked once the cannon is
    /// armed.
    /// </summary>
    protected bool isAiming = false;
    /// <summary>
    /// Set in CannonArmed; gates both aiming and lighting the fuse.
    /// </summary>
    protected bool canRotate = false;
    protected bool fuseLit = false;
    
    protected Transform playerRoot;

    protected PlayerData playerData;
    
    /// <summary>
    /// Target of the walk into the cannon: OnEnter fills the muzzle's x, z of 0 and the player's
    /// own y, and EnterCannon then swaps in the muzzle's y.
    /// </summary>
    private Vector3 newPosition = Vector3.zero;

    protected ScrollingCameraTargetAttributes cameraTargetAttributes;
    /// <summary>
    /// Host component of the running zoom coroutine, kept so the next zoom can stop and destroy it.
    /// </summary>
    protected MonoBehaviour currentTween;
    protected float cachedOrthographicSize = 1;
    protected float cannonCameraOrthographicSize = 7;
    
    #endregion

    #region Base Player State Overrides

    protected override void OnEnter()
    {
        // Zooms out over two seconds; the first call also caches the current size for OnExit.
        SetCameraOrthographicSize(cannonCameraOrthographicSize, 2.0f);
        
        data.InputContextual.ShowInputContext(string.Empty);
        
        playerData = data;
        playerData.OnInventoryShow(false);
		
        path.RemoveAllNodes();

        gameObject.layer = CollisionLayer.Enemy; // untouchable while in cannon

        cachedCannonPosition = cannonData.transform.position;
        cachedMass = gameObject.rigidbody.mass;

        isAiming = false;
        canRotate = false;
        hasFired = false;
        fuseLit = false;
        // Physics stays off until Launch, so only tweens place the player meanwhile.
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
		
        // The muzzle straightens to zero rotation over armTime, and EnterCannon runs when that
        // tween completes.
        Go.to(cannonData.cannonMuzzle, cannonData.armTime, new TweenConfig().rotation(new Vector3(0, 0, 0), false).onComplete(EnterCannon));

        newPosition = cannonData.cannonMuzzle.transform.position;
        newPosition.z = 0;
        newPosition.y = transform.position.y;

        float distance = Vector3.Distance(newPosition, transform.position);
        // Walk time is a quarter of the distance, capped at 0.25 s: 0.4 units takes 0.1 s, 2 units
        // takes 0.25 s.
        float time = Mathf.Min(distance * 0.25f, 0.25f);
        gameObject.animation.CrossFade("idle", 0.25f, PlayMode.StopAll);
        Go.to(transform, time, new TweenConfig().position(newPosition, false));

        Quaternion r = Quaternion.LookRotation(lookDirection);
        Go.to(transform, time, new TweenConfig().rotation(r.eulerAngles, false));
    }

    protected override void OnExit()
    {
        SetCameraOrthographicSize(cachedOrthographicSize, 1.0f);
        
        //clean up stuff that will not be reset in the next CannonState
        float rotationToAdjust = cannonData.cannonMuzzle.rotation.eulerAngles.z - cannonData.OriginalRotation.z;

        // Euler z lies in 0..360, so a difference above 90 is turned up to 360 and anything else
        // is negated: muzzle at 300 from an original 0 gets +60, muzzle at 45 gets -45.
        if (rotationToAdjust > 90)
        {
            rotationToAdjust = 360 - rotationToAdjust;
        }
        else
        {
            rotationToAdjust *= -1;
        }
        Go.to(cannonData.cannonMuzzle, 1, new TweenConfig().rotation(new Vector3(0, 0, rotationToAdjust), true));

        rigidbody.mass = cachedMass;
        cannonData.transform.position = cachedCannonPosition;
        FingerGestures.OnFingerDown -= HandleFingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp -= HandleFingerGesturesOnFingerUp;
        controller.ResetPhysicsMaterial();

        isAiming = false;
        canRotate = false;
        hasFired = false;
        fuseLit = false;
        gameObject.layer = CollisionLayer.Player;
        data.InputContextual.ShowInputContext(string.Empty);

        base.OnExit();
    }

    public override void FixedUpdate()
    {
    }
    
    #endregion
    
    public void EnterCannon(AbstractTween tween)
	{
		// Second step: rise to the muzzle's height in 0.2 s, keeping the x and z set in OnEnter.
		newPosition.y = cannonData.cannonMuzzle.transform.position.y;
        Go.to(transform, 0.2f, new TweenConfig().position(newPosition, false));

        playerRoot = gameObject.transform.Find("Main/FKSystem/CenterExtra_M/Center_M/Root_M");
        gameObject.animation.CrossFade("cannon-enter", 0.25f, PlayMode.StopAll);

        // Runs on the controller; it waits for the clip and then arms the cannon.
        controller.StartCoroutine(WaitForAnimationComplete("cannon-enter"));
    }

    public void CannonArmed()
    {
        Vector3 p = cannonData.transform.position;
        p.z -= 1;
        cannonData.transform.position = p;

        // The handlers are added only here, so touches do nothing before the cannon is armed.
        FingerGestures.OnFingerDown += HandleFingerGesturesOnFingerDown;
        FingerGestures.OnFingerUp += HandleFingerGesturesOnFingerUp;

        // Seeds currentRotation from the pointer's world position relative to the muzzle.
        Vector3 touchPos = SideScrollingCamera.GetActiveCamera().camera.ScreenToWorldPoint(Input.mousePosition);
        Quaternion r = Quaternion.LookRotation(cannonData.cannonMuzzle.position - touchPos, Vector3.forward);
        currentRotation = r.eulerAngles.z;

        gameObject.animation.CrossFade("cannon-idle", 0.25f, PlayMode.StopAll);
        canRotate = true;

        if (cannonData.fuse != null)
        {
            foreach (var light in cannonData.fuse)
            {
                light.Play();   
            }
        }
    }
    
    private IEnumerator WaitForAnimationComplete(string name)
    {
        // Skips one frame before the first IsPlaying check.
        yield return null;
        
        // Ends when the clip stops or the root bone's renderer is not visible, whichever comes
        // first.
        while (gameObject.animation.IsPlaying(name) && playerRoot.gameObject.renderer.isVisible)
        {
            yield return null;
        }
        
        OnAnimationComplete();
    }
    
    protected virtual void OnAnimationComplete()
    {
        CannonArmed();
        data.InputContextual.ShowInputContext("Fire");
    }
    
    public void LightFuse()
    {
        fuseLit = true;
        
        data.InputContextual.ShowInputContext(string.Empty);
        
        // Cannon and player shake together for fuseTime; only the cannon's tween calls Fire on
        // completion.
        Go.to(cannonData.gameObject.transform, 
              cannonData.fuseTime, 
              new TweenConfig().shake(new Vector3(0.1f, 0.1f, 0.1f), ShakeType.Position, 1, false).setEaseType(EaseType.SineIn).onComplete(Fire));
        
        Go.to(transform, 
              cannonData.fuseTime, 
              new TweenConfig().shake(new Vector3(0.1f, 0.1f, 0.1f), ShakeType.Position, 1, false).setEaseType(EaseType.SineIn));
    }
    
    protected void Fire(AbstractTween tween)
    {
        // A relative y scale of -0.2 over 0.2 s squashes the muzzle as recoil, and Launch adds the
        // 0.2 back.
        Go.to(cannonData.cannonMuzzle, 0.2f, new TweenConfig().scale(new Vector3(0, -0.2f, 0), true).setEaseType(EaseType.SineOut).onComplete(Launch));
        
        if (cannonData.particleSystems != null)
        {
            foreach (var ps in cannonData.particleSystems)
            {
                ps.Play();   
            }
        }
        if (cannonData.fuse != null)
        {
            foreach (var light in cannonData.fuse)
            {
                light.Stop();   
            }
        }
    }

    protected void Launch(AbstractTween tween)
    {
        Vector3 gravity = Physics.gravity;
        Go.to(cannonData.cannonMuzzle, 0.2f, new TweenConfig().scale(new Vector3(0, 0.2f, 0), true).setEaseType(EaseType.SineIn));
        // calculate force to simulate the player flying up
        // force = weight * drag
        // gravity is negative so reverse
        float force = gravity.y * -1 * rigidbody.drag * rigidbody.mass;
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;

        if (cannonData.particleSystems != null)
        {
            foreach (var ps in cannonData.particleSystems)
            {
                ps.Stop();   
            }
        }
        
        controller.ActivateSlipperyMaterial();
        // Example: gravity y -9.81, drag 1 and mass 2 give 19.62, which is multiplied by
        // explosionForce and applied as an impulse along the player's up, the direction aiming
        // rotated it to.
        rigidbody.AddForce(rigidbody.transform.up * (force * cannonData.explosionForce), ForceMode.Impulse);

        // The inventory is shown again only if it holds items.
        if (playerData.Inventory.Items.Count > 0)
        {
            playerData.OnInventoryShow(true);
        }
        hasFired = true;
    }

    public override void Update()
    {
        if (hasFired)
        {
            if (hasFired)
            {
                if (rigidbody.velocity.y < 0)
                {
                    playerData.State = (int)PlayerState.Fall;
                }
            }
        }
        
        if (isAiming && canRotate)
        {
            // The pointer is converted to world space, and the rotation looks from the pointer
            // toward the muzzle with forward as up.
            Vector3 touchPos = SideScrollingCamera.GetActiveCamera().camera.ScreenToWorldPoint(Input.mousePosition);
            Quaternion r = Quaternion.LookRotation(cannonData.cannonMuzzle.position - touchPos, Vector3.forward);
            r.x = 0;
            r.y = 0;
            currentRotation = r.eulerAngles.z;
            // Angles under 180 are clamped to 0..90 and the rest to 270..360: 120 becomes 90, 200
            // becomes 270.
            if (r.eulerAngles.z < 180)
            {
                r = Quaternion.Euler(new Vector3(0, 0, Mathf.Clamp(r.eulerAngles.z, 0, 90)));
            }
            else
            {
                r = Quaternion.Euler(new Vector3(0, 0, Mathf.Clamp(r.eulerAngles.z, 270, 360)));
            }

            // The slerp factor deltaTime / 0.2 is about 0.083 per frame at 60 fps.
            cannonData.cannonMuzzle.rotation = Quaternion.Slerp(cannonData.cannonMuzzle.rotation, r, Time.deltaTime / 0.2f);
            transform.rotation = Quaternion.Slerp(transform.rotation, r, Time.deltaTime / 0.2f);
        }
        
        if (data.IsContextualPressed && !fuseLit && canRotate)
        {
            LightFuse();
            fuseLit = true;
        }
    }

    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (hasFired)
        {
            playerData.State = (int)PlayerState.Fall;
        }
    }

    private void HandleFingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        isAiming = false;
    }

    private void HandleFingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        isAiming = true;
    }
    
    #region Camera

    protected void SetCameraOrthographicSize(float size, float duration)
    {
        // Looked up lazily, so the size cached here is the one from before the first zoom.
        if (cameraTargetAttributes == null)
        {
            cameraTargetAttributes = gameObject.GetComponent<ScrollingCameraTargetAttributes>();
            cachedOrthographicSize = cameraTargetAttributes.orthographicSize;
        }
        
        // Stops a zoom still running so two coroutines don't write the size at once.
        if (currentTween != null)
        {
            currentTween.StopAllCoroutines();
            Object.Destroy(currentTween);
        }

        // Each zoom gets a fresh CameraTweenHost that can be stopped and destroyed on its own.
        currentTween = gameObject.AddComponent<CameraTweenHost>();
        currentTween.StartCoroutine(TweenCameraOrthographicSize(size, duration, currentTween));
    }
    
    protected IEnumerator TweenCameraOrthographicSize(float targetSize, float duration, MonoBehaviour tweenControl)
    {
        float startSize = cameraTargetAttributes.orthographicSize;
        float time = 0;
        EaseFunction ease = new EaseFunction(Quad.EaseInOut);

        while (time < duration)
        {
            if (gameObject == null) { yield break; }
            
            time += Time.deltaTime;
            // Quad ease-in-out of the elapsed time from startSize toward targetSize over duration.
            cameraTargetAttributes.orthographicSize = ease(time, startSize, targetSize - startSize, duration);

            yield return null;
        }

        // The host removes itself once the zoom has finished.
        Object.Destroy(tweenControl);
    }

    #endregion
}
