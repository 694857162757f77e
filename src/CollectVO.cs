/*
 * Builds a Collect statistic record from the collected item, the level, the position and the time
 * since level load. The position is stored as the Vector3's string form, not as numbers.
 */
using UnityEngine;
using System;

public class CollectVO
{
	public CollectVO()
	{
	}
	
	public static BaseStatisticVO Create(BaseStatisticVO.Item item, int levelId, Vector3 position, float timeSinceLevelLoad)
	{
		BaseStatisticVO baseStatisticVO = new BaseStatisticVO();
		
		baseStatisticVO.action = BaseStatisticVO.Action.Collect;
		baseStatisticVO.levelId = levelId;
		baseStatisticVO.position = position.ToString();
		baseStatisticVO.item = item;
		baseStatisticVO.timeSinceLevelLoad = timeSinceLevelLoad;
		
		return baseStatisticVO;
	}
}
