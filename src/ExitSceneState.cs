/*
 * Plays the level-end sequence at the scene's DoorEnd. OnEnter locks state changes, turns off the
 * magnet, moves the player to the Enemy layer, disables the camera target controller and explodes
 * every puffball. It also starts two coroutines on the controller: ZoomIn, which eases the camera
 * target in, and DoSequence. DoSequence walks the player to the door's x, dances when the level
 * earns a rating of 3, opens the door, walks three units into it and reports the level complete.
 * Rotate turns the player in place alongside these steps.
 */
using System.Collections;
using Easing;
using UnityEngine;

public class ExitSceneState : BasePlayerState
{
    #region Member variables /////////////////////////////////////////////////////////////////
    
    private GameObject spider;
    private LineRenderer lineRenderer;
    private Vector3 spiderStartPosition;
    private DoorEnd de;
    
    #endregion

    #region FSM callbacks //////////////////////////////////////////////////////////////////

    protected override void OnEnter()
    {
        data.IsStateLocked = true;

        if (data.IsMagnetActive)
        {
            data.IsMagnetActive = false;    
        }
        
        // DoSequence reads de without a null check, so a DoorEnd must be in the scene.
        de = Object.FindObjectOfType(typeof(DoorEnd)) as DoorEnd;
        gameObject.layer = CollisionLayer.Enemy;

        controller.StartCoroutine(DoSequence());

        PlayerCameraTargetController pctc = gameObject.GetComponent<PlayerCameraTargetController>();
        if (pctc != null)
        {
            pctc.enabled = false;
        }
        
        controller.StartCoroutine(ZoomIn());
        
        // explode all puffballs
        PuffExplosion[] puffs = Object.FindSceneObjectsOfType(typeof(PuffExplosion)) as PuffExplosion[];
        foreach (PuffExplosion puff in puffs)
        {
            puff.Explode();
        }
    }
    
    private IEnumerator ZoomIn()
    {
        float duration = 1.0f;
        // Without ScrollingCameraTargetAttributes the coroutine ends without zooming.
        ScrollingCameraTargetAttributes scta = gameObject.GetComponent<ScrollingCameraTargetAttributes>();

        if (scta != null)
        {
            float startSize = scta.orthographicSize;
            float startFramingX = scta.framing.x;
            float startFramingY = scta.framing.y;
            // Over 1 s the size eases to 4 and the framing to (0.5, 0.2) with quad ease-in-out.
            float targetSize = 4;
            float targetFramingX = 0.5f;
            float targetFramingY = 0.2f;
            float time = 0;
            EaseFunction ease = new EaseFunction(Quad.EaseInOut);

            while (time < duration)
            {
                time += Time.deltaTime;
                scta.orthographicSize = ease(time, startSize, targetSize - startSize, duration);
                scta.framing = new Vector2(ease(time, startFramingX, targetFramingX - startFramingX, duration),
                                           ease(time, startFramingY, targetFramingY - startFramingY, duration));

                yield return null;
            }
        }
    }
    
    protected override void OnExit()
    {
    }

    public override void Update()
    {
    }
    #endregion
    
    #region End Sequence /////////////////////////////////////////////////////////////////

    private IEnumerator DoSequence()
    {
        // Level time at the start of the exit, used both for the rating and for OnLevelComplete.
        float cachedTime = Time.timeSinceLevelLoad;
        PlayerAnimationController pac = gameObject.GetComponent<PlayerAnimationController>();
        pac.Play("run", 0.2f, PlayMode.StopAll);

        Vector3 doorDir = (de.transform.position.x > transform.position.x) ? Vector3.right : Vector3.left;
        controller.StartCoroutine(Rotate(doorDir, 0.2f));
        
        float tweenTime = 0.2f;
        // The target moves only on x, by exactly the gap to the door: player at x 2 with the door
        // at 5 moves +3 to 5.
        transform.positionTo(tweenTime, transform.position + doorDir * Mathf.Abs(de.transform.position.x - transform.position.x), EaseType.QuartInOut, false);

        yield return new WaitForSeconds(tweenTime);

        // dance!
        if (GameData.Instance.CalculateCogRatingForCurrentLevel(cachedTime) == 3)
        {
            pac.Play("idle", 0.2f, PlayMode.StopAll);
            controller.StartCoroutine(Rotate(Vector3.right, 0.2f));
            yield return new WaitForSeconds(0.1f);
            // The object named Music must exist and carry a StageMusicManager whenever the dance
            // plays.
            StageMusicManager musicManager = GameObject.Find("Music").GetComponent<StageMusicManager>();
            musicManager.FadeOut(0.0f, 0.2f, null);

            EntityData.SendNotification((int)EntityAction.VictoryDance);
            
            pac.Play("dance", 0.2f, PlayMode.StopAll);

            while (gameObject.animation.IsPlaying("dance"))
            {
                yield return null;
            }
            if (GameData.Instance.IsMusicOn)
            {
                musicManager.FadeIn(1, null);
            }
            
        }

        // The door opens after the dance, or at once when there is none.
        de.Open();

        EntityData.SendNotification((int)EntityAction.PlayerStep);

        controller.StartCoroutine(Rotate(Vector3.forward, 0.2f));
        
        pac.Play("idle", 0.2f, PlayMode.StopAll);

        yield return new WaitForSeconds(0.2f);
        
        pac.Play("run", 0.2f, PlayMode.StopAll);

        tweenTime = 1.0f;
        // Walks 3 units along +z over 1 s, into the door.
        transform.positionTo(tweenTime, transform.position + Vector3.forward * 3, EaseType.QuartInOut, false);
        
        yield return new WaitForSeconds(tweenTime);

        GameData.Instance.OnLevelComplete(cachedTime);
    }
    
    /// <summary>
    /// Eases each of the four quaternion components separately from start to target with quad
    /// ease-in-out over duration.
    /// </summary>
    private IEnumerator Rotate(Vector3 direction, float duration)
    {
        Quaternion startRotation = transform.rotation;
        Quaternion targetRotation = Quaternion.LookRotation(direction);
        Quaternion newRotation = Quaternion.identity;
        float time = 0;
        EaseFunction ease = new EaseFunction(Quad.EaseInOut);

        while (time < duration)
        {
            time += Time.deltaTime;
            newRotation.x = ease(time, startRotation.x, targetRotation.x - startRotation.x, duration);
            newRotation.y = ease(time, startRotation.y, targetRotation.y - startRotation.y, duration);
            newRotation.z = ease(time, startRotation.z, targetRotation.z - startRotation.z, duration);
            newRotation.w = ease(time, startRotation.w, targetRotation.w - startRotation.w, duration);
            transform.rotation = newRotation;
            yield return null;
        }
    }
    #endregion
}
