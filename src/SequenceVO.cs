/*
 * Sequence statistic record whose count holds the sequence length, an int widened to float.
 */
using UnityEngine;
using System;

public class SequenceVO : BaseStatisticVO
{
	public SequenceVO()
	{
		action = Action.Sequence;
		item = Item.None;
	}
	
	public SequenceVO(Item item, int count, int levelId) : base(Action.Sequence, item, levelId)
	{
		this.count = count;
	}
}
