using UnityEngine;

public class RespawnOnDeathTrigger : MonoBehaviour
{
    public PropSpawnPoint spawnPoint;

    // HANDLE BY SendMessage attached to script components
	public void OnDeathTriggerEnter()
	{
        // With no spawn point the prop stays destroyed.
        if (this.spawnPoint == null) return;

        this.spawnPoint.Spawn(gameObject);
	}
}
