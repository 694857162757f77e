/*
 * Drives a rigidbody back and forth between positionA and positionB with cosine easing, pausing at
 * each end. While moving, it hits EntityControllers struck on its leading or trailing face. Motion
 * is tracked as a phase angle: each 180 degrees is one trip, and weight = cos*0.5+0.5 blends the
 * two points.
 */
using UnityEngine;

public class Stomper : MonoBehaviour
{
    public enum DamageDirection
    {
        Forward,
        Backward,
        Both,
        None
    }

    public Vector3 positionA;
    public Vector3 positionB;

    public float pauseTimePositionA;
    public float pauseTimePositionB;

    public float speedForward = 1.0f;
    public float speedReturn = 1.0f;

    public float initialTimeOffset;

    public DamageDirection damageDirection;

    private bool isEnabled = true;
    /// <summary>
    /// Starts paused at A, so the first move waits pauseTimePositionA.
    /// </summary>
    private bool isPaused = true;

    /// <summary>
    /// Accumulated phase in degrees: 0 is positionA, 180 is positionB, 360 is A again.
    /// </summary>
    private float movementDegrees;
    private int numLengths;

    private enum ReachedPosition
    {
        None,
        A,
        B
    }

    private ReachedPosition lastReachedPosition;

    private float weight;
    private float pauseTime;

    void Start()
    {
        transform.position = this.positionA;
        lastReachedPosition = ReachedPosition.A;
        // initialTimeOffset is added as degrees of phase.
        movementDegrees = initialTimeOffset;
    }


    void Update()
    {
        Move( Time.deltaTime );
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only hits while moving; a paused stomper touching a character does nothing.
        if (!isEnabled || isPaused) return;
        
        var character = collision.transform.GetComponentInChildren<EntityController>();
        if (character != null)
        {
            var point = collision.transform.position;
            // Angle between the A-to-B axis and the direction from the stomper's center to the
            // character. Under 45 counts as the forward face and within 45 of 180 as the back.
            // Both can't hold at once, so Both gives at most one hit per collision.
            var direction = Vector3.Angle(positionB - positionA, point - collider.bounds.center);
            if (damageDirection == DamageDirection.Forward || damageDirection == DamageDirection.Both)
            {
                if(direction < 45f)
                {
                    character.OnHitByObject(collider, "Stomper");
                }
            }

            if (damageDirection == DamageDirection.Backward || damageDirection == DamageDirection.Both)
            {
                if(Mathf.Abs(180f - direction) < 45f)
                {
                    character.OnHitByObject(collider, "Stomper");
                }
            }
        }
    }

    void Move( float deltaTime )
    {
        if( !isEnabled ) return;

        if( !isPaused )
        {
            // Calculate weight
            float speed = (lastReachedPosition == ReachedPosition.A) ? speedForward : speedReturn;
            // At speed 1 this is 360 degrees per second, so each trip lasts 0.5 s. Forward speed
            // applies after reaching A, return speed after reaching B.
            movementDegrees += deltaTime * speed * 2 * Mathf.PI * Mathf.Rad2Deg;

            // Example: with numLengths 0, passing 185 degrees floors to 1, so the phase snaps to
            // 180, numLengths becomes 1 (odd, so B) and the stomper pauses at positionB.
            if(Mathf.Floor(movementDegrees / 180f) > numLengths)
            {
                // we have passed a length, so snap movementDegrees to the
                // length boundary, count the length and pause at the end position
                movementDegrees = Mathf.Abs(Mathf.Floor( movementDegrees / 180f) * 180f);
                numLengths++;

                isPaused = true;
                lastReachedPosition = ( numLengths % 2 == 0 ) ? ReachedPosition.A : ReachedPosition.B;
            }

            // At 180 degrees cos is -1, weight is 0, and MovePosition targets positionB exactly.
            weight = (Mathf.Cos(movementDegrees * Mathf.Deg2Rad))*0.5f + 0.5f;
            transform.rigidbody.MovePosition(this.positionA * weight + this.positionB * (1-weight));
        }
        else
        {
            pauseTime += deltaTime;
            if( ( lastReachedPosition == ReachedPosition.A && pauseTime >= pauseTimePositionA ) ||
                 ( lastReachedPosition == ReachedPosition.B && pauseTime >= pauseTimePositionB ) )
            {
                isPaused = false;
                pauseTime = 0;
            }
        }
    }
}
