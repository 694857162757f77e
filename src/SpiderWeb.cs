using UnityEngine;

// necessary components
[RequireComponent( typeof(LineRenderer) )]
public class SpiderWeb : MonoBehaviour
{
    // editor variables
    public PhysicMaterial physicMaterial;

    // classes
    private GameObject parent;

    // variables
    protected float drawAngle;
    protected GameObject joint;
    protected LineRenderer line;
    protected bool rope;
    private Vector3 startPosition;
    private Vector3 endPosition;

    //
    // properties
    //
    public bool Rope
    {
        set { rope = value; }
    }

    public Vector3 StartPosition
    {
        get {
                return startPosition;
            }
        set {
                startPosition = value;
            }
    }

    public Vector3 EndPosition
    {
        get {
            return endPosition;
        }
        set {
                endPosition = value;
            }
    }

    /// <summary>
    /// Awake is called one when the instance of the script is loaded
    /// </summary>
    void Awake ()
    {
        // get components
        line = gameObject.GetComponent( "LineRenderer" ) as LineRenderer;
    }

    /// <summary>
    /// Is called every LateUpdate
    /// </summary>
    void LateUpdate()
    {
        // if the rope has been cshot, update its begin and end position
        if( rope == true )
        {
            // The line renderer is refreshed every LateUpdate, after movement, so the rope follows
            // any changes to StartPosition or EndPosition.
            line.SetPosition( 0, startPosition );
            line.SetPosition( 1, endPosition );
        }
    }

    /// <summary>
    /// Draws the spider Rope.
    /// </summary>
    /// <param name="startPosition">Start position.</param>
    /// <param name="endPosition">End position.</param>
    public void DrawRope( Vector3 startPosition, Vector3 endPosition )
    {
        // if the joint is not null, the rope is already drawn so destroy this rope
        if( joint != null )
        {
            DestroyRope();
        }

        this.startPosition = startPosition;
        this.endPosition = endPosition;

        BuildRope( startPosition, endPosition );
    }

    private void BuildRope( Vector3 startPosition, Vector3 endPosition )
    {
        // initialize variables
        int vertexCount = 2;

        // calculate drawAngle
        drawAngle = 90.0f - Mathf.Atan2(( endPosition.x - startPosition.x ), ( endPosition.y - startPosition.y )) * 180.0f / Mathf.PI;

        // configure rope
        line.SetVertexCount( vertexCount );

        // build rope
        AddJointPhysics();

        this.rope = true;
    }

    // add box Collider and rigidbody to the joint
    private void AddJointPhysics()
    {
        joint = new GameObject("Joint");
        joint.transform.parent = transform;
        joint.transform.eulerAngles = new Vector3(0.0f, 0.0f, drawAngle);

        DestroyOnCollision destroyOnCollision = joint.AddComponent("DestroyOnCollision") as DestroyOnCollision;
        // The rope breaks after its third collision.
        destroyOnCollision.maxCollisions = 3;
        destroyOnCollision.MaxCollisionsReached = DestroyRope;

        // add box collider
        BoxCollider boxCollider = (BoxCollider)joint.AddComponent("BoxCollider");
        if (physicMaterial != null) boxCollider.material = physicMaterial;
        // The joint sits at the end point and is scaled along X to the rope length.
        joint.transform.position = new Vector3(endPosition.x, endPosition.y, 0.0f);

        Vector3 theScale = joint.transform.localScale;
        float distance = Vector3.Distance(endPosition, startPosition);
        theScale.x = distance;
        theScale.y = 0.07f;
        joint.transform.localScale = theScale;

        // A centre of -0.5 in local units spans the collider from the end point back toward the
        // start once it is scaled and rotated.
        boxCollider.center = new Vector3(-0.5f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Destroys the rope
    /// </summary>
    public void DestroyRope()
    {
        // destroy rope
        line.SetVertexCount( 0 );
        this.rope = false;

        // check if the joint is not null, so if the joint still doesn't exist, return
        if( joint == null )
        {
            return;
        }

        // destroy the joint if there is one
        Destroy( joint );
    }
}
