/*
 * The evaluators that the Process* methods of AchievementManager call. Each returns whether the
 * goal's target is met in its scope and the progress (current, target): for a number of levels the
 * current value is the number of levels that meet the target and the target is that number of
 * levels; otherwise the current value is the tally (or the best time) and the target is the goal's.
 * "NumItems" tallies the statistics of the goal's item, "Count" counts the statistics of the goal's
 * item or of any item for BaseStatisticVO.Item.Any, "TimeSinceLevelLoaded" compares each statistic's
 * timeSinceLevelLoad. Nothing recorded meets no target (not even Under): a level counts only once a
 * statistic of the goal's item was recorded there.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class AchievementManager {

	private bool IsTargetNumItemsForNumLevels ( BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, int inNumLevels, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		TallyLevels ( item, false, stats );
		int numLevels = NumLevelsMeetingTarget ( target, targetPreposition );

		progress = new Vector2 ( numLevels, inNumLevels );
		return numLevels >= inNumLevels;
	}

	private bool IsTargetNumItemsForLevels ( BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<int> forLevels, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		int numItems = Tally ( item, false, forLevels, stats );

		progress = new Vector2 ( numItems, float.Parse(target) );
		return numItems > 0 && DoesMeetTarget ( numItems, target, targetPreposition );
	}

	private bool IsTargetNumItemsAcrossAllLevels ( BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		int numItems = Tally ( item, false, null, stats );

		progress = new Vector2 ( numItems, float.Parse(target) );
		return numItems > 0 && DoesMeetTarget ( numItems, target, targetPreposition );
	}

	private bool IsTargetCountForNumLevels ( BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, int inNumLevels, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		TallyLevels ( item, true, stats );
		int numLevels = NumLevelsMeetingTarget ( target, targetPreposition );

		progress = new Vector2 ( numLevels, inNumLevels );
		return numLevels >= inNumLevels;
	}

	private bool IsTargetCountForLevels ( BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<int> forLevels, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		int count = Tally ( item, true, forLevels, stats );

		progress = new Vector2 ( count, float.Parse(target) );
		return count > 0 && DoesMeetTarget ( count, target, targetPreposition );
	}

	private bool IsTargetCountAcrossAllLevels ( BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		int count = Tally ( item, true, null, stats );

		progress = new Vector2 ( count, float.Parse(target) );
		return count > 0 && DoesMeetTarget ( count, target, targetPreposition );
	}

	/// <summary>
	/// The levels in which at least one statistic's time meets the target.
	/// </summary>
	private bool IsTargetTimeSinceLevelLoadedForNumLevels ( string target, AchievementGoal.TargetPreposition targetPreposition, int inNumLevels, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		tallies.Clear();
		foreach ( BaseStatisticVO stat in stats )
		{
			if ( DoesMeetTarget ( stat.timeSinceLevelLoad, target, targetPreposition ) && !tallies.Contains(stat.levelId) ) { tallies.Add ( stat.levelId ); }
		}

		progress = new Vector2 ( tallies.Count, inNumLevels );
		return tallies.Count >= inNumLevels;
	}

	private bool IsTargetTimeSinceLevelLoadedForLevels ( string target, AchievementGoal.TargetPreposition targetPreposition, List<int> forLevels, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		return IsTargetTime ( target, targetPreposition, forLevels, stats, out progress );
	}

	private bool IsTargetTimeSinceLevelLoadedAcrossAllLevels ( string target, AchievementGoal.TargetPreposition targetPreposition, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		return IsTargetTime ( target, targetPreposition, null, stats, out progress );
	}

	/// <summary>
	/// The best time of the statistics in the levels (all levels for null) is the current value:
	/// the shortest for Under, otherwise the longest.
	/// </summary>
	private bool IsTargetTime ( string target, AchievementGoal.TargetPreposition targetPreposition, List<int> forLevels, List<BaseStatisticVO> stats, out Vector2 progress )
	{
		bool hasTime = false;
		float best = 0;
		foreach ( BaseStatisticVO stat in stats )
		{
			if ( forLevels!=null && !forLevels.Contains(stat.levelId) ) { continue; }

			if ( !hasTime || ( targetPreposition==AchievementGoal.TargetPreposition.Under ? stat.timeSinceLevelLoad < best : stat.timeSinceLevelLoad > best ) )
			{
				best = stat.timeSinceLevelLoad;
			}
			hasTime = true;
		}

		progress = new Vector2 ( best, float.Parse(target) );
		return hasTime && DoesMeetTarget ( best, target, targetPreposition );
	}

	/// <summary>
	/// Counts the statistics of the item (any item too, when acceptAny and the item is Any) in the
	/// levels, or in all levels for null.
	/// </summary>
	private int Tally ( BaseStatisticVO.Item item, bool acceptAny, List<int> forLevels, List<BaseStatisticVO> stats )
	{
		int tally = 0;
		foreach ( BaseStatisticVO stat in stats )
		{
			if ( stat.item!=item && !( acceptAny && item==BaseStatisticVO.Item.Any ) ) { continue; }
			if ( forLevels!=null && !forLevels.Contains(stat.levelId) ) { continue; }
			tally++;
		}
		return tally;
	}

	/// <summary>
	/// Fills tallies with the count of the item's statistics per level id.
	/// </summary>
	private void TallyLevels ( BaseStatisticVO.Item item, bool acceptAny, List<BaseStatisticVO> stats )
	{
		tallies.Clear();
		foreach ( BaseStatisticVO stat in stats )
		{
			if ( stat.item!=item && !( acceptAny && item==BaseStatisticVO.Item.Any ) ) { continue; }
			while ( tallies.Count <= stat.levelId ) { tallies.Add ( 0 ); }
			tallies[stat.levelId]++;
		}
	}

	private int NumLevelsMeetingTarget ( string target, AchievementGoal.TargetPreposition targetPreposition )
	{
		int numLevels = 0;
		foreach ( int tally in tallies )
		{
			if ( tally > 0 && DoesMeetTarget ( tally, target, targetPreposition ) ) { numLevels++; }
		}
		return numLevels;
	}
}
