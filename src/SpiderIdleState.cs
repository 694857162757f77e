/*
 * Holds the spider facing the player for a random time drawn from idleDurationRange, then asks the
 * path finder for a path to the player. With no path it switches to AnticipateRetreat. Otherwise
 * it stores the path, advances one step and lets that node pick the next state, or stays Idle if
 * the path cannot advance.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderIdleState : EnemySpiderState 
{
	private float startTime;
	private float duration;
	protected override void OnEnter(){
		base.OnEnter ();

		startTime = Time.timeSinceLevelLoad;
		duration = Random.Range(spiderMovement.idleDurationRange.x, spiderMovement.idleDurationRange.y);
	}

	public override void Update(){

		if (spiderData.spiderTarget == null) {
			spiderData.spiderTarget = GameObject.Find("Figaro");
		}
			GameObject target = spiderData.spiderTarget;
		//face the player and set the look direction
		transform.LookAt (target.transform);
		//Keeps the spider looking at its target. 
		movement.direction = transform.forward;

		if (Time.timeSinceLevelLoad - startTime >= duration) 
		{
			Path fullPath = pathFinder.GetPathToTarget (target.transform.position);
			if(fullPath == null){
				// With no route to the player, the spider leaves by the web instead.
				data.State = (int)EnemyState.AnticipateRetreat;
			}else{
				data.CurrentPath = path = fullPath;
				if (path != null && path.CanIncrement) {
					path.Increment ();
					data.State = GetStateFromNode (path.CurrentNode);
				} else {
					data.State = (int)EnemyState.Idle;
				}
			}
		}
	}
}
