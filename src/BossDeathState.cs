using UnityEngine;

public class BossDeathState : BasePlayerState {
}
