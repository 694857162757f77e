/*
 * Holds boss-specific values beside EntityData. These are the enter node, the entry timestamp set
 * by BaseBossState, a delay and chase time, the target object, and an entry counter starting at 1.
 */
using LANROTO.PathFinding;
using UnityEngine;

public class BossData : EntityData
{
	private Node enterNode;
	public Node EnterNode
	{
		get { return enterNode; }
		set { enterNode = value; }
	}

	private float enterTime;
	public float EnterTime
	{
		get { return enterTime; }
		set { enterTime = value; }
	}

	public float enterDelay = 5f;
	public float chaseTime;
	public GameObject target;
	private float timesEntered = 1f;
	public float TimesEntered
	{
		get { return timesEntered; }
		set { timesEntered = value; }
	}
}
