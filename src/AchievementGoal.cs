/*
 * Serializable goal: the statistic action and item to count, a target kept as text and parsed as a
 * float, and the comparison to apply.
 */
using System;

[Serializable]
public class AchievementGoal
{
	/// <summary>
	/// None means the value must be at least the target; Over means strictly above; Under means
	/// strictly below.
	/// </summary>
	public enum TargetPreposition
	{
		None,
		Under,
		Over
	}
	
	public enum TargetType
	{
		Special,
		TalliedItems,
		Count,
		TimeSinceLevelLoaded
	}

	public TargetPreposition targetPreposition;
	public TargetType targetIs = TargetType.TalliedItems;
	public string target;
	public BaseStatisticVO.Item item;
	public BaseStatisticVO.Action action;
}
