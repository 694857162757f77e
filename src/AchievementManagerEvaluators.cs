using System.Collections.Generic;
using UnityEngine;

public partial class AchievementManager {
	private bool IsTargetNumItemsForNumLevels(BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, int inNumLevels, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetNumItemsForLevels(BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<int> forLevels, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetNumItemsAcrossAllLevels(BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetCountForNumLevels(BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, int inNumLevels, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetCountForLevels(BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<int> forLevels, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetCountAcrossAllLevels(BaseStatisticVO.Item item, string target, AchievementGoal.TargetPreposition targetPreposition, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetTimeSinceLevelLoadedForNumLevels(string target, AchievementGoal.TargetPreposition targetPreposition, int inNumLevels, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetTimeSinceLevelLoadedForLevels(string target, AchievementGoal.TargetPreposition targetPreposition, List<int> forLevels, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
	private bool IsTargetTimeSinceLevelLoadedAcrossAllLevels(string target, AchievementGoal.TargetPreposition targetPreposition, List<BaseStatisticVO> stats, out Vector2 progress) { throw new System.NotImplementedException("pending"); }
}
