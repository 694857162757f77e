/*
 * Draws a sketched path as a LineRenderer, then erases it from its start as the follower moves.
 * BeginDraw resets the buffer and stores the first point. UpdatePath appends points at least 0.25
 * apart, and EndDraw stops drawing, trimming the line at the invalid mark. Afterwards, Update
 * slides the first point toward the next at 0.8 of the follower's movement that frame.
 */
using UnityEngine;
using LANROTO.PathFinding;

public class PathRenderer : MonoBehaviour
{
	public Transform follower;
	
	private LineRenderer lineRenderer;
	
	private bool isDrawing = false;
	/// <summary>
	/// A buffer of 1500 points, doubled when a long sketch fills it.
	/// </summary>
	private Vector3[] points = new Vector3[1500];
	
	private Vector3 pointA;
	private Vector3 pointB;
	
	private Vector3 previousPos;
	
	private int insertIndex = 0;
	private int drawFrom = 0;
	private int drawTo = 0;
	/// <summary>
	/// -1 means the path is valid; otherwise it holds the index just before the point first
	/// reported invalid.
	/// </summary>
	private int invalidIndex = -1;
	
	private void Start()
	{

		lineRenderer = gameObject.AddComponent<LineRenderer>();
		
		Material lineMaterial = Resources.Load("Materials/M_Path", typeof(Material)) as Material;
		
		lineRenderer.material = lineMaterial;
		lineRenderer.material.color = Color.blue;
		
		lineRenderer.SetColors(Color.white, Color.white);	
		lineRenderer.SetWidth(0.3f, 0.3f);
		
		lineRenderer.SetVertexCount(0);
		
		
		previousPos = follower.position;
	}
	
	private void Update()
	{
		if(isDrawing == true)
		{
			DrawUpdate();
		}
		else
		{
			EraseUpdate();
		}
		
		previousPos = follower.position;
	}
	
	public void Clear()
	{
		isDrawing = false;
			
		drawFrom = 0;
		drawTo = 0;
		insertIndex = 0;
		invalidIndex = -1;
			
	}
	
	public void UpdatePath( Vector3 point, Path path, bool valid )
	{
		Debug.Log("Update Path");
		
		// Points are ignored until BeginDraw has stored the first one.
		if((insertIndex-1) < 0) 
		{
			return;
		}
		
		// Points closer than 0.25 to the last stored one are skipped.
		if(Vector3.Distance(points[insertIndex-1], point) > 0.25f)
		{
			if(insertIndex == points.Length) System.Array.Resize(ref points, points.Length * 2);
			points[insertIndex] = point;
			drawTo = insertIndex;
			insertIndex++;
		}
		
		if(!valid)
		{
			// Only the first invalid report sets the mark, for example drawTo 9 gives 8; a valid
			// report clears it again.
			if(invalidIndex == -1)
			{
				invalidIndex = drawTo-1;
			}
		}
		else
		{
			invalidIndex = -1;
		}
		
	}
	
	public void BeginDraw( Vector3 point, Path path )
	{
		isDrawing = true;
			
		drawFrom = 0;
		drawTo = 0;
		insertIndex = 0;
		invalidIndex = -1;

		// The first point takes this object's x position.
		point.x = transform.position.x;

		points[0] = point;
		drawTo = insertIndex;
		insertIndex++;
	}
	
	public void EndDraw( Vector3 point, Path path )
	{
		
		isDrawing = false;
		
		// A mark above 0 cuts the line there; a mark of 0 or -1 keeps the whole line.
		drawTo = invalidIndex <= 0 ? drawTo : invalidIndex;
		
	}

	private void DrawUpdate()
	{		
		if(isDrawing == true && drawFrom != drawTo)
		{
			lineRenderer.SetVertexCount(drawTo-drawFrom+1);
			
			for(int i = drawFrom; i <= drawTo; i++)
			{
			
				lineRenderer.SetPosition(i-drawFrom, points[i+drawFrom]);
			}
		}
	}
	
	private void EraseUpdate()
	{
		lineRenderer.SetVertexCount(0);
		
		if(drawFrom != drawTo)
		{		
			
			pointA = points[drawFrom];
			pointB = points[drawFrom+1];
			
			// If the follower moved 1 unit this frame, the start point slides 0.8 toward the next
			// point.
			pointA = Vector3.MoveTowards(pointA, pointB, Vector3.Distance(follower.position, previousPos)*0.8f);
			
			points[drawFrom] = pointA;
		
			// Within 0.1 of the next point, the start advances by one; erasing stops once drawFrom
			// reaches drawTo.
			if( Vector3.Distance(pointA, pointB) < 0.1f )
			{
				drawFrom++;
			}		
			
			int numPoints = (drawTo-drawFrom+1);
			
			lineRenderer.SetVertexCount( numPoints );
			
			for(int i = 0; i < numPoints; i++)
			{
			
				lineRenderer.SetPosition(i, points[i+drawFrom]);
			}
		}
	}

}
