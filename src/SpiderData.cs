/*
 * Entity data for the spider. Chase time, target, senses and enter delay are inspector fields;
 * enter node, enter time and an entry count sit behind plain get/set properties.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class SpiderData : EntityData 
{
	private Node enterNode;
    private float enterTime;
	
	public float chaseTime;
	
	public GameObject spiderTarget;
	
	//PLAYER SENSES
	public SpiderFrustrum spiderSenses;
	
	public float enterDelay = 5f;
	
	/// <summary>
	/// The count is stored as a float and starts at 1.
	/// </summary>
	private float timesEntered = 1f;
	
    
	public Node EnterNode {
		get { return enterNode; }
		set { enterNode = value; }
	}
    
    public float EnterTime {
        get { return enterTime; }
        set { enterTime = value; }
    }
	
	public float TimesEntered {
		get { return timesEntered; }
		set { timesEntered = value; }
	}
}
