/*
 * Releases props one at a time from a queue at this point, one per spawn interval; each queued
 * prop is hidden until its turn and the starting items are queued at start.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropSpawnPoint : MonoBehaviour {
    public GameObject[] startingItems;
    public float spawnInterval = 4f;

    List<GameObject> propsToSpawn = new List<GameObject>();
    float lastSpawnTime = -1f;
    // Use this for initialization
    void Start () {
        // The timer starts at level time now, so with an interval of 4 and three items the props
        // appear after just over 4, 8 and 12 seconds.
        lastSpawnTime = Time.timeSinceLevelLoad;
        foreach (var prop in startingItems) {
            Spawn(prop);
        }
    }

    public void Spawn(GameObject prop) {
        propsToSpawn.Add(prop);
        prop.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
        if (propsToSpawn.Count > 0 && Time.timeSinceLevelLoad - lastSpawnTime > spawnInterval) {
            GameObject go = propsToSpawn[0];
            if (go.rigidbody != null) {
                // Clearing velocities keeps a reused prop from carrying its old motion into the
                // new spawn.
                go.rigidbody.velocity = Vector3.zero;
                go.rigidbody.angularVelocity = Vector3.zero;
            }
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            go.SetActive(true);
            propsToSpawn.RemoveAt(0);
            lastSpawnTime = Time.timeSinceLevelLoad;
        }
	}
}
