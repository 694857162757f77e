/*
 * MonoBehaviour base with empty virtual hooks for touching the player and being hit by the player.
 */
using UnityEngine;

public class IEnemy : MonoBehaviour 
{
    public IEnemy() {
	}
    
    public virtual void OnHitPlayer(PlayerController player)
    {
    }

	public virtual void OnHitByPlayer(PlayerController player)
	{
	}
}
