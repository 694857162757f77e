/*
 * Base class for paged screens that turns a horizontal drag into a single page turn and passes it
 * to the virtual NextPage or PreviousPage, which subclasses override. The FingerGestures drag
 * events are subscribed in OnEnable and removed in OnDisable. A subclass that overrides these
 * without calling base gets no swipe paging. The drag state resets at each drag end.
 */
using UnityEngine;

public class PagedViewController : MonoBehaviour 
{
	public PagedViewControllerPageButton nextPage;
	public PagedViewControllerPageButton previousPage;
	
	private bool hasTurned;
	
	private Vector2 startPosition = Vector2.zero;
	
	FingerGestures.SwipeDirection currentDirection;
	
	public virtual void OnEnable()
	{
		FingerGestures.OnDragBegin+=HandleFingerGesturesOnDragBegin;
		FingerGestures.OnDragMove+=HandleFingerGesturesOnDragMove;
		FingerGestures.OnDragEnd+=HandleFingerGesturesOnDragEnd;
	}

	void HandleFingerGesturesOnDragEnd (Vector2 fingerPos)
	{ 
		startPosition = Vector2.zero;
		hasTurned = false;
	}

	void HandleFingerGesturesOnDragMove (Vector2 fingerPos, Vector2 delta)
	{
		// Measured from the drag's start point rather than per frame, so a slow drag still adds up
		// to a swipe.
		Vector2 direction = fingerPos-startPosition;
		
		FingerGestures.SwipeDirection swipeDirection = FingerGestures.GetSwipeDirection(direction, 50);

		// Only one page turn per drag, however long it lasts; moves within the threshold wait.
		if(!hasTurned && swipeDirection != FingerGestures.SwipeDirection.None)
		{
			TurnPage( swipeDirection );
			hasTurned = true;
		}
	}

	void HandleFingerGesturesOnDragBegin (Vector2 fingerPos, Vector2 startPos)
	{
		startPosition = startPos;
	}
	
	public virtual void OnDisable()
	{	
		FingerGestures.OnDragBegin-=HandleFingerGesturesOnDragBegin;
		FingerGestures.OnDragMove-=HandleFingerGesturesOnDragMove;
		FingerGestures.OnDragEnd-=HandleFingerGesturesOnDragEnd;
	}
	
	private void TurnPage( FingerGestures.SwipeDirection direction)
	{
		// A left swipe moves forward and a right swipe moves back; up and down do nothing.
		if(direction == FingerGestures.SwipeDirection.Left)
		{
			NextPage();
		}
		else if(direction == FingerGestures.SwipeDirection.Right)
		{
			PreviousPage();
		}
	}
	
	public virtual void InitPage( int page )
	{
	}
	
	public virtual void NextPage()
	{
	}
	
	public virtual void PreviousPage()
	{
	}

}
