/*
 * Fills one achievement row when an achievement is assigned. It looks up localized title and
 * description text, falling back to the achievement's own text, and picks a rank-specific award
 * sprite that is shown only once achieved, plus an icon chosen by id.
 */
using UnityEngine;

public class AchievementItemViewController : MonoBehaviour {
	public UILabel title;
	public UILabel description;
	public UILabel tally;
	public UISprite icon;
	public UISprite award;
	
	private Achievement achievementItem;
	
	public Achievement AchievementItem{
		set{
			achievementItem = value;
			
			string rankSuffix = string.Empty;
			// Rank 1 maps to bronze, 2 to silver and 3 to gold; any other rank uses no suffix.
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
			// An empty lookup result falls back to the achievement's own title.
			achievementTitle = achievementTitle==string.Empty?achievementItem.title:achievementTitle;
			string achievementDescription = GameData.Instance.LanguageList.GetValueForKey(languageId+"_description");
			achievementDescription = achievementDescription==string.Empty?achievementItem.description:achievementDescription;
			
			title.text = achievementTitle;
			description.text = achievementDescription;
			award.spriteName = "achievement_award"+rankSuffix;
			icon.alpha = 0;
			icon.alpha = 1;
			
			award.alpha = 0;
			award.alpha = achievementItem.achieved?1:0;
			award.panel.Refresh();
			icon.spriteName = "achievement-"+achievementItem.id;
			
			// A progress of (2,5) shows "2 / 5", while a zero progress leaves the tally text
			// unchanged.
			if(achievementItem.progress!=Vector2.zero){
				tally.text = achievementItem.progress.x.ToString()+" / "+achievementItem.progress.y.ToString();
			}
			award.panel.Refresh();
		}
	}
}
