using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drag-to-draw input: finger down on geometry starts a rope, moving stretches a preview, and
/// lifting builds the physical rope.
/// </summary>
[RequireComponent(typeof (LineRenderer), typeof (SpiderWeb))]
public class SpiderWebDraw : MonoBehaviour
{
    public GameObject endAnchorGraphic;
    public Camera thisCamera;

    public float startWidth = 0.2f;
    public float endWidth = 0.2f;

    // The minimum permitted distance between neighbouring points
    public float threshold = 0.5f;

    private List<Vector3> linePoints = new List<Vector3>();

    private LineRenderer lineRenderer;
    private SpiderWeb ropeLine;

    /// <summary>
    /// Starts, and restarts with each drag, far from any real point so the first move always
    /// exceeds the threshold.
    /// </summary>
    private Vector3 lastPosition = Vector3.one * float.MaxValue; 

    private Vector3 startPosition;
    private Vector3 endPosition;
    private GameObject endAnchor;

    private bool isDrawing;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        ropeLine = GetComponent<SpiderWeb>();
    }

    void OnEnable()
    {
        FingerGestures.OnFingerDown += HandleFingerGesturesOnFingerDown;
        FingerGestures.OnFingerMove += HandleFingerGesturesOnFingerMove;
        FingerGestures.OnFingerUp += HandleFingerGesturesOnFingerUp;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDown -= HandleFingerGesturesOnFingerDown;
        FingerGestures.OnFingerMove -= HandleFingerGesturesOnFingerMove;
        FingerGestures.OnFingerUp -= HandleFingerGesturesOnFingerUp;
    }

    private void HandleFingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPosition)
    {
        // A drag starts only when the touch ray hits the Geometry layer.
        if (IsRegion(fingerPosition))
        {
            ropeLine.DestroyRope();
            ropeLine.Rope = false;

            linePoints = new List<Vector3>();
            lastPosition = Vector3.one * float.MaxValue;

            var position = (Vector3)fingerPosition;
            // Depth equals the camera's distance from z=0 so ScreenToWorldPoint lands on that
            // plane; the point is then pushed to z=-2.
            position.z = thisCamera.transform.position.z * -1f;
            this.startPosition = thisCamera.ScreenToWorldPoint(position);
            this.startPosition = new Vector3(this.startPosition.x, this.startPosition.y, -2f);

            // Two equal points: index 0 stays as the start and index 1 is overwritten by the
            // moving end.
            linePoints.Add(this.startPosition);
            linePoints.Add(this.startPosition);

            this.isDrawing = true;

            if( endAnchor != null )
            {
                Destroy( endAnchor );
            }

            endAnchor = (GameObject)Instantiate( endAnchorGraphic, this.startPosition, Quaternion.identity );
            endAnchor.gameObject.transform.parent = gameObject.transform;
        }
    }

    private void HandleFingerGesturesOnFingerUp(int fingerIndex, Vector2 fingerPosition, float timeHeldDown)
    {
        if (isDrawing)
        {
            // The preview line is cleared because SpiderWeb now draws the rope.
            lineRenderer.SetVertexCount(0);

            var position = (Vector3)fingerPosition;
            position.z = thisCamera.transform.position.z * -1f;
            this.endPosition = thisCamera.ScreenToWorldPoint(position);
            this.endPosition = new Vector3(this.endPosition.x, this.endPosition.y, -2f);
            endAnchor.gameObject.transform.position = this.endPosition;

            ropeLine.DrawRope( this.startPosition, this.endPosition );
            this.isDrawing = false;
        }
    }

    private void HandleFingerGesturesOnFingerMove(int fingerIndex, Vector2 fingerPosition)
    {
        if (!isDrawing)
        {
            return;
        }

        var position = (Vector3)fingerPosition;
        position.z = thisCamera.transform.position.z * -1f;

        // Get the desired position and restrict to the z=-2 plane
        Vector3 desiredPosition = thisCamera.ScreenToWorldPoint(position);
        desiredPosition = new Vector3(desiredPosition.x, desiredPosition.y, -2f);

        // Calculate the delta between the proposed position and the last
        // added line point
        float delta = Vector3.Distance(lastPosition, desiredPosition);

        // If the distance is less than the minimum permitted, we don't add any
        // new points to the line renderer, just skip to the end.
        if (delta <= threshold)
        {
            return;
        }

        this.endAnchor.gameObject.transform.position = desiredPosition;

        this.lastPosition = desiredPosition;
        linePoints[1] = desiredPosition;
        UpdateLine();
    }

    // Updates the line renderer to reflect the current linePositions value
    void UpdateLine()
    {
        if (this.isDrawing)
        {
            lineRenderer.SetWidth(startWidth, endWidth);
            lineRenderer.SetVertexCount(linePoints.Count);
            for (int i = 0; i < linePoints.Count; i++)
            {
                lineRenderer.SetPosition(i, linePoints[i]);
            }
        }
    }

    bool IsRegion( Vector2 position )
    {
        // Make sure we're pointing at the Joint geometry when performing the raycast
        Ray posRay = thisCamera.ScreenPointToRay( position );
        RaycastHit camRayHit;

        if( Physics.Raycast( posRay, out camRayHit ) )
        {
            // Only the first collider hit counts; anything in front of geometry blocks the drag.
            return camRayHit.collider.gameObject.layer == CollisionLayer.Environment;
        }

        return false;
    }

}
