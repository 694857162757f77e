/*
 * Base for boss states. Entry caches the state name, the boss data and movement, and the target's
 * PlayerData, and stamps EnterTime. Exit sets wasKilled, calls the CleanUp hook and kills every
 * tween on the boss object.
 */
using UnityEngine;

public abstract class BaseBossState : BaseEnemyState
{
	protected Tween tweenMain;
	protected TweenChain tweenChain;
	
	protected bool wasKilled;

	protected BossData bossData;
	protected PlayerData playerData;
	
	protected BossMovement bossMovement;
	
	protected string stateName;

	/// <summary>
	/// Empty override, so boss states skip BaseEnemyState's player-contact handling.
	/// </summary>
	public override void OnCollisionEnter( Collision collision )
	{
	}

	protected override void OnEnter()
	{
		stateName = ((EnemyState)data.State).ToString();
		
		wasKilled = false;
		
		bossData = this.data as BossData;
		bossMovement = this.movement as BossMovement;
		
		if(bossData.target == null)
		{
			bossData.target = GameObject.Find("Figaro");
		}
		
		playerData = bossData.target.GetComponent<PlayerData>();
		
		bossData.EnterTime = Time.realtimeSinceStartup;

		base.OnEnter();
	}

	protected override void OnExit()
	{
		wasKilled = true;
		CleanUp();
	
		Go.killAllTweensWithTarget(this.gameObject);

		base.OnExit();
	}

	protected virtual void CleanUp()
	{
	}

	protected virtual void SetState()
	{
	}
}
