/*
 * The saved levels, looked up by scene index.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class LevelDataVO
{
	[XmlArray("Levels"), XmlArrayItem("Level")]
	public List<LevelVO> levels = new List<LevelVO>();

	/// <summary>
	/// Returns the level with the given scene index, or null when the save has none.
	/// </summary>
	public LevelVO GetDataForId(int id)
	{
		foreach (LevelVO level in levels)
		{
			if (level.id == id)
				return level;
		}
		return null;
	}
}
