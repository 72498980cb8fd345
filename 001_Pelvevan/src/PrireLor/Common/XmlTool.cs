/*
 * Serializes any object to an XML string with XmlSerializer and reads one back for a given type;
 * null input returns null in both directions, as does an empty string when loading.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PrireLor.Common
{
	/// <summary>
	/// Xml工具
	/// </summary>
	public static class XmlTool
	{
		/// <summary>
		/// 将数据保存成Xml格式
		/// </summary>
		/// <param name="sourceObj"></param>
        /// <param name="xmlRootName"></param>
		/// <returns></returns>
		public static string SaveToXml(object sourceObj, string xmlRootName = null)
		{
			if (sourceObj == null)
			{
				return null;
			}

			var type = sourceObj.GetType();

			// An empty root name keeps the type's default root element; otherwise the given name
			// becomes the root.
			XmlSerializer xs = string.IsNullOrEmpty(xmlRootName) ? new XmlSerializer(type) : new XmlSerializer(type, new XmlRootAttribute(xmlRootName));
            var sw = new StringWriter();
            xs.Serialize(sw, sourceObj);
			return sw.ToString();
		}
		
		
		public static object LoadFromXml(string xml, Type type)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return null;
			}
			
			XmlSerializer xs = new XmlSerializer(type);
			// DTDs are ignored and no resolver is set, so external references in the input are not
			// fetched.
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
			return xs.Deserialize(XmlReader.Create(new StringReader(xml), settings));
		}
	}
}
