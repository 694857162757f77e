/*
 * One of a level's three cogs: finishing the level, collecting its tokens, and beating its par time.
 */
using System.Xml.Serialization;

public class CogVO
{
	public enum Type
	{
		didFinish,
		didCollect,
		didParTime
	}

	[XmlAttribute("type")]
	public Type type;
	[XmlAttribute("achieved")]
	public bool achieved;

	public CogVO()
	{
	}

	public CogVO(Type type)
	{
		this.type = type;
	}
}
