/*
 * Builds the upload XML in a fresh document, one file element per list entry in list order, and
 * returns it as a string.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using calrivel.jbdict.tools;

namespace calrivel.jbdict.uploader
{
	/// <summary>
	/// Writes the list of files an upload session announces:
	/// &lt;upload&gt;&lt;file name="..." size="..." saved="false"/&gt;...&lt;/upload&gt;
	/// </summary>
	public class UploadXmlWriter
	{
		public static string GetSettingsXml(List<UploadFileData> fileList)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement elUpload = xmlDoc.CreateElement("upload");
			xmlDoc.AppendChild(elUpload);
			foreach (UploadFileData fileData in fileList)
			{
				XmlElement elFile = xmlDoc.CreateElement("file");
				XmlUtils.SetAttribute(elFile, "name", fileData.FileName);
				XmlUtils.SetAttribute(elFile, "size", fileData.FileSize.ToString());
				XmlUtils.SetAttribute(elFile, "saved", fileData.FileSaved ? "true" : "false");
				elUpload.AppendChild(elFile);
			}
			// No declaration was added, so the result starts at the upload element; an empty list
			// gives an upload element with no children.
			return xmlDoc.OuterXml;
		}
	}
}
