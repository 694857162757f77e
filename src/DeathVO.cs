/*
 * Builds a Death statistic record whose item is the cause of death. It also holds the level, the
 * position as a Vector3 string, the time since level load and the player's state as an int, and
 * leaves playthroughId at zero.
 */
using UnityEngine;
using System;

public class DeathVO
{
	public DeathVO()
	{
	}
	
	public static BaseStatisticVO Create(BaseStatisticVO.Item cause, int levelId, Vector3 position, float timeSinceLevelLoad, int playerState)
	{
		BaseStatisticVO baseStatisticVO = new BaseStatisticVO();
		
		baseStatisticVO.action = BaseStatisticVO.Action.Death;
		baseStatisticVO.item = cause;
		baseStatisticVO.levelId = levelId;
		baseStatisticVO.position = position.ToString();
		baseStatisticVO.timeSinceLevelLoad = timeSinceLevelLoad;
		baseStatisticVO.playerState = playerState;
		
		return baseStatisticVO;
	}
}
