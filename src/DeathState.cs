/*
 * Plays a death animation and then, by default, reloads the level. OnEnter turns off the magnet,
 * locks state changes, marks the player dead, moves it to the Enemy layer and plays
 * animationToPlay through the animation controller. It also starts a wait coroutine, while Update
 * keeps turning the player toward lookDirection. Subclasses set the clip and the direction before
 * calling this OnEnter.
 */
using System.Collections;
using UnityEngine;

public class DeathState : BasePlayerState
{
    #region Member Variables

    public string animationToPlay = "death-forward";
    public Vector3 lookDirection = Vector3.back;
    public bool restartLevelOnAnimationComplete = true;
    
    protected Transform playerRoot;

    #endregion

    #region @see BasePlayerState Implementation

    protected override void OnEnter()
    {
        playerRoot = gameObject.transform.Find("Main/FKSystem/CenterExtra_M/Center_M/Root_M");
        
        if (data.IsMagnetActive)
        {
            data.IsMagnetActive = false;    
        }
        
        data.IsStateLocked = true;
        data.IsDead = true;
        
        gameObject.layer = CollisionLayer.Enemy;

        PlayerAnimationController pac = gameObject.GetComponent<PlayerAnimationController>();

        if (pac != null)
        {
            pac.Play(animationToPlay, 0.2f, PlayMode.StopAll);
        }
        
        controller.StartCoroutine(WaitForAnimationComplete(animationToPlay));
    }

    public override void Update()
    {
        // The turn rate per frame is frame time times rotationSmoothing.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookDirection), Time.deltaTime * movement.rotationSmoothing);
    }

    #endregion

    #region Member Methods

    private IEnumerator WaitForAnimationComplete(string name)
    {
        yield return null;
        
        // After a one-frame wait, ends when the clip stops or the root bone's renderer is not
        // visible.
        while (gameObject.animation.IsPlaying(name) && playerRoot.gameObject.renderer.isVisible)
        {
            yield return null;
        }

        OnAnimationComplete();
    }
    
    protected virtual void OnAnimationComplete()
    {
        // Subclasses or the public flag can skip the reload.
        if (restartLevelOnAnimationComplete)
        {
            GameData.Instance.SceneTransition.LoadScene(Application.loadedLevel, "death");
        }
    }
    #endregion
}
