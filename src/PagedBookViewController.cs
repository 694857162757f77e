/*
 * Pages through a fixed list of textures with a page-turn animation. NextPage and PreviousPage
 * hide the page, swap its texture and play the turn clip. The clip's completion callback shows the
 * page again and sets the arrow buttons for the new index.
 */
using UnityEngine;
using System.Collections.Generic;

public class PagedBookViewController : PagedViewController
{
	public List<Texture> pages;
	
	public tk2dAnimatedSprite pageTurn;
	
	public UITexture page;
		
	protected int currentPageIndex;
	
	protected int numPages;
	
	private void Start()
	{
		Time.timeScale = 1f;
		
		numPages = pages.Count;
		
		nextPage.Controller = this;
		previousPage.Controller = this;
		
		pageTurn.Build();
		
		// Until the first turn finishes, the arrows keep whatever enabled state the scene gave
		// them.
		pageTurn.animationCompleteDelegate = PageTurnComplete;
	}
	
	public override void NextPage()
	{
		pageTurn.animationCompleteDelegate = PageTurnComplete;
		
		if(currentPageIndex < (numPages-1))
		{
			currentPageIndex++;
			page.alpha = 0;
			// The new texture is set while the page is hidden, so it only appears once the turn
			// clip completes.
			page.mainTexture = pages[currentPageIndex];
			pageTurn.PlayFromFrame("PageTurnForward", 0);
		}
	}

	public override void PreviousPage()
	{
		pageTurn.animationCompleteDelegate = PageTurnComplete;
		
		if(currentPageIndex > 0)
		{
			currentPageIndex--;
			page.alpha = 0;
			page.mainTexture = pages[currentPageIndex];
			pageTurn.PlayFromFrame("PageTurnBackward", 0);
		}
	}
	
	protected void PageTurnComplete(tk2dAnimatedSprite animation, int clipId) 
	{
		// Revealed only here, after the clip ends, so the page never shows mid-turn.
		page.alpha = 1;
		
		if(currentPageIndex == (numPages-1))
		{
			nextPage.Disable();
		}
		else
		{
			nextPage.Enable();
		}
		
		if(currentPageIndex < 1)
		{
			previousPage.Disable();
		}
		else
		{
			previousPage.Enable();
		}
	}
}
