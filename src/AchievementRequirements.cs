/*
 * A goal plus its level scope; inNumLevels above zero overrides forLevels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AchievementRequirements
{
	public AchievementGoal goal;

	public int inNumLevels;
	/// <summary>
	/// Empty means the goal applies on any level.
	/// </summary>
	public List<int> forLevels = new List<int>();
}
