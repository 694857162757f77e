using LANROTO.PathFinding;
using UnityEngine;


/// <summary>
/// Waits after a stomp until the player is grounded, then reports Idle.
/// </summary>
public class StompState : BasePlayerState {

    #region Construction

    public StompState() : base() {
    }

    #endregion


    #region Overrides

    protected override void OnEnter() {

    }


    protected override void OnExit() {

    }


    public override void Update() {


        // The base Update is skipped on purpose so the previous state is kept until landing.
        if (data.Movement.isGrounded) {

            // let stop state say player is idleing - as a kind of success message - that's why we set the state in here
            // normally, BasePlayerState would set the state to idle if the movement is not grounded
            data.State = PlayerData.IDLE;
            return;
        }

        // we don't do a call to the base update here, because we want to call it
        // once the stomping is done - to remember the prevState and not overwrite it
        // by overwriting the state to idle in stop() - but the needs to be an exit initiated

    }

    #endregion
}
