/*
 * Runs the level-complete screen. Start records the scene index and the level name built from it
 * in GameData, and looks up this level's save record. When GameData raises LevelComplete, the
 * handler pauses the game, fills the labels with par time, played time and token counts, and marks
 * the star cogs. It then unlocks the next playable level, saves, slides the panel into view and
 * logs an analytics event. Start must run before LevelComplete arrives, because the handler uses
 * the save data, rating and StarRating that Start caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameEndMenuController : MonoBehaviour {

	StarRating starRating;
	
	public GameObject Modal;
	public UIButtonTween pauseButton;
	public UILabel parTime;
	public UILabel tokensRequired;
	public UILabel tokensCollected;
	public UILabel playedTime;
	public UILabel levelName;
	
	private PlayerData playerData;
	private SaveGame saveGameData;
	private LevelVO levelData;
	private LevelRatingVO levelRating;
	private int currentLevelId;
	private int playThroughCount;
	private int deathCount;
	private string currentLevelName;
	private List<GameLevel> gameLevels;
	
	public void Start() {
		LoadLevels();

		playerData = FindObjectOfType(typeof(PlayerData)) as PlayerData;
		
		starRating = GetComponent<StarRating>();
		
		currentLevelId = Application.loadedLevel;
		currentLevelName = GetCurrentLevelName(currentLevelId);

		saveGameData = GameData.Instance.SaveGame;
		
		GameData.Instance.CurrentGameLevel = currentLevelId;
		GameData.Instance.CurrentGameLevelName = currentLevelName;
		
		playThroughCount = GameData.Instance.CurrentPlayThroughCount;
		deathCount = GameData.Instance.CurrentDeathCount;
		
		if (saveGameData != null) {
			levelData = saveGameData.Data.levelData.GetDataForId(currentLevelId);
			levelRating = levelData.rating;
			
			saveGameData.Save();
		}
	}
	
	protected void LoadLevels() {
		gameLevels = new List<GameLevel>();
		// Only enum values whose names contain "GameLevel" count as playable levels. Their order
		// here, sorted by value, sets the numbers shown in level names.
		foreach (GameLevel gameLevel in Enum.GetValues(typeof(GameLevel))) {
			if (gameLevel.ToString().Contains("GameLevel")) {
				gameLevels.Add(gameLevel);
			}
		}
	}
	
	protected string GetCurrentLevelName(int levelId) {
		GameLevel currentLevel = (GameLevel)levelId;
		// The scene index is cast to GameLevel, and its place in the filtered list gives the
		// number: the third matching entry yields "LEVEL3". A scene not in the list gets IndexOf
		// -1 and so becomes "LEVEL0".
		int pos = gameLevels.IndexOf(currentLevel) + 1;

		return "LEVEL" + pos.ToString();
	}

	public void OnEnable() {
		GameData.LevelComplete += HandleGameDataLevelComplete;
		StatisticData.LevelComplete += HandleStatisticDataLevelComplete;
	}

	void HandleStatisticDataLevelComplete (Dictionary<string, string> data)
	{
	}
	
	public void OnDisable() {
		GameData.LevelComplete -= HandleGameDataLevelComplete;
		StatisticData.LevelComplete -= HandleStatisticDataLevelComplete;
	}
	
	private void HandleGameDataLevelComplete(LevelAttributes levelAttributes, float timeComplete) {
		if (playerData != null) {
			playerData.State = PlayerData.IDLE;
		}

		// Setting timeScale to 0 pauses gameplay while the menu is up.
		Time.timeScale = 0.0f;

		Vector3 position = gameObject.transform.position;
		// The panel keeps its x and z and slides to y 0 through the tween further down.
		position.y = 0.0f;

		TimeSpan t = TimeSpan.FromSeconds( levelAttributes.parTime );
		// Only the Minutes and Seconds parts are used, so 125.7 seconds shows as "2:05".
		string par = string.Format("{0:D1}:{1:D2}", 
			t.Minutes, 
			t.Seconds);
		
		t = TimeSpan.FromSeconds( timeComplete );
		string complete = string.Format("{0:D1}:{1:D2}", 
			t.Minutes, 
			t.Seconds);
		
		parTime.text = par;
		playedTime.text = complete;
		
		tokensRequired.text = levelAttributes.tokensRequired.ToString();
		tokensCollected.text = levelAttributes.tokensCollected.ToString();
		levelName.text = currentLevelName;
		
		// Finishing always earns the first star, and the collect and par-time cogs each add one,
		// so the rating runs from 1 to 3. For example, collecting without beating par gives 2.
		int starsEarned = 1;
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		attributes.Add("WT.z_Version", GameData.Instance.VersionId);
		attributes.Add("WT.z_LevelId", currentLevelId.ToString());
		attributes.Add("WT.z_LevelName", levelName.text);
		attributes.Add("WT.z_TimeToComplete", timeComplete.ToString());
		attributes.Add("WT.z_PlayThroughCount", playThroughCount.ToString());
		attributes.Add("WT.z_DeathCount", deathCount.ToString());
		// This entry and the two cog flags below start at base values and are overwritten once the
		// checks run.
		attributes.Add("WT.z_LevelRating", starsEarned.ToString());
		attributes.Add("WT.z_DidReceiveCogComplete", "1");
		attributes.Add("WT.z_DidReceiveCogCollect", "0");
		attributes.Add("WT.z_DidReceiveCogTime", "0");
		
		if (saveGameData != null) {
			levelRating.GetCog(CogVO.Type.didFinish).achieved = true;
			starRating.CheckStar(0, true);
			
			if (levelAttributes.cogsCollected.Contains(CogVO.Type.didCollect)) {
				starRating.CheckStar(1, true);
				starsEarned++;
				attributes["WT.z_DidReceiveCogCollect"] = "1";
			}
			
			if (levelAttributes.cogsCollected.Contains(CogVO.Type.didParTime)) {
				starRating.CheckStar(2, true);
				starsEarned++;
				attributes["WT.z_DidReceiveCogTime"] = "1";
			}
			
			// The next level is the following enum value, stepping past any name containing
			// "CutScene". A cutscene right after this level is therefore skipped, and the level
			// after it is unlocked.
			int levelId = currentLevelId + 1;
			GameLevel gameLevel = (GameLevel)levelId;
			string gameLevelName = gameLevel.ToString();

			while (gameLevelName.Contains("CutScene")) {
				levelId++;
				gameLevel = (GameLevel)levelId;
				gameLevelName = gameLevel.ToString();
			}

			saveGameData.Data.levelData.GetDataForId(levelId).locked = false;
			saveGameData.Save();
		}
		
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, position);
		tween.method = UITweener.Method.EaseOut;
		
		Modal.collider.enabled = true;
		pauseButton.enabled = false;
		
		attributes["WT.z_LevelRating"] = starsEarned.ToString();
		LANROTOAnalytics.LogEvent("Game/" + GameData.Instance.GameId + "/LevelComplete/", attributes);
	}
}
