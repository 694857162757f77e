/*
 * Builds a horizontally paged grid of level buttons at run time and keeps the page arrows in step
 * with the visible page. Start collects GameLevel values and derives the page count. It then
 * creates a LevelSelect object holding a horizontal UIGrid of pages and fills each page with up to
 * itemsPerPage buttons loaded from Resources. Finally it scrolls to the page holding the current
 * level. Dragging the panel ends in ShowPage, while NextPage and PreviousPage spring the panel;
 * each path ends in PageTurnComplete, so the arrows match currentPageIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectViewController : PagedViewController
{
	public int cellWidthPage = 650;
	public int cellHeightPage;
	
	public int cellHeightItem = 200;
	public int cellWidthItem = 200;
		
	public int itemsPerPage = 6;
	
	private UIGrid pageContainer;
	
	private List<UIGrid> pages;
	private List<GameLevel> gameLevels;
	
	private UIPanel pagedContainer;
	private UIDraggablePanel draggablePanel;
	private LevelSelectCenterOnPage centerOnChild;
	
	private int numPages;
	private int currentPageIndex;
	
	private Dictionary<GameLevel, LevelSelectButton> levelItems;
	
	private GameObject levelSelect;
	
	/// <summary>
	/// Left empty without calling base, so the base class's swipe handlers are not subscribed; this
	/// view pages by dragging the panel and by its arrow buttons.
	/// </summary>
	public override void OnEnable()
	{
	}
	
	public override void OnDisable()
	{
	}
	
	private void Start()
	{
		// Resets the time scale, so the screen works even if time was left paused or slowed.
		Time.timeScale = 1f;
		
		pagedContainer = GetComponent<UIPanel>();
		draggablePanel = GetComponent<UIDraggablePanel>();
		
		gameLevels = new List<GameLevel>();
		
		// LoadLevels must run before numPages is worked out, since the page count comes from
		// gameLevels.
		LoadLevels();
		
		// With 13 levels and 6 per page, 13/6 rounds up to 3 pages, the last holding one level.
		numPages = Mathf.CeilToInt(gameLevels.Count / (float)itemsPerPage);
				
		levelSelect = new GameObject("LevelSelect");
		levelSelect.transform.parent = transform;
		
		levelSelect.transform.localScale = Vector3.one;
		
		levelSelect.transform.position = Vector3.zero;
		
		levelSelect.layer = 13; //Interface Layer
		
		// The clip window is one page wide, so only one page of buttons shows at a time.
		pagedContainer.clipRange = new Vector4(0f, 0f, cellWidthPage,cellHeightPage);
		
		centerOnChild = levelSelect.AddComponent<LevelSelectCenterOnPage>();	
		
		pageContainer = levelSelect.AddComponent<UIGrid>();
		pageContainer.arrangement = UIGrid.Arrangement.Horizontal;
		pageContainer.cellHeight = cellHeightPage;
		pageContainer.cellWidth = cellWidthPage;
		
		// When a drag ends, ShowPage snaps to the nearest page and reads its index.
		draggablePanel.onDragFinished = ShowPage;
		
		pageContainer.sorted = true;
		
		pages = new List<UIGrid>();
		
		levelItems = new Dictionary<GameLevel, LevelSelectButton>();
		
		BuildPages();
		
		nextPage.Controller = this;
		previousPage.Controller = this;
		
		// Moves to zero, then by (-300, 200), the same base offset NextPage and PreviousPage add
		// to each page position.
		draggablePanel.MoveAbsolute(Vector3.zero);
		draggablePanel.MoveRelative(new Vector3(-300, 200, 0));
		
		// InitPage then shifts left one page width per page index: a current level at index 7 with
		// 6 per page gives page 1, a move of -650 at the default width.
		InitPage(GetPageFromLevel());
		
		PageTurnComplete();
	}
	
	private void ShowPage()
	{
		UIGrid page = centerOnChild.Recenter().GetComponent<UIGrid>();
		
		// The recentered object's grid is matched against pages, which holds the grids BuildPage
		// added.
		currentPageIndex = pages.IndexOf(page);
		
		PageTurnComplete();
	}
	
	private int GetPageFromLevel()
	{
		int levelId = GameData.Instance.CurrentGameLevel;
		
		// The stored level id is cast to GameLevel; a level not in the list falls back to index 0
		// and so to page 0.
		GameLevel level = (GameLevel)levelId;
		
		int index = gameLevels.IndexOf(level);
		
		index = index < 0 ? 0 : index;
		
		// Level index 13 with 6 per page gives floor(13/6) = page 2.
		return Mathf.FloorToInt(index / (float)itemsPerPage);
	}
	
	public override void InitPage( int page )
	{
		currentPageIndex = page;
		draggablePanel.MoveRelative(new Vector3(-((cellWidthPage) * page), 0, 0));
	}

	public override void NextPage()
	{
		// On the last page, numPages-1, NextPage does nothing.
		if(currentPageIndex < (numPages-1))
		{
			currentPageIndex++;
			Vector3 newPosition = new Vector3();
			// Page 2 with width 650 targets x = -(1300 + 300) = -1600, the start offset plus two
			// page widths.
			newPosition.x = -((cellWidthPage*currentPageIndex)+300);
			newPosition.y = 200;
			// SpringPanel animates toward the target, while the arrows update at once rather than
			// when the motion ends.
			SpringPanel.Begin (draggablePanel.gameObject, newPosition, 8f);
			
			PageTurnComplete();
		}
	}

	public override void PreviousPage()
	{
		if(currentPageIndex > 0)
		{
			currentPageIndex--;
			Vector3 newPosition = new Vector3();
			newPosition.x = -((cellWidthPage*currentPageIndex)+300);
			newPosition.y = 200;
			SpringPanel.Begin (draggablePanel.gameObject, newPosition, 8f);
			
			PageTurnComplete();
		}
	}
	
	protected void PageTurnComplete()
	{
		
		// >= also disables Next when there are no pages, since numPages-1 is then -1.
		if(currentPageIndex >= (numPages-1))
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
	
	protected void LoadLevels()
	{
		// Only enum values whose name contains "GameLevel" count as levels, kept in the order
		// Enum.GetValues returns them.
		foreach(GameLevel level in System.Enum.GetValues(typeof(GameLevel)) )
		{
			if(level.ToString().Contains("GameLevel"))
			{
				gameLevels.Add(level);
			}
		}
	}
	
	protected void BuildPages()
	{
		for(int i = 0; i < numPages; i++)
		{
			BuildPage(i);
		}
	}
	
	protected void BuildPage( int pageIndex )
	{
		// Page 4 becomes "Page-004", so names sort in numeric order up to 999.
		string pageIndexString = pageIndex.ToString().PadLeft(3, System.Convert.ToChar("0"));
				
		GameObject pageObject = new GameObject("Page-"+pageIndexString);
		
		pageObject.layer = 13; //Interface Layer
		pageObject.transform.parent = pageContainer.gameObject.transform;
		
		pageObject.transform.localScale = Vector3.one;
		
		pageObject.AddComponent<UIDragPanelContents>();
		
		BoxCollider collider = pageObject.AddComponent<BoxCollider>(); 
		
		// The trigger collider spans the page area, so a drag on empty space between buttons can
		// still reach the page's UIDragPanelContents.
		Vector3 colliderSize = new Vector3(cellWidthPage, 640, 0);
		Vector3 colliderOffset = new Vector3(300, -140, 0);
		
		collider.size = colliderSize;
		collider.center = colliderOffset;
		collider.isTrigger = true;
		
		UIGrid spriteGrid = pageObject.AddComponent<UIGrid>();	
		spriteGrid.arrangement = UIGrid.Arrangement.Horizontal;
		// With 6 items per page, each row holds 3, giving two rows.
		spriteGrid.maxPerLine = itemsPerPage/2;
		spriteGrid.cellHeight = cellHeightItem;
		spriteGrid.cellWidth = cellWidthItem;
		spriteGrid.sorted = true;
		
		spriteGrid.transform.parent = pageContainer.transform;
		
		int offset = pageIndex*itemsPerPage;
		
		// Page 2 of 13 levels covers indexes 12 to 17 but stops after 12, the only one left.
		for(int i = offset; i < (offset+(itemsPerPage)) && i < gameLevels.Count; i++)
		{
			GameObject itemGameObject = BuildItem(i);
			
			itemGameObject.transform.parent = pageObject.transform;
			
			itemGameObject.transform.localScale = new Vector3(1.35f, 1.35f, 1f);
		
		}
		
		pages.Add(spriteGrid);
	
		spriteGrid.Reposition();
		
		pageContainer.Reposition();
	}
	
	protected GameObject BuildItem( int itemIndex )
	{
						
		// Alternates prefabs: even indexes load LevelSelectItem-1, odd ones LevelSelectItem-2.
		int buttonType = (itemIndex % 2);
		
		buttonType++;
		
		string itemCountString = itemIndex.ToString().PadLeft(3, System.Convert.ToChar("0"));
		
		GameObject itemGameObject = GameObject.Instantiate(Resources.Load("GUI/LevelSelect/LevelSelectItem-"+buttonType),  Vector3.zero, Quaternion.identity) as GameObject;
		
		itemGameObject.name = "LevelItem-"+itemCountString;
		
		Vector3 offset = itemGameObject.transform.position;
		
		offset.z = -0.5f;
		
		itemGameObject.transform.position = offset;
		
		itemGameObject.AddComponent<UIDragPanelContents>();
		
		LevelSelectButton levelSelectButton = itemGameObject.GetComponent<LevelSelectButton>();
		
		levelSelectButton.level = gameLevels[itemIndex];
		
		// levelId is 1-based and shown on the label, so index 0 displays as 1.
		levelSelectButton.levelId = itemIndex+1;
		
		// Dictionary.Add throws on a repeated key, so each GameLevel must appear only once in
		// gameLevels.
		levelItems.Add(levelSelectButton.level,levelSelectButton);
		
		return itemGameObject;
	}
	
	private void Update()
	{
	}
}
