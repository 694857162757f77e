/*
 * A level's rating: one cog of each type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class LevelRatingVO
{
	[XmlArray("Cogs"), XmlArrayItem("Cog")]
	public List<CogVO> cogs = new List<CogVO>();

	/// <summary>
	/// Returns the cog of the given type, adding it unearned the first time it is asked for.
	/// </summary>
	public CogVO GetCog(CogVO.Type type)
	{
		foreach (CogVO cog in cogs)
		{
			if (cog.type == type)
				return cog;
		}

		CogVO newCog = new CogVO(type);
		cogs.Add(newCog);
		return newCog;
	}
}
