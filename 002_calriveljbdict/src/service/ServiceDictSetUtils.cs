/*
 * Turns the update service's dict-sets XML into a list of ServiceDictSetData, each holding its
 * ServiceDictData entries in document order, in one pass over the string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace calrivel.jbdict.service
{
	public class ServiceDictSetUtils
	{
		/// <summary>
		/// Reads the service's dict-sets XML: &lt;dictsets&gt;&lt;dictset provider translation date package link&gt;
		/// &lt;dict name file words sizekb descr/&gt;... with dates as "yyyy-MM-ddTHH:mm:ss".
		/// </summary>
		public static List<ServiceDictSetData> GetDictSetsList(string sXml)
		{
			List<ServiceDictSetData> list = new List<ServiceDictSetData>();
			XmlDocument doc = new XmlDocument();
			// With no resolver, LoadXml does not fetch any external DTD or entity that the string
			// refers to.
			doc.XmlResolver = null;
			doc.LoadXml(sXml);
			foreach (XmlElement elSet in doc.DocumentElement.SelectNodes("dictset"))
			{
				ServiceDictSetData dictSet = new ServiceDictSetData();
				dictSet.DictProvider = elSet.GetAttribute("provider");
				dictSet.DictTranslation = elSet.GetAttribute("translation");
				// The "s" pattern accepts only the sortable form; a missing attribute comes back
				// as an empty string, which ParseExact rejects with a FormatException, so the
				// whole call fails and no partial list is returned.
				dictSet.VersionDate = DateTime.ParseExact(elSet.GetAttribute("date"), "s", CultureInfo.InvariantCulture);
				dictSet.PackageName = elSet.GetAttribute("package");
				dictSet.DownloadLink = elSet.GetAttribute("link");
				foreach (XmlElement elDict in elSet.SelectNodes("dict"))
				{
					ServiceDictData dict = new ServiceDictData();
					dict.DictName = elDict.GetAttribute("name");
					dict.DictFile = elDict.GetAttribute("file");
					// int.Parse throws on an empty or non-numeric words or sizekb value, which
					// also ends the whole parse.
					dict.Words = int.Parse(elDict.GetAttribute("words"));
					dict.SizeKB = int.Parse(elDict.GetAttribute("sizekb"));
					dict.ShortDesc = elDict.GetAttribute("descr");
					dictSet.Dicts.Add(dict);
				}
				list.Add(dictSet);
			}
			return list;
		}
	}
}
