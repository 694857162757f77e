/*
 * The saved game, kept as XML files under Application.persistentDataPath. Data loads on first use,
 * so GameData can set startingLevelId after adding this component: every level from that scene
 * index on gets a record, and the first of them starts unlocked. Save writes the levels, the
 * achievements' progress held by the AchievementManager, and the statistics.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using UnityEngine;

public class SaveGame : MonoBehaviour
{
	public int startingLevelId;

	private SaveGameVO data;

	private const string SAVE_FILE = "SaveGame.xml";
	private const string STATISTICS_FILE = "Statistics.xml";

	public SaveGameVO Data
	{
		get
		{
			if (data == null)
			{
				Load();
			}
			return data;
		}
	}

	public void Save()
	{
		Data.achievements = GameData.Instance.AchievementManager.achievements;
		Write(SAVE_FILE, data);
		Write(STATISTICS_FILE, data.staticsticData);
	}

	private void Load()
	{
		data = Read<SaveGameVO>(SAVE_FILE) ?? new SaveGameVO();

		foreach (GameLevel level in Enum.GetValues(typeof(GameLevel)))
		{
			if ((int)level >= startingLevelId && data.levelData.GetDataForId((int)level) == null)
			{
				LevelVO levelVO = new LevelVO();
				levelVO.id = (int)level;
				levelVO.locked = (int)level != startingLevelId;
				data.levelData.levels.Add(levelVO);
			}
		}

		// StatisticData's constructor creates the AchievementManager, whose Init reads these
		// statistics back through GameData, so the object is placed in the save data before its
		// constructor runs. The saved records are added afterwards, and the achievements are
		// initialised again against them.
		data.staticsticData = (StatisticData)RuntimeHelpers.GetUninitializedObject(typeof(StatisticData));
		typeof(StatisticData).GetConstructor(Type.EmptyTypes).Invoke(data.staticsticData, null);

		StatisticData saved = Read<StatisticData>(STATISTICS_FILE);
		if (saved != null)
		{
			data.staticsticData.deaths = saved.deaths;
			data.staticsticData.uses = saved.uses;
			data.staticsticData.collects = saved.collects;
			data.staticsticData.levelCompletes = saved.levelCompletes;
			data.staticsticData.longestGrappleSequence = saved.longestGrappleSequence;
			data.staticsticData.longestTimeAirborne = saved.longestTimeAirborne;
			GameData.Instance.AchievementManager.Init(data.achievements);
		}
	}

	private static string PathFor(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	private static T Read<T>(string fileName) where T : class
	{
		if (!File.Exists(PathFor(fileName)))
			return null;

		using (FileStream stream = File.OpenRead(PathFor(fileName)))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
		}
	}

	private static void Write<T>(string fileName, T value)
	{
		using (FileStream stream = File.Create(PathFor(fileName)))
		{
			new XmlSerializer(typeof(T)).Serialize(stream, value);
		}
	}
}
