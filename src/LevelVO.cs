/*
 * The saved state of one level, keyed by its scene index: whether it is locked, and its cogs.
 */
using System.Xml.Serialization;

public class LevelVO
{
	[XmlAttribute("id")]
	public int id;
	[XmlAttribute("locked")]
	public bool locked = true;
	public LevelRatingVO rating = new LevelRatingVO();
}
