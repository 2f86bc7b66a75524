/*
 * Static helpers that take names and extensions apart from file paths through FileInfo, and strip
 * characters Windows forbids in file names. Most of them return an empty string for null or empty
 * input.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace calrivel.jbdict.tools
{
	public class FileUtils
	{
		public static string GetFileExt(string sFileName)
		{
			if (sFileName == null || sFileName.Length == 0)
			{
				return "";
			}
			FileInfo fi = new FileInfo(sFileName);
			string sExt = fi.Extension;
			if (sExt.StartsWith("."))
			{
				sExt = sExt.Substring(1);
			}
			return sExt;
		}

		public static string GetFileName(string sFileName)
		{
			if (sFileName == null || sFileName.Length == 0)
			{
				return "";
			}
			FileInfo fi = new FileInfo(sFileName);
			return fi.Name;
		}
		
		/// <summary>
		/// Cuts the extension's length off the name. For "a/b.tar.gz", Name is "b.tar.gz" and
		/// Extension is ".gz", so the result is "b.tar".
		/// </summary>
		public static string GetFileNameNoExt(string sFilePath)
		{
			if (sFilePath == null || sFilePath.Length == 0)
			{
				return "";
			}
			FileInfo fi = new FileInfo(sFilePath);
			string sName = fi.Name;
			string sExtension = fi.Extension;
			if (sExtension.Length > 0)
			{
				sName = sName.Substring(0, sName.Length - sExtension.Length);
			}
			return sName;
		}

		public static bool IsDirectory(string sFilePath)
		{
			if (sFilePath == null || sFilePath.Length == 0)
			{
				return false;
			}
			// File.GetAttributes throws when the path does not exist, so this is not an existence
			// test.
			return (File.GetAttributes(sFilePath) & FileAttributes.Directory) != 0;
		}

		/// <summary>
		/// Returns null for blank input. Otherwise it keeps the part after the last platform
		/// separator and drops reserved characters, so "x:y?.txt" becomes "xy.txt".
		/// </summary>
		public static string GetProperFileName(string sName)
		{
			if (sName == null || sName.Trim().Length == 0)
			{
				return null;
			}
			int n = sName.LastIndexOf(Path.DirectorySeparatorChar);
			if (n >= 0)
			{
				sName = sName.Substring(n + 1);
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < sName.Length; ++i)
			{
				char c = sName[i];
				if (c == '\\' || c == '/' || c == ':' || c == '*' || c == '?' || c == '"' || c == '<' || c == '>' || c == '|')
				{
					continue;
				}
				sb.Append(c);
			}
			return sb.ToString().Trim();
		}



	}
}
