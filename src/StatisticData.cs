/*
 * Collects a play session's statistic records. Deaths, uses, collects and level completions go
 * into XML-serialized lists, while airborne and sequence events only update running maxima. Every
 * event is also forwarded to the AchievementManager taken from GameData when the object is
 * constructed. Deaths also raise GameData's death count and are logged as an analytics event, and
 * level completions raise the static LevelComplete event with a string dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class StatisticData
{
	// EVENT DELEGATE
	public delegate void LevelCompleteDelegate(Dictionary<string, string> data);
	public static event LevelCompleteDelegate LevelComplete;
	
	// -----------------------------------------------------------------------------------------------
	// Public Properties
	// -----------------------------------------------------------------------------------------------
	[XmlArray("Deaths"), XmlArrayItem("BaseStatisticVO")] public List<BaseStatisticVO> deaths = new List<BaseStatisticVO>();
	[XmlArray("Uses"), XmlArrayItem("BaseStatisticVO")] public List<BaseStatisticVO> uses = new List<BaseStatisticVO>();
	[XmlArray("Collects"), XmlArrayItem("BaseStatisticVO")] public List<BaseStatisticVO> collects = new List<BaseStatisticVO>();
	[XmlArray("LevelCompletes"), XmlArrayItem("BaseStatisticVO")] public List<BaseStatisticVO> levelCompletes = new List<BaseStatisticVO>();
	
	/// <summary>
	/// Only grapple sequences update this maximum; other sequence items are just passed to the
	/// achievement manager.
	/// </summary>
	public int longestGrappleSequence;
	public float longestTimeAirborne;
	
	// -----------------------------------------------------------------------------------------------
	// Internal Properties
	// -----------------------------------------------------------------------------------------------
	private AchievementManager achievementManager;
	
	// -----------------------------------------------------------------------------------------------
	// Accessor Properties
	// -----------------------------------------------------------------------------------------------
	[XmlIgnore]
	private List<BaseStatisticVO> all = new List<BaseStatisticVO>();
	/// <summary>
	/// One list is reused: each get clears it and refills it with deaths, uses, collects and then
	/// levelCompletes, so a caller holding the returned list sees it change on the next get.
	/// Airborne and sequence events never appear here.
	/// </summary>
	[XmlIgnore]
	public List<BaseStatisticVO> All
	{
		get 
		{ 
			all.Clear();
			all.AddRange(deaths);
			all.AddRange(uses);
			all.AddRange(collects);
			all.AddRange(levelCompletes);
			
			return all;
		}
	}
	
	// -----------------------------------------------------------------------------------------------
	// Constructor
	// -----------------------------------------------------------------------------------------------
	public StatisticData()
	{
		// The manager is fetched once here, so GameData.Instance must be ready whenever a
		// StatisticData is created, including during XML deserialization, which calls this
		// constructor.
		achievementManager = GameData.Instance.AchievementManager;
	}
	
	// -----------------------------------------------------------------------------------------------
	// Interface
	// -----------------------------------------------------------------------------------------------
	public void OnCollect(BaseStatisticVO collect)
	{
		collects.Add(collect);
		
		achievementManager.OnCollect(collect);
	}
	
	public void OnDeath(BaseStatisticVO death)
	{
		deaths.Add(death);
		
		achievementManager.OnDeath(death);

		// This is GameData's own counter, kept apart from the length of the deaths list.
		GameData.Instance.CurrentDeathCount++;

		Dictionary<string, string> dict = new Dictionary<string, string>();
		
		dict.Add("WT.z_Version", GameData.Instance.VersionId);
		dict.Add("WT.z_LevelId", death.levelId.ToString());
		dict.Add("WT.z_TimeOfDeath", death.timeSinceLevelLoad.ToString());
		// playthroughId is whatever the record holds; DeathVO.Create leaves it at zero unless the
		// caller sets it afterwards.
		dict.Add("WT.z_PlayThroughCount", death.playthroughId.ToString());
		dict.Add("WT.z_DeathCause", death.item.ToString());
		dict.Add("WT.z_DeathPosition", death.position.ToString());
		dict.Add("WT.z_StateWhenKilled", death.playerState.ToString());
		
		// The event path embeds GameData's GameId: a GameId of 7 gives Game/7/PlayerDeath.
		LANROTOAnalytics.LogEvent("Game/" + GameData.Instance.GameId +"/PlayerDeath", dict);
	}
	
	public void OnUse(BaseStatisticVO use)
	{
		uses.Add(use);
		
		achievementManager.OnUse(use);
	}
	
	public void OnAirborne(BaseStatisticVO airborne)
	{
		// Airborne records are not stored; only the longest airborne time read from count is kept.
		if(airborne.count > longestTimeAirborne)
			longestTimeAirborne = airborne.count;
		
		achievementManager.OnAirborne(airborne);
	}
	
	public void OnSequence(BaseStatisticVO sequence)
	{
		if(sequence.item == BaseStatisticVO.Item.Grapple)
		{
			if(sequence.count > longestGrappleSequence)
				longestGrappleSequence = (int)sequence.count;
		}
		
		achievementManager.OnSequence(sequence);
	}
	
	public void OnLevelComplete(BaseStatisticVO levelComplete)
	{
		levelCompletes.Add(levelComplete);
		
		achievementManager.OnLevelComplete(levelComplete);
		
		// The record is stored and achievements are notified regardless; the dictionary is built
		// only when a listener exists, and a rating of 3 read from count is sent as "3".
		if(LevelComplete != null)
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
		
			dict.Add("levelId", levelComplete.levelId.ToString());
			dict.Add("rating", levelComplete.count.ToString());
			dict.Add("timeSinceLevelLoad", levelComplete.timeSinceLevelLoad.ToString());
			LevelComplete(dict);
		}
	}
}
