/*
 * Shows a pop-up for each achievement event, subscribing only while enabled. The handler fills in
 * the title, award and icon, then plays the tween forward with a bounce-in after 0.5 seconds. When
 * that finishes, HideAchievement plays it backward with a bounce-out after 3 seconds.
 */
using UnityEngine;

public class AchievementNotificationViewController : MonoBehaviour {
	public UILabel title;
	public UISprite icon;
	public UISprite award;
	public UITweener tween;
	
	private Vector3 posFrom;
	private Vector3 posTo;
	private bool isVisible;
	
	private Achievement achievementItem;
	
	public Achievement AchievementItem{
		set{
			achievementItem = value;
			
			string rankSuffix = string.Empty;
			switch(achievementItem.rank){
				case 1:
					rankSuffix = "_bronze";
					break;
				case 2:
					rankSuffix = "_silver";
					break;
				case 3:
					rankSuffix = "_gold";
					break;
				default:
					break;
			}
			string languageId = "achievment_"+achievementItem.id+rankSuffix;
			string achievementTitle = GameData.Instance.LanguageList.GetValueForKey(languageId+"_title");
			achievementTitle = achievementTitle==string.Empty?achievementItem.title:achievementTitle;
			title.text = achievementTitle;
			award.spriteName = "achievement_award"+rankSuffix;
			award.alpha = 1;
			icon.spriteName = "achievement-"+achievementItem.id;
		}
	}
	private void Start () {
		if(tween==null){
			// Falls back to a tweener on the same object when none is assigned.
			tween = GetComponent<UITweener>();
		}
	}
	private void OnEnable(){
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled pop-ups from
		// reacting to events.
		AchievementManager.Achievement += HandleAchievementManagerAchievement;
	}
	
	private void OnDisable(){
		AchievementManager.Achievement -= HandleAchievementManagerAchievement;
	}
	
	private void HandleAchievementManagerAchievement (Achievement achieved)
	{
		AchievementItem = achieved;
		isVisible = false;
		ShowAchievement();
	}
	
	void ShowAchievement(){
		isVisible = true;
		tween.delay = 0.5f;
		tween.method = UITweener.Method.BounceIn;
		tween.onFinished = HideAchievement;
		tween.Play(true);
	}
	
	void HideAchievement(UITweener tween){

		tween.enabled = false;
		isVisible = false;
		tween.delay = 3.0f;

		// The callback is cleared so the reverse play does not call HideAchievement again when it
		// ends.
		tween.onFinished = null;
		tween.method = UITweener.Method.BounceOut;
		tween.Play(false);

		
	}

	public void OnDestroy () {
        tween = null;
    }
}
