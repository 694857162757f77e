/*
 * Ends the UFO attack by animating the target through chained tweens. The target holds in place
 * for 1 s, crossfades to balloon and rises 0.2 units. After a 0.2 s delay it rises 5 units while
 * spinning 359 degrees on z and shrinking to zero scale. The retreat then stops the attack effect,
 * lifts the boss 20 units and asks the scene transition to load the current level with "death".
 */
using UnityEngine;

public class UFOBossAttackRetreatState : TweenedBossState
{
    GameObject player;
	ParticleEmitter effects;

	public UFOBossAttackRetreatState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();
		effects = ((UFOBossController)controller).attackEffect;

		// A zero relative offset keeps the target still, so this tween only adds a one-second
		// pause.
		Go.to(bossData.target.transform, 1f, new TweenConfig()
			.position(new Vector3(0, 0 , 0), true)
			.setEaseType(EaseType.ExpoInOut)
			.onComplete(PreAttack));
    }

	protected void PreAttack(AbstractTween tween)
	{
		// Rise up a bit to give anticipation
		bossData.target.animation.CrossFade("balloon");
		Go.to(bossData.target.transform, 0.2f, new TweenConfig()
			.position(new Vector3(0, 0.2f, 0), true)
			.setEaseType(EaseType.ExpoInOut)
			.onComplete(Attack));
	}

    public void Attack(AbstractTween tween)
    {
    	Go.to(bossData.target.transform, 1f, new TweenConfig()
			.position(new Vector3(0, 5, 0), true)
			.rotation(new Vector3(0, 0, 359), true)
			.scale(new Vector3(0, 0, 0), false)
			.setEaseType(EaseType.ExpoOut)
			.onComplete(Retreat)
			.setDelay(0.2f));
    }

	public void Retreat(AbstractTween tween)
	{
		effects.emit = false;

		Go.to(transform, 1f, new TweenConfig()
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
