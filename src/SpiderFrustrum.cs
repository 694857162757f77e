/*
 * Trigger volume that alerts the spider when its target enters or stays inside it. If the spider
 * is not already in alertState or AttackRetreat, the trigger turns off its own collider and sets
 * the spider's state to alertState. Enable and Disable switch detection on and off from outside.
 */
using UnityEngine;

public class SpiderFrustrum : MonoBehaviour {
	public SpiderData spiderData;
	public EnemyState alertState;

	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject == spiderData.spiderTarget){
			if(spiderData.State != (int)alertState && spiderData.State != (int)EnemyState.AttackRetreat){
				// Turning the collider off first stops later callbacks from raising the alert
				// again until Enable is called.
				this.gameObject.collider.enabled = false;
				spiderData.State = (int)alertState;
			}
		}
	}

	void OnTriggerStay(Collider other){
		// Stay repeats the check, so a target already inside when the collider is re-enabled still
		// raises the alert.
		if(other.gameObject == spiderData.spiderTarget){
			if(spiderData.State != (int)alertState && spiderData.State != (int)EnemyState.AttackRetreat){
				this.gameObject.collider.enabled = false;
				spiderData.State = (int)alertState;
			}
		}
	}

	public void Enable(){ this.collider.enabled = true; }
	public void Disable(){ this.collider.enabled = false; }
}
