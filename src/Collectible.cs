/*
 * Handles a pickup touched by the player. On trigger enter it checks the collider, sends a
 * notification for the item type, counts tokens on the current level, raises Collected, records a
 * collect statistic and destroys its object. Subclasses can override the check and the
 * notification step.
 */
using UnityEngine;

public class Collectible : MonoBehaviour 
{
	public bool isToken;
	public System.Guid guid;
	public BaseStatisticVO.Item ItemType;

	// Event stuff //////////////////////////////////////////////

	public delegate void OnCollectedHandler(Collectible collectedObject);
	public event OnCollectedHandler Collected;


	public virtual void Start()
	{
		// A new Guid is made in each Start, so it identifies this instance only for the current
		// run.
		this.guid = System.Guid.NewGuid();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if(!validCollection(other))
			return;

		OnCollected(other.gameObject);

		if(isToken)
			GameData.Instance.CurrentLevelAttributes.tokensCollected++;
		
		if(this.Collected != null)
			this.Collected( this );
		
		GameData.Instance.Statistics.OnCollect(CollectVO.Create(this.ItemType, Application.loadedLevel, this.transform.position, Time.timeSinceLevelLoad));

		// Destroy is the last step, after the event handlers and the statistic have run.
		GameObject.Destroy(this.gameObject);
	}

	protected virtual void OnCollected(GameObject collector)
	{
		// Only JellyBean and Seconds items send a notification; other item types send none.
		if(ItemType == BaseStatisticVO.Item.JellyBean)
			EntityData.SendNotification((int)EntityAction.JellyBeanPickup);
		else if(ItemType == BaseStatisticVO.Item.Seconds)
			EntityData.SendNotification((int)EntityAction.SecondsPickup);
	}

	protected virtual bool validCollection(Collider other)
	{
		return other.tag == "Player";
	}
}
