/*
 * Statistic record for one airborne stretch, with the airborne time stored in count.
 */
using UnityEngine;
using System;

public class AirborneVO : BaseStatisticVO
{
	public AirborneVO()
	{
		action = Action.Airborne;
		item = Item.None;
	}
	
	public AirborneVO(float time, Item item, int levelId) : base(Action.Airborne, item, levelId)
	{
		count = time;
	}
}
