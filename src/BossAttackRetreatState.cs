/*
 * Plays the boss's grab and exit as three chained tweens, each started from the previous one's
 * onComplete. First the boss rises one unit relative to itself over 0.2 s. Then it drops 1.5 units
 * over 0.5 s while every object in the BossController's animations crossfades to grab. Last, the
 * boss and its target both rise 20 units over 1 s, and the same call asks the scene transition to
 * load the current level with "death".
 */
using UnityEngine;

public class BossAttackRetreatState : TweenedBossState
{
    GameObject player;

	public BossAttackRetreatState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();

		Go.to(transform, 0.2f, new TweenConfig()
			.position(new Vector3(0, 1, 0), true)
			.setEaseType(EaseType.ExpoInOut)
			.onComplete(Attack));
    }

    public void Attack(AbstractTween tween)
    {
		foreach (GameObject anim in ((BossController)controller).animations)
		{
			anim.animation.CrossFade("grab");
		}
		
    	Go.to(transform, 0.5f, new TweenConfig()
			.position(new Vector3(0, -1.5f, 0), true)
			.setEaseType(EaseType.ExpoOut)
			.onComplete(Retreat));
    }

	public void Retreat(AbstractTween tween)
	{
		bossData.target.animation.CrossFade("balloon", 0.5f);

    	Go.to(transform, 1f, new TweenConfig()
			.position(new Vector3(0, 20, 0), true)
			.setEaseType(EaseType.ExpoOut));

		//Pop up
    	Go.to(bossData.target.transform, 1f, new TweenConfig()
			.position(new Vector3(0, 20, 0), true)
			.setEaseType(EaseType.ExpoOut));

		GameData.Instance.SceneTransition.LoadScene(Application.loadedLevel, "death");
	}

	protected override void CleanUp()
	{
	
	}

	protected override void SetState()
	{
	
	}
}
