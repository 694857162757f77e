/*
 * Tracks achievement progress against player statistics and raises a static event when an
 * achievement is newly earned. Init copies saved state onto the achievements set in the Inspector,
 * then re-evaluates all of them. Each stat callback passes one new statistic and its category list
 * to ProcessAchievements, which skips earned achievements and filters by action, item and level
 * before evaluating. Evaluation dispatches on goal.targetIs to a per-type method that picks one
 * scope (a number of levels, listed levels, or all levels), stores the resulting progress and
 * calls Achieved at most once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class AchievementManager : MonoBehaviour
{
	public delegate void AchivementHandler ( Achievement achieved );

	/// <summary>
	/// The achievement definitions; Init merges saved state into these objects, and these same
	/// instances go to event listeners.
	/// </summary>
	public Achievement[] achievements;

	/// <summary>
	/// Cached statistics; set by Init and read directly by UpdateAchievements and the stat
	/// callbacks.
	/// </summary>
	private StatisticData statistics;
	/// <summary>
	/// Static, so a listener is shared by every manager instance and doesn't need a reference to
	/// one.
	/// </summary>
	public static event AchivementHandler Achievement;
	
	private List<int> tallies = new List<int>();


	/// <summary>
	/// Fetches the statistics from GameData.Instance on first read and caches them in the field.
	/// </summary>
	private StatisticData Statistics
	{ 
 		get 
		{
			if ( statistics==null )
			{
				statistics = GameData.Instance.Statistics;
			}
			return statistics;
		} 
	}

	/// <summary>
	/// Saved state applies only when id, title and description all match, so editing a description
	/// drops that entry's saved progress; if several saves match one definition, the last one wins.
	/// </summary>
	public void Init ( Achievement[] achievements )
	{
		// match achievements with those from xml by ID, Title & description.
		foreach( Achievement save in achievements )
		{
			foreach ( Achievement xml in this.achievements )
			{
				if ( save.id==xml.id && save.title==xml.title && save.description==xml.description )
				{
					xml.achieved = save.achieved;
					// Only progress.x is restored; progress.y keeps the value from the definition.
					xml.progress.x = save.progress.x; 
				}
			}
		}

		// Must be set before UpdateAchievements, which reads the field rather than the property.
		this.statistics = GameData.Instance.Statistics;
		// we update achievements as data given might be outdated.
		UpdateAchievements();
	}



	/// <summary>
	/// Reacts to one new statistic; stats is the full list for that statistic's category and is
	/// what the counting methods evaluate.
	/// </summary>
	private void ProcessAchievements ( BaseStatisticVO statistic, List<BaseStatisticVO> stats )
	{
		foreach( Achievement achievement in this.achievements )
		{
			// Skipping earned achievements means this path never re-announces them.
			if ( achievement.achieved ) { continue; } // skip processing achieved achievements.
		
			Vector2 progress = achievement.progress;
			if ( progress.y==0 ){ progress = InitProgress ( progress, achievement ); }	// set up progress target.

			// Special, and any other unlisted type, is left unevaluated.
			switch ( achievement.requirements.goal.targetIs )
			{
				case AchievementGoal.TargetType.TalliedItems:
					ProcessTargetTalliedItemAchievement ( achievement , statistic, stats, progress );
					break;
				case AchievementGoal.TargetType.Count:
					ProcessTargetCountAchievement ( achievement , statistic, stats, progress );
					break;
				case AchievementGoal.TargetType.TimeSinceLevelLoaded:
					ProcessTargetTimeSinceLevelLoadedAchievement ( achievement , statistic, stats, progress );
					break;
			}
		}
	}

	/// <summary>
	/// Unlike ProcessAchievements, this neither skips earned achievements nor filters by item or
	/// level, and it evaluates against every statistic of the goal's action; the achieved check in
	/// the evaluators still stops a second announcement.
	/// </summary>
	public void UpdateAchievements ( )
	{
		List<BaseStatisticVO> all = this.statistics.All;
		foreach( Achievement achievement in this.achievements )
		{
			List<BaseStatisticVO> stats = all.FindAll ( stat => stat.action==achievement.requirements.goal.action );
			Vector2 progress = achievement.progress;
			if ( progress.y==0 ){ progress = InitProgress ( progress, achievement ); }	// create target for progress.

			switch ( achievement.requirements.goal.targetIs )
			{
				case AchievementGoal.TargetType.TalliedItems:
					ProcessTargetTalliedItemAchievement ( achievement , stats, progress );
					break;
				case AchievementGoal.TargetType.Count:
					ProcessTargetCountAchievement ( achievement , stats, progress );
					break;
				case AchievementGoal.TargetType.TimeSinceLevelLoaded:
					ProcessTargetTimeSinceLevelLoadedAchievement ( achievement , stats, progress );
					break;
			}
		}
	}





	/// <summary>
	/// The flag is set before raising, so handlers already see achieved as true.
	/// </summary>
	private void Achieved ( Achievement achievement )
	{
		achievement.achieved = true;
		if ( Achievement!=null )
		{
			Achievement ( achievement );
		}
	}

	/// <summary>
	/// Parses target on each call, using float.Parse with the current culture; a non-numeric target
	/// throws FormatException. For val 10 and target "10": None gives true (at least), while Over
	/// and Under both give false.
	/// </summary>
	private bool DoesMeetTarget ( float val, string target, AchievementGoal.TargetPreposition targetPreposition )
	{
		switch ( targetPreposition )
		{
			case AchievementGoal.TargetPreposition.None:
				return val >= float.Parse(target);
			case AchievementGoal.TargetPreposition.Over:
				return val > float.Parse(target);
			case AchievementGoal.TargetPreposition.Under:
				return val < float.Parse(target);
		}
		return false;
	}

	private Vector2 InitProgress ( Vector2 progress, Achievement achievement )
	{
		switch ( achievement.requirements.goal.targetIs )
		{
			case AchievementGoal.TargetType.TalliedItems:
				break;
			case AchievementGoal.TargetType.Count:
				break;
			case AchievementGoal.TargetType.TimeSinceLevelLoaded:
				break;
		}
	
		return progress;
	}

	private void ProcessTargetTalliedItemAchievement ( Achievement achievement, BaseStatisticVO statistic, List<BaseStatisticVO> stats, Vector2 progress )
	{
		// Only statistics with the goal's action can advance this achievement.
		if ( achievement.requirements.goal.action!=statistic.action ) { return; }

		// An empty forLevels means any level; for example, with forLevels {2, 5}, a statistic from
		// level 3 is ignored.
		if ( achievement.requirements.forLevels.Count != 0 && !achievement.requirements.forLevels.Contains(statistic.levelId) ) { return; }
		
		ProcessTargetTalliedItemAchievement ( achievement, stats, progress );
	}
	
	/// <summary>
	/// The scope is chosen in order: inNumLevels above zero wins even when forLevels is also
	/// filled, then forLevels, then all levels.
	/// </summary>
	private void ProcessTargetTalliedItemAchievement ( Achievement achievement, List<BaseStatisticVO> stats, Vector2 progress )
	{
		bool isAchieved;
		if ( achievement.requirements.inNumLevels > 0 ) 
		{
			isAchieved = IsTargetNumItemsForNumLevels ( achievement.requirements.goal.item, achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, achievement.requirements.inNumLevels, stats, out progress );
		}
		else if ( achievement.requirements.forLevels.Count > 0 )
		{
			isAchieved = IsTargetNumItemsForLevels ( achievement.requirements.goal.item, achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, achievement.requirements.forLevels, stats, out progress );
		}
		else
		{
			isAchieved = IsTargetNumItemsAcrossAllLevels ( achievement.requirements.goal.item, achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, stats, out progress );
		}
		// Progress is stored even when the target is not yet met, so saves keep partial progress.
		achievement.progress = progress;
		if ( isAchieved && !achievement.achieved ) { Achieved ( achievement ); }
	}

	private void ProcessTargetCountAchievement ( Achievement achievement, BaseStatisticVO statistic, List<BaseStatisticVO> stats, Vector2 progress )
	{
		if ( achievement.requirements.goal.action!=statistic.action ) { return; }
		// BaseStatisticVO.Item.Any in the goal accepts a statistic of any item.
		if ( achievement.requirements.goal.item != statistic.item && achievement.requirements.goal.item != BaseStatisticVO.Item.Any ) { return; }
		if ( achievement.requirements.forLevels.Count != 0 && !achievement.requirements.forLevels.Contains(statistic.levelId) ) { return; }

		ProcessTargetCountAchievement ( achievement, stats, progress );
	}

	private void ProcessTargetCountAchievement ( Achievement achievement, List<BaseStatisticVO> stats, Vector2 progress )
	{
		bool isAchieved;
		if ( achievement.requirements.inNumLevels > 0 ) 
		{
			isAchieved = IsTargetCountForNumLevels ( achievement.requirements.goal.item, achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, achievement.requirements.inNumLevels, stats, out progress );
		}
		else if ( achievement.requirements.forLevels.Count > 0 )
		{
			isAchieved = IsTargetCountForLevels ( achievement.requirements.goal.item, achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, achievement.requirements.forLevels, stats, out progress );
		}
		else
		{
			isAchieved = IsTargetCountAcrossAllLevels ( achievement.requirements.goal.item, achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, stats, out progress );
		}
		achievement.progress = progress;
		if ( isAchieved && !achievement.achieved ) { Achieved ( achievement ); }
	}

	/// <summary>
	/// Only the action is checked here; no item or level filter is applied before evaluation.
	/// </summary>
	private void ProcessTargetTimeSinceLevelLoadedAchievement ( Achievement achievement, BaseStatisticVO statistic, List<BaseStatisticVO> stats, Vector2 progress )
	{
		if ( achievement.requirements.goal.action!=statistic.action ) { return; }
		if ( achievement.requirements.goal.action != statistic.action ) { return; }

		ProcessTargetTimeSinceLevelLoadedAchievement ( achievement, stats, progress );
	}

	private void ProcessTargetTimeSinceLevelLoadedAchievement ( Achievement achievement, List<BaseStatisticVO> stats, Vector2 progress )
	{
		bool isAchieved;
		if ( achievement.requirements.inNumLevels > 0 ) 
		{
			isAchieved = IsTargetTimeSinceLevelLoadedForNumLevels ( achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, achievement.requirements.inNumLevels, stats, out progress );
		}
		else if ( achievement.requirements.forLevels.Count > 0 )
		{
			isAchieved = IsTargetTimeSinceLevelLoadedForLevels ( achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, achievement.requirements.forLevels, stats, out progress );
		}
		else
		{
			isAchieved = IsTargetTimeSinceLevelLoadedAcrossAllLevels ( achievement.requirements.goal.target, achievement.requirements.goal.targetPreposition, stats, out progress );
		}
		achievement.progress = progress;
		if ( isAchieved && !achievement.achieved ) { Achieved ( achievement ); }
	}


	/// <summary>
	/// statistics must already be set by Init; each callback evaluates against its own category
	/// list, such as collects for OnCollect.
	/// </summary>
	public void OnCollect ( BaseStatisticVO collect )
	{
		ProcessAchievements ( collect, statistics.collects );
	}

	public void OnDeath ( BaseStatisticVO death )
	{
		ProcessAchievements ( death, statistics.deaths );
	}

	public void OnUse ( BaseStatisticVO use )
	{
		ProcessAchievements ( use, statistics.uses );
	}

	public void OnAirborne ( BaseStatisticVO airborne )
	{
	}

	public void OnSequence ( BaseStatisticVO sequence )
	{
	}

	/// <summary>
	/// Level completions are checked against the levelCompletes list.
	/// </summary>
	public void OnLevelComplete ( BaseStatisticVO levelComplete )
	{
		ProcessAchievements ( levelComplete, statistics.levelCompletes );
	}
}
