/*
 * Holds no data and builds nothing; StatisticData.OnUse takes a BaseStatisticVO.
 */
using UnityEngine;

public class UseVO
{
	public UseVO()
	{
	}
}
