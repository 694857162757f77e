/*
 * Keeps the spider out of view until its entry time and then hands off to Threat. Entry places it
 * far outside the screen with gravity off. The start time is the level's par time plus enterDelay
 * when the level index is above 15, and a flat 300 seconds otherwise.
 */
using UnityEngine;

public class SpiderWaitState : EnemySpiderState {
	private LevelAttributes levelAttributes;
	private float startTime;
	protected override void OnEnter(){
		base.OnEnter ();
		rigidbody.useGravity = false;
		transform.position = SideScrollingCamera.GetActiveCamera ().camera.ScreenToWorldPoint(new Vector2(-1000,Screen.height-1000));
		levelAttributes = GameObject.Find ("LevelAttributes").GetComponent<LevelAttributes> ();
		// For example, level 16 with parTime 60 and enterDelay 5 gives 65 seconds, while level 10
		// gives 300.
		startTime = Application.loadedLevel > 15? levelAttributes.parTime+spiderData.enterDelay:300;

	}

	protected override void CleanUp ()
	{

	}

	public override void Update(){
		if (Time.timeSinceLevelLoad >= startTime) { //level attributes par time
			data.State = (int)EnemyState.Threat;
		}
	}
}
