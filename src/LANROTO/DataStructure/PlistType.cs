/*
 * Encoding choices for a property list: automatic, binary or XML.
 */
namespace LANROTO.DataStructure
{
	public enum plistType
	{ 
		Auto, 
		Binary, 
		Xml
	};
}
