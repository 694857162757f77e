/*
 * One statistic event record that serializes to XML with every field as an attribute. Factory
 * classes and subclasses fill in action, item and levelId, plus whichever other fields their event
 * uses.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class BaseStatisticVO
{
	[XmlAttribute("action")]
	public Action action;
	[XmlAttribute("item")]
	public Item item;
	[XmlAttribute("levelId")]
	public int levelId;
	[XmlAttribute("playthroughId")]
	public int playthroughId;
	[XmlAttribute("timeSinceLevelLoad")]
	public float timeSinceLevelLoad;
	[XmlAttribute("playerState")]
	public int playerState;
	
	/// <summary>
	/// This is a float because it holds different things depending on action: airborne time,
	/// sequence length or level rating.
	/// </summary>
	[XmlAttribute("count")]
	public float count;
	[XmlAttribute("position")]
	public string position;
	
	public enum Action{None, Use, Death, Sequence, Collect, Airborne, LevelComplete};
	public enum Item{None, Any, Balloon, Grapple, Camo, Spider, Bee, Cockroach, CactusSpine, Cactus, Seconds, JellyBean, Enemy, FallDeathTrigger, Rating, Key, Stomper, Boss};
	
	public BaseStatisticVO()
	{
	}
	
	public BaseStatisticVO(Action action, Item item, int levelId)
	{
		this.action = action;
		this.item = item;
		this.levelId = levelId;
	}
}
