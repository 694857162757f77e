using UnityEngine;

public class AlienAnimationController2D : EntityAnimationController2D {

	#region Unity Events
	
	public override void Awake()
	{
		base.Awake();
	}
	
	#endregion Unity Events
	
	#region Event Handlers
	
	protected override void AddEventHandlers ()
	{
		base.AddEventHandlers();
	}
	
	protected override void RemoveEventHandlers ()
	{
		base.RemoveEventHandlers ();
	}
	
	/// <summary>
	/// State numbers match those in AlienController.OnSetState; 6 (alert) plays the clip that
	/// AlienAlertState waits on, 8 (dash) the attack clip. Other values leave the current clip playing.
	/// </summary>
	protected override void OnSetAnimationState(int state)
	{
		switch(state)
		{
			case (int)EnemyState.Walk:
				this.spriteAnimation.Play("Walk");
				break;
			case (int)EnemyState.Alert:
				this.spriteAnimation.Play("Alert");
				break;
			case (int)EnemyState.Dash: // attack pose
				this.spriteAnimation.Play("Attack");
				break;
			case (int)EnemyState.Idle:
				this.spriteAnimation.Play("Idle");
				break;
		}
	}
	
	#endregion
	
}
