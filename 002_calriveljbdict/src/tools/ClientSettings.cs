/*
 * Keeps client settings in two static in-memory tables and mirrors them to one XML file: plain
 * string values by key, and one string table per provider, keyed as group and name joined by '|'.
 * LoadSettings replaces both tables from the file and leaves them empty if the file is absent.
 * SaveSettings rewrites the whole file from the tables, so changes made through the setters are
 * lost unless it runs afterwards. Typed getters parse the stored string and fall back to the
 * default; typed setters store ToString output.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace calrivel.jbdict.tools
{
	/// <summary>
	/// Client settings kept in settings.xml of the user folder: plain values by key, and a table of
	/// values for each provider of a group.
	/// </summary>
	public class ClientSettings
	{
		/// <summary>
		/// Both tables start empty, so every getter returns its default until LoadSettings has run.
		/// </summary>
		private static Hashtable hmSettings = new Hashtable();
		private static Hashtable hmProviderSettings = new Hashtable();

		private static string GetSettingsFile()
		{
			return Globals.GetAppUserDir() + Path.DirectorySeparatorChar + "settings.xml";
		}

		public static void LoadSettings()
		{
			// The tables are replaced, not cleared, so a Hashtable handed out earlier by
			// GetProviderSettings no longer reaches SaveSettings.
			hmSettings = new Hashtable();
			hmProviderSettings = new Hashtable();
			string sFile = GetSettingsFile();
			if (!File.Exists(sFile))
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			// A malformed file throws here, after both tables have already been emptied.
			doc.Load(sFile);
			foreach (XmlElement el in doc.DocumentElement.SelectNodes("setting"))
			{
				hmSettings[el.GetAttribute("key")] = el.GetAttribute("value");
			}
			foreach (XmlElement elProvider in doc.DocumentElement.SelectNodes("provider"))
			{
				// Going through GetProviderSettings merges provider elements with the same group
				// and name into one table, with later values winning.
				Hashtable hmValues = GetProviderSettings(elProvider.GetAttribute("group"), elProvider.GetAttribute("name"));
				foreach (XmlElement el in elProvider.SelectNodes("setting"))
				{
					hmValues[el.GetAttribute("key")] = el.GetAttribute("value");
				}
			}
		}

		public static void SaveSettings()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("settings");
			doc.AppendChild(root);
			WriteValues(root, hmSettings);
			foreach (string sKey in hmProviderSettings.Keys)
			{
				XmlElement elProvider = doc.CreateElement("provider");
				// Undoes the join; e.g. key "Edict|Main" gives group "Edict" and name "Main".
				string[] asKey = sKey.Split('|');
				elProvider.SetAttribute("group", asKey[0]);
				elProvider.SetAttribute("name", asKey[1]);
				WriteValues(elProvider, (Hashtable)hmProviderSettings[sKey]);
				root.AppendChild(elProvider);
			}
			// Rewrites the whole file; Hashtable order is not kept, so element order can change
			// between saves.
			doc.Save(GetSettingsFile());
		}

		private static void WriteValues(XmlElement parent, Hashtable hmValues)
		{
			foreach (DictionaryEntry entry in hmValues)
			{
				XmlElement el = parent.OwnerDocument.CreateElement("setting");
				el.SetAttribute("key", (string)entry.Key);
				// Values are cast to string, so any other type put into a provider table throws
				// InvalidCastException here.
				el.SetAttribute("value", (string)entry.Value);
				parent.AppendChild(el);
			}
		}

		public static string GetClientSetting(string sKey, string sDefault)
		{
			return GetHashSetting(hmSettings, sKey, sDefault);
		}

		public static void SetClientSetting(string sKey, string sValue)
		{
			SetHashSetting(hmSettings, sKey, sValue);
		}

		public static int GetClientSettingInt(string sKey, int iDefault)
		{
			int iValue;
			// A missing key gives TryParse null, which fails, so the default is used; e.g. a
			// stored "abc" with default 20 returns 20.
			return int.TryParse(GetClientSetting(sKey, null), out iValue) ? iValue : iDefault;
		}

		public static void SetClientSettingInt(string sKey, int iValue)
		{
			SetClientSetting(sKey, iValue.ToString());
		}

		public static long GetClientSettingLong(string sKey, long lDefault)
		{
			long lValue;
			return long.TryParse(GetClientSetting(sKey, null), out lValue) ? lValue : lDefault;
		}

		public static void SetClientSettingLong(string sKey, long lValue)
		{
			SetClientSetting(sKey, lValue.ToString());
		}

		public static bool GetClientSettingBool(string sKey, bool bDefault)
		{
			bool bValue;
			// bool.TryParse ignores case, so it reads back the "True" or "False" that the setter
			// writes.
			return bool.TryParse(GetClientSetting(sKey, null), out bValue) ? bValue : bDefault;
		}

		public static void SetClientSettingBool(string sKey, bool bValue)
		{
			SetClientSetting(sKey, bValue.ToString());
		}

		/// <summary>
		/// The provider's own table; changes to it are kept by SetProviderSettings.
		/// </summary>
		public static Hashtable GetProviderSettings(string sGroup, string sProvider)
		{
			string sKey = sGroup + "|" + sProvider;
			// The first request creates and registers an empty table, so even a read-only lookup
			// adds a provider entry that SaveSettings will write.
			if (!hmProviderSettings.ContainsKey(sKey))
			{
				hmProviderSettings[sKey] = new Hashtable();
			}
			return (Hashtable)hmProviderSettings[sKey];
		}

		public static void SetProviderSettings(string sGroup, string sProvider, Hashtable hmValues)
		{
			// Replaces the registered table; the previous instance is no longer saved.
			hmProviderSettings[sGroup + "|" + sProvider] = hmValues;
		}

		public static string GetHashSetting(Hashtable hmValues, string sKey, string sDefault)
		{
			string sValue = (string)hmValues[sKey];
			// Only a missing key or a stored null falls back to the default; an empty string is
			// returned as it is.
			return sValue == null ? sDefault : sValue;
		}

		public static void SetHashSetting(Hashtable hmValues, string sKey, string sValue)
		{
			hmValues[sKey] = sValue;
		}
	}
}
