/*
 * Reads an XML property list into plain collections: dict becomes Dictionary<string, object>,
 * array becomes List<object>, and the scalar tags become string, int, float, bool, DateTime or
 * byte[].
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace LANROTO.DataStructure
{
	public static class PList
	{
		/// <summary>
		/// Parses the text of an XML plist and returns the value of its root element.
		/// </summary>
		public static object readPlistSource(string source)
		{
			XElement root = XDocument.Parse(source).Root;
			if (root.Name.LocalName == "plist")
			{
				foreach (XElement child in root.Elements())
				{
					return ReadValue(child);
				}
			}
			return ReadValue(root);
		}

		private static object ReadValue(XElement element)
		{
			switch (element.Name.LocalName)
			{
				case "dict":
					Dictionary<string, object> dict = new Dictionary<string, object>();
					List<XElement> children = new List<XElement>(element.Elements());
					for (int i = 0; i + 1 < children.Count; i += 2)
					{
						dict[children[i].Value] = ReadValue(children[i + 1]);
					}
					return dict;
				case "array":
					List<object> list = new List<object>();
					foreach (XElement child in element.Elements())
					{
						list.Add(ReadValue(child));
					}
					return list;
				case "integer":
					return int.Parse(element.Value, CultureInfo.InvariantCulture);
				case "real":
					return float.Parse(element.Value, CultureInfo.InvariantCulture);
				case "true":
					return true;
				case "false":
					return false;
				case "date":
					return DateTime.Parse(element.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
				case "data":
					return Convert.FromBase64String(element.Value.Trim());
				default:
					return element.Value;
			}
		}
	}
}
