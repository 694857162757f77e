using UnityEngine;

/// <summary>
/// Animation controller for the octopus whose lifecycle and handler overrides pass straight through
/// to EntityAnimationController2D.
/// </summary>
public class OctopusAnimationController2D : EntityAnimationController2D 
{
    public OctopusAnimationController2D() : base()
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
        // The state arrives as an int and is matched against EnemyState values cast to int.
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
