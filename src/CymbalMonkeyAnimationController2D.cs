/*
 * Animation controller for the cymbal monkey whose lifecycle and handler overrides pass straight
 * through to EntityAnimationController2D.
 */
using UnityEngine;

public class CymbalMonkeyAnimationController2D : EntityAnimationController2D 
{
    public CymbalMonkeyAnimationController2D() : base()
    {
    }

    public override void Awake()
    {
        base.Awake();
    }
    
    protected override void AddEventHandlers()
    {
        base.AddEventHandlers();
    }

    protected override void RemoveEventHandlers()
    {
        base.RemoveEventHandlers();
    }

    protected override void OnSetAnimationState(int state)
    {
        // The state arrives as a plain int and is compared against EnemyState values cast to int.
        switch (state)
        {
            case (int)EnemyState.Walk:
                break;
            case (int)EnemyState.Alert:
                break;
            case (int)EnemyState.Run:
                break;
            case (int)EnemyState.Idle:
                break;
            default:
                break;
        }
    }
}
