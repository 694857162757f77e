using UnityEngine;

/// <summary>
/// The player caught by a boss: locked and out of physics while the boss carries him off, and the
/// boss's retreat restarts the level. IsDead stays unset: the boss disables itself once the player
/// is dead, which would stop the carry-off before it restarts the level.
/// </summary>
public class BossDeathState : BasePlayerState {

    protected override void OnEnter() {

        data.IsStateLocked = true;

        data.gameObject.collider.enabled = false;
        data.gameObject.rigidbody.useGravity = false;
        data.gameObject.rigidbody.velocity = Vector3.zero;

        GameData.Instance.Statistics.OnDeath(DeathVO.Create(BaseStatisticVO.Item.Boss, Application.loadedLevel, transform.position, Time.timeSinceLevelLoad, data.State));
    }

    public override void Update() {

    }
}
