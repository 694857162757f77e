/*
 * Places an object between positionA and positionB according to the largest Value among its
 * pulleys, so the pulley pulled furthest sets the position.
 */
using UnityEngine;

public class PulleyMover : MonoBehaviour
{
    public Pulley[] pulleys;
    public Vector3 positionA;
    public Vector3 positionB;

    private Vector3 vectorAB;
    private Pulley pulley;

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        if (pulleys == null || pulleys.Length == 0)
        {
            return;
        }

        vectorAB = positionB - positionA;

        float val = 0f;
        for (int i = 0; i < pulleys.Length; i++)
        {
            pulley = pulleys[i];
            // Starting at 0, the loop keeps the maximum, e.g. values 0.2 and 0.6 give 0.6.
            val = Mathf.Max(val, pulley.Value);
        }
        
        if (rigidbody != null)
        {
            // With val 0.6 the object sits 60 percent of the way from A to B; a rigidbody is moved
            // through MovePosition, otherwise the transform is set directly.
            rigidbody.MovePosition(positionA + vectorAB * val);
        }
        else
        {
            transform.position = positionA + vectorAB * val;
        }
    }
}
