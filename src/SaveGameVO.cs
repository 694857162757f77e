/*
 * Everything the save file holds: the levels, the achievements' progress and the statistics.
 */
using System.Xml.Serialization;

[XmlRoot("SaveGame")]
public class SaveGameVO
{
	public LevelDataVO levelData = new LevelDataVO();
	[XmlArray("Achievements"), XmlArrayItem("Achievement")]
	public Achievement[] achievements = new Achievement[0];
	[XmlIgnore]
	public StatisticData staticsticData;
}
