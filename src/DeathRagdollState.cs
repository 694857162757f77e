/*
 * Handles the ragdoll death. On entry it marks the player dead, locks state changes, activates the
 * ragdoll, hides every child renderer and turns off the magnet if there is one. Update then
 * reloads the current level with the death transition once the timeout has passed.
 */
using UnityEngine;

public class DeathRagdollState : BasePlayerState
{
    #region Member Variables

    private float elapsedTime = 0;
    private float timeout = 2;
    private bool hasCalledLoad = false;
    
    #endregion

    #region @see BasePlayerState

    protected override void OnEnter()
    {
        data.IsDead = true;
        data.IsStateLocked = true;

        controller.ActivateRagdoll();

        hasCalledLoad = false;
        
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in renderers)
        {
            r.enabled = false;
        }
        
        PlayerMagnet magnet = gameObject.GetComponent<PlayerMagnet>();
        if (magnet != null)
        {
            magnet.SetActive(false);    
        }
    }

    public override void Update()
    {
        elapsedTime += Time.deltaTime;

        // Loads once elapsedTime exceeds 2 s; hasCalledLoad stops later frames from loading again.
        if (elapsedTime > timeout && !hasCalledLoad)
        {
            GameData.Instance.SceneTransition.LoadScene(Application.loadedLevel, "death");
            hasCalledLoad = true;
        }
    }

    #endregion
}
