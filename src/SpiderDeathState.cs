/*
 * Marks the player dead and locks the state. It turns off collision and gravity, records the death
 * with its position, time and the state at death, and plays the flailing animation if airborne.
 */
using UnityEngine;

public class SpiderDeathState : BasePlayerState {

    #region Vars    

    private LineRenderer lineRenderer;

    private Vector3 spiderStartPosition;

    private bool isFalling;
    #endregion


    protected override void OnEnter() {
                
        data.IsDead = true;
        data.IsStateLocked = true;

        data.gameObject.collider.enabled = false;
        data.gameObject.rigidbody.useGravity = false;

        GameData.Instance.Statistics.OnDeath(DeathVO.Create(BaseStatisticVO.Item.Spider, Application.loadedLevel, transform.position, Time.timeSinceLevelLoad, data.State));
        
        CheckForGroundedness();

        // The state is locked here, so it takes no further changes.
        if (!data.Movement.isGrounded && !isFalling) {
            data.gameObject.animation.CrossFade("death-above-flailing", 0.25f, PlayMode.StopAll);   

        }else {
            data.gameObject.animation.CrossFade("death-above", 0.25f, PlayMode.StopAll);   
        }
    }


    protected override void OnExit() {

    }

    
    public override void Update() {

    }
}
