/*
 * An arrow button that calls its controller's NextPage or PreviousPage when clicked, unless the
 * touch moved sideways more than 10 units. Controller must be set before OnClick runs, as the
 * paged views do in their Start.
 */
using UnityEngine;

public class PagedViewControllerPageButton : MonoBehaviour 
{
	public enum PageDirection 
	{
		Previous,
		Next
	}
	
	public	PageDirection	pageDirection;

	public	UIButton		button;
	private	UISprite		buttonBackground;
	
	private	PagedViewController		controller;
	
	public	PagedViewController		Controller
	{
		set{ controller = value; }
	}
	
	private Vector2 buttonMovementTollerance = new Vector2(10, 10);

	private void Start()
	{
		button = GetComponent<UIButton>();
		
		buttonBackground = GetComponentInChildren<UISprite>();
		
	}
	
	private void Update()
	{
	}
	
	public void Enable()
	{
		button.isEnabled = true;
	}
	
	public void Disable()
	{
		button.isEnabled = false;
	}
	
	public void OnClick()
	{
		// A touch that drifted more than 10 units left or right counts as a drag, so panning the
		// page doesn't also press the arrow.
		if(UICamera.currentTouch.totalDelta.x < (buttonMovementTollerance.x * -1) || UICamera.currentTouch.totalDelta.x > buttonMovementTollerance.x)
		{
			return;
		}
		
		if( pageDirection == PageDirection.Next )
		{
			controller.NextPage();
		}
		else
		{
			controller.PreviousPage ();
		}
	}
}
