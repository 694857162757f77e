/*
 * Runs the level's opening walk-in. The player starts 2.5 units forward on z, faces Vector3.back
 * and is tweened back to its start over 1.1 s while the run clip plays. Control then passes to
 * Run.
 */
using System.Collections;
using UnityEngine;

public class EnterSceneState : BasePlayerState
{
    #region Member variables /////////////////////////////////////////////////////////////////
    
    private GameObject spider;
    private LineRenderer lineRenderer;
    private Vector3 spiderStartPosition;
    
    #endregion

    #region FSM callbacks //////////////////////////////////////////////////////////////////

    protected override void OnEnter()
    {
        controller.StartCoroutine(DoSequence());
    }

    protected override void OnExit()
    {
    }

    public override void Update()
    {
    }
    #endregion
    
    #region Start Sequence /////////////////////////////////////////////////////////////////

    private IEnumerator DoSequence()
    {
        EntityData.SendNotification((int)EntityAction.PlayerStep);

        gameObject.animation.Play("run", PlayMode.StopAll);
        transform.rotation = Quaternion.LookRotation(Vector3.back);
        Vector3 cachedPosition = transform.position;
        transform.position += Vector3.forward * 2.5f;

        float tweenTime = 1.1f;
        // Quart in-out tween back to the cached start position, lasting tweenTime.
        transform.positionTo(tweenTime, cachedPosition, EaseType.QuartInOut, false);
        
        // Waits for the position tween to finish before handing control to Run, unless the state
        // was left meanwhile.
        yield return new WaitForSeconds(tweenTime);
        
        if (Entered)
        {
            data.State = (int)PlayerState.Run;
        }
    }
    #endregion
}
