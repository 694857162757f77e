/*
 * Sets up one level button from saved level data: its number label, its locked look and three
 * achievement checkboxes. It then lets the base scene button finish setup. OnClick ignores presses
 * while the level's data says it is locked.
 */
using System;
using UnityEngine;

public class LevelSelectButton : SceneSelectButton
{
	public int levelId;
	
	public UILabel buttonLabel;
	public UICheckbox lockedState;
	
	protected SaveGame saveGameData;
	
	public UICheckbox completeCog;
	public UICheckbox timeCog;
	public UICheckbox lootCog;
	
	public UIButtonScale buttonScale;
	
	private LevelVO levelData;
	private LevelRatingVO levelRating;
	
	public override void Start ()
	{
		buttonLabel = gameObject.GetComponentInChildren<UILabel>();
		buttonLabel.text = levelId.ToString();
		buttonLabel.alpha = 0;
		
		buttonScale = gameObject.GetComponentInChildren<UIButtonScale>();
		
		lockedState = gameObject.GetComponentInChildren<UICheckbox>();
		
		saveGameData = GameData.Instance.SaveGame;
		
		// level is the GameLevel that the level select view sets right after instantiating the
		// button, before Unity runs Start; its integer value is the id looked up in the save data.
		levelData = saveGameData.Data.levelData.GetDataForId( (int)level);
		
		if(GameData.Instance.DebugLevelMode)
		{
			// Debug mode unlocks the loaded data object itself, so OnClick lets the press through
			// as well.
			levelData.locked = false;
		}
		
		levelRating = levelData.rating;
		
		if( !levelData.locked )
		{
			// An unlocked button disables this component and shows its label at 0.6 alpha; a
			// locked one keeps the label hidden and loses its press-scale effect.
			enabled = false;
			
			buttonLabel.alpha = 0.6f;
			
			lockedState.isChecked = false;
			
			if(levelRating.GetCog( CogVO.Type.didFinish).achieved == true)
			{
				completeCog.isChecked = true;
			}			
			
			if(levelRating.GetCog( CogVO.Type.didCollect).achieved == true)
			{
				lootCog.isChecked = true;
			}			
			
			if(levelRating.GetCog( CogVO.Type.didParTime).achieved == true)
			{
				timeCog.isChecked = true;
			}
		}
		else
		{
			buttonScale.enabled = false;
		}
		
		base.Start();
	}
	
	public override void OnClick()
	{
		if(levelData.locked == true)
		{
			return;
		}
		
		base.OnClick();
	}
	
}
