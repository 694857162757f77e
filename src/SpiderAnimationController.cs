/*
 * Drives the spider model's legacy Animation component from the entity's numeric state. On start
 * it subscribes to state changes and replays the current state once. On each change it clears the
 * facing and then crossfades to a clip chosen for that state. Facing is stored only in the sign of
 * localScale.x, so the change handler, the idle handler and the per-frame Run check all work by
 * flipping that sign.
 */
using UnityEngine;

public class SpiderAnimationController : MonoBehaviour
{

    // Use this for initialization

    void Start()
    {
        // Stops any clip that plays automatically, before the first state's clip is chosen.
        animation.Stop();
        enemyData = this.gameObject.GetComponent<EntityData>();

        enemyData.StateChange += OnStateChange;

        if (!enemyData.State.Equals(null))
        {
            // Applies the state held at start, because the subscription alone only catches later
            // changes.
            OnStateChange(enemyData.State);
        }
    }

    void OnDestroy()
    {
        // Unsubscribes so that the entity's event no longer calls into this destroyed component.
        enemyData.StateChange -= OnStateChange;
    }

    // Update is called once per frame
    void Update()
    {
        int state = enemyData.State;
        if (state == (int)EnemyState.Run)
        {
            Movement movement = enemyData.Movement;
            // Flips the scale when its sign disagrees with the x direction. For example,
            // direction.x -2 with scale.x 1.5 gives -1.5. Direction.x 0 counts as facing right, so
            // a scale of -1.5 becomes 1.5.
            if (movement.direction.x >= 0 && transform.localScale.x <= 0 || movement.direction.x < 0 && transform.localScale.x > 0)
            {
                Vector3 tempVec = gameObject.transform.localScale;
                tempVec.x = tempVec.x * -1;
                gameObject.transform.localScale = tempVec;
            }
        }
    }

    public int[] layersToSync;

    public void Play(string animationName, float fadeTime, PlayMode playMode)
    {
        // Lets other code crossfade any clip by name with its own fade time and play mode.
        animation.CrossFade(animationName, fadeTime, playMode);
    }

    private void OnStateChange(int state)
    {
        Vector3 tempVec = gameObject.transform.localScale;
        // Making x positive resets the facing to the right before each state handler runs, and
        // keeps the size. For example, -1.5 becomes 1.5.
        tempVec.x = Mathf.Abs(tempVec.x);
        gameObject.transform.localScale = tempVec;

        // AttackRetreat chooses no clip and leaves the current one playing. Values that are not
        // listed, such as Wait, do the same.
        switch (state)
        {
            case (int)EnemyState.Idle:
                OnIdle();
                break;
            case (int)EnemyState.Land:
                OnLand();
                break;
            case (int)EnemyState.Run:
                OnRun();
                break;
            case (int)EnemyState.Walk:
                OnWalk();
                break;
            case (int)EnemyState.Climb:
                OnClimb();
                break;
            case (int)EnemyState.ClimbOff:
                OnClimbOff();
                break;
            case (int)EnemyState.Attack:
                OnAttack();
                break;
            case (int)EnemyState.Threat:
                OnThreat();
                break;
            case (int)EnemyState.Enter:
                OnEnter();
                break;
            case (int)EnemyState.AttackRetreat:
                break;
            case (int)EnemyState.AnticipateRetreat:
                OnAnticipateRetreat();
                break;
            case (int)EnemyState.Disabled:
                OnDisabled();
                break;
        }
    }
    #region EVENT HANDLERS

    private void OnFall()
    {
        animation.CrossFade("fall", 0.25f, PlayMode.StopAll);
    }

    private void OnAnticipateRetreat()
    {

        animation.CrossFade("web", 0.25f, PlayMode.StopAll);
    }
    private void OnRetreat()
    {
        animation.CrossFade("hang", 0.25f, PlayMode.StopAll);
    }
    private void OnThreat()
    {
        animation.CrossFade("hang", 0.25f, PlayMode.StopAll);
    }
    private void OnEnter()
    {
        animation.CrossFade("hang", 0.25f, PlayMode.StopAll);
    }
    private void OnLand()
    {
        animation.CrossFade("land", 0.25f, PlayMode.StopAll);
    }

    private void OnIdle()
    {
        // OnStateChange has just made x positive, so multiplying by the sign sets the facing. For
        // example, direction.x -0.3 gives -1, which turns a scale of 1.5 into -1.5.
        float directionX = enemyData.Movement.direction.x >= 0 ? 1 : -1;

        Vector3 tempVec = gameObject.transform.localScale;
        tempVec.x = tempVec.x * directionX;
        gameObject.transform.localScale = tempVec;

        // Idle reuses the walk clip, and StopAll halts clips on every layer.
        animation.CrossFade("walk", 0.1f, PlayMode.StopAll);
    }

    private void OnWalk()
    {
        // With no play mode given, the crossfade uses Unity's default, StopSameLayer, so clips on
        // other layers keep running.
        animation.CrossFade("walk", 0.1f);
    }

    private void OnAttack()
    {
        animation.CrossFade("attack", 0.2f);
    }

    private void OnDisabled()
    {
        animation.CrossFade("hang", 0.2f);
    }

    private void OnClimb()
    {
        
        animation.CrossFade("land", 0.1f);
    }

    private void OnClimbOff()
    {
        animation.CrossFade("land", 0.1f);
    }

    private void OnRun()
    {
        animation.CrossFade("walk", 0.1f);
    }
    #endregion

    #region EVENT LISTENERS
    public string idleAnimationName = "walk";
    public float idleAnimationSpeed = 1.0f;
    public WrapMode idleAnimationWrapMode = WrapMode.Loop;
    public int idleAnimationLayer = 1;
    private AnimationState run;
    public string runAnimationName = "walk";
    public float runAnimationSpeed = 1.0f;
    public WrapMode runAnimationWrapMode = WrapMode.Loop;
    public int runAnimationLayer = 1;
    private AnimationState jump;
    private EntityData enemyData;

    /// <summary>
    /// Copies the run clip's speed, wrap mode, layer and blend mode from the public fields, then
    /// syncs each listed layer so its clips stay in step. The clip named by runAnimationName must
    /// exist, and layersToSync must be set, for this to complete.
    /// </summary>
    private void InitAnimationStates()
    {
        // Set up animation state for running
        run = animation[runAnimationName];
        run.speed = runAnimationSpeed;
        run.wrapMode = runAnimationWrapMode;
        run.layer = runAnimationLayer;
        run.blendMode = AnimationBlendMode.Blend;
        foreach (int layer in layersToSync)
        {
            animation.SyncLayer(layer);
        }
    }
    #endregion
}
