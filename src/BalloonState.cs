using UnityEngine;

public class BalloonState : BasePlayerState {
}
