/*
 * Builds a LevelComplete statistic record with item Rating and the int rating stored in the float
 * count, together with the level, the time since level load and the playthrough number.
 */
using UnityEngine;
using System;

public class LevelCompleteVO
{
	public LevelCompleteVO()
	{
	}
	
	public static BaseStatisticVO Create(int rating, int levelId, float timeSinceLevelLoad, int playthroughId)
	{
		BaseStatisticVO baseStatisticVO = new BaseStatisticVO();
		
		baseStatisticVO.playthroughId = playthroughId;
		baseStatisticVO.action = BaseStatisticVO.Action.LevelComplete;
		baseStatisticVO.levelId = levelId;
		baseStatisticVO.item = BaseStatisticVO.Item.Rating;
		baseStatisticVO.count = rating;
		baseStatisticVO.timeSinceLevelLoad = timeSinceLevelLoad;

		return baseStatisticVO;
	}
}
