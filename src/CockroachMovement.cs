/*
 * Holds cockroach tuning (start direction, idle time range and walk range) and registers itself as
 * its EntityData's Movement in Awake.
 */
using UnityEngine;

public class CockroachMovement : Movement
{
    public EnemyPathFinder.Direction startDirection;
    public Vector2 idleDurationRange = new Vector2(0.5f, 2f);
    public Vector2 walkRange = new Vector2(3f, 5f);

    private void Awake()
    {
      EntityData entityData = gameObject.GetComponent<EntityData>();
      
      if (entityData != null)
      {
          entityData.Movement = this;
      }
    }
}
