using UnityEngine;

public class CamouflageState : BasePlayerState {
}
