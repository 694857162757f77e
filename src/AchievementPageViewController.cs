/*
 * Builds the scrolling achievement list on Start. It refreshes the achievements, instantiates one
 * item prefab per achievement under the grid, sets the clip height and an initial scroll offset,
 * and then assigns each item its achievement.
 */
using UnityEngine;
using System.Collections.Generic;


public class AchievementPageViewController : MonoBehaviour {
	public UIGrid achievementGrid;
	protected Achievement[] achievementList;
	
	protected UIPanel panel;
	protected UIDraggablePanel draggablePanel;
	
	protected List<AchievementItemViewController> achievementObjects;
	
	protected int achievementIndex = 0;
	private void Start () {
		achievementIndex = 0;
		GameData.Instance.AchievementManager.UpdateAchievements();				
		achievementList = GameData.Instance.AchievementManager.achievements;
        UIPanel uiPanel = this.GetComponent<UIPanel>();
        // Keeps the clip centre and width, and sets the clip height to 698.
        uiPanel.clipRange = new Vector4(uiPanel.clipRange.x,uiPanel.clipRange.y,uiPanel.clipRange.z,698);
		achievementObjects = new List<AchievementItemViewController>();
		BuildAchievementsList();
		draggablePanel = this.GetComponent<UIDraggablePanel>();
		draggablePanel.MoveRelative(new Vector3(0,-30,0));
		// Must run after BuildAchievementsList, because items are matched to achievements by
		// position in achievementObjects.
		UpdateAchievementList();
		uiPanel.Refresh();		
	}
	
	void UpdateAchievementList(){
		int i = 0;
		foreach(Achievement achievement in achievementList){
			achievementObjects[i].AchievementItem = achievement;
			i++;
		}
	}
	
	void BuildAchievementsList () {
		foreach(Achievement achievementItem in achievementList){
			AchievementItemViewController newItem = BuildItem(achievementItem);
			achievementObjects.Add(newItem); // for rebuilding later
			newItem.gameObject.transform.parent = achievementGrid.gameObject.transform;
			newItem.gameObject.transform.localScale = Vector3.one;
		}
	}
	
	protected AchievementItemViewController BuildItem(Achievement achievement){
		GameObject instance = Instantiate(Resources.Load("GUI/Achievements/AchievementItem"),Vector3.zero,Quaternion.identity) as GameObject;
		// The counter pads item names to three digits, so index 7 becomes "Achievement-007".
		instance.name = "Achievement-"+(achievementIndex++).ToString().PadLeft(3,'0');
		return instance.GetComponent<AchievementItemViewController>();
	}
}
