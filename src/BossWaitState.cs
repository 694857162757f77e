/*
 * Parks the boss off screen with physics frozen and switches it to Threat once level time reaches
 * the par time plus the enter delay, e.g. par 60 and delay 5 give 65 s.
 */
using UnityEngine;

public class BossWaitState : BaseBossState
{
	private LevelAttributes levelAttributes;
	private float startTime;
	
	public BossWaitState()
	{

	}

    protected override void OnEnter()
    {
        base.OnEnter();
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		
        // Screen x of -1000 lies left of the visible screen, so the waiting boss starts out of
        // view.
        var position = SideScrollingCamera.GetActiveCamera().camera.ScreenToWorldPoint(new Vector2(-1000, Screen.height - 1000));
        position.z = -1.0f;
		transform.position = position;

		levelAttributes = GameObject.Find("LevelAttributes").GetComponent<LevelAttributes>();
		startTime = levelAttributes.parTime + bossData.enterDelay;
    }

	protected override void CleanUp()
	{
	
	}

	public override void Update()
	{
		if (Time.timeSinceLevelLoad >= startTime)
		{
			data.State = (int)EnemyState.Threat;
		}
	}
}
