/*
 * Slides a pulley toward transformB while its grappling target is in use and back toward
 * transformA otherwise, and exposes how far it is from A as Value between 0 and 1.
 */
using UnityEngine;

public class Pulley : MonoBehaviour
{
    public Transform transformA, transformB;
    public GrapplingHookTarget grappleTarget;

    public float toSpeed = 1f;
    public float fromSpeed = 1f;

    private Vector3 positionA, positionB, target, toTarget, movement;
    private float speed, alpha;
    private bool hasPlayed = false;
    private float val;

    public float Value {
        get { return val; }
    }

    // Use this for initialization
    void Start()
    {
        positionA = transformA.position;
        positionB = transformB.position;
        // alpha is the inverse squared A-B distance, so Value is the squared fraction of the way:
        // with A and B 4 apart and the pulley 2 from A, Value is 4/16 = 0.25.
        alpha = 1f / (positionB - positionA).sqrMagnitude;
    }

    void Update()
    {
        if (grappleTarget != null && grappleTarget.isInUse)
        {
            target = positionB;
            speed = toSpeed;
            if (!hasPlayed) {
                // The chain-pull notification is sent once per pull and re-armed when the target
                // is released.
                EntityData.SendNotification((int)EntityAction.ChainPull);
                hasPlayed = true;
            }
        }
        else
        {
            target = positionA;
            speed = fromSpeed;
            hasPlayed = false;
        }
        
        toTarget = target - transform.position;
        movement = toTarget.normalized * speed * Time.deltaTime;
        // Moves at most speed times deltaTime per frame and lands exactly on the target when
        // closer than one step, so it never overshoots.
        if (toTarget.sqrMagnitude > movement.sqrMagnitude)
        {
            rigidbody.MovePosition(transform.position + movement);
        }
        else
        {
            rigidbody.MovePosition(target);
        }

        toTarget = transform.position - positionA;
        val = alpha * toTarget.sqrMagnitude;
        val = Mathf.Clamp(val, 0f, 1f);
    }
}
