/*
 * Maps each EdictTranslation value to a display name and a .jbd file name, and maps display names
 * back to values. The name switch is the single table that the reverse lookup and the list builder
 * both go through.
 */
using System;
using System.Collections;

namespace calrivel.jbdict.factory.providers.edict
{
	public class EdictUtils
	{
		public static string GetEdictDictionaryName(EdictTranslation cit)
		{
			switch (cit)
			{
				case EdictTranslation.EDICT_KANJI_ENGLISH:		return "Kanji-English Dictionary";
				case EdictTranslation.EDICT_KANA_ENGLISH:		return "Kana-English Dictionary";
				case EdictTranslation.EDICT_ROMAJI_ENGLISH:		return "Romaji-English Dictionary";
				case EdictTranslation.EDICT_ENGLISH_JAPANESE:	return "English-Japanese Dictionary";
				default: throw new Exception("Invalid EDICT translation type: " + (int)cit);
			}
		}

		/// <summary>
		/// Finds the value by a linear scan over every enum value, comparing display names exactly
		/// and case-sensitively; an unknown or null name throws. Because GetEdictDictionaryName
		/// throws for values outside its switch, an enum member without a case there would make
		/// this scan throw too.
		/// </summary>
		public static EdictTranslation GetEdictTranslation(string sEdictTranslationName)
		{
			foreach (object o in Enum.GetValues(typeof(EdictTranslation)))
			{
				if (GetEdictDictionaryName((EdictTranslation)o).Equals(sEdictTranslationName))
				{
					return (EdictTranslation) o;
				}
			}
			throw new Exception("Invalid EDICT translation name: " + sEdictTranslationName);
		}

		/// <summary>
		/// Names come in the order Enum.GetValues returns them, which is ascending numeric value,
		/// so list positions follow that order.
		/// </summary>
		public static ArrayList GetEdictDictionariesList()
		{
			ArrayList list = new ArrayList();
			foreach (object o in Enum.GetValues(typeof(EdictTranslation)))
			{
				list.Add(GetEdictDictionaryName((EdictTranslation)o));
			}
			return list;
		}

		public static string GetEdictDictionaryFile(EdictTranslation cit)
		{
			switch (cit)
			{
				case EdictTranslation.EDICT_KANJI_ENGLISH:		return "Kanji-English.jbd";
				case EdictTranslation.EDICT_KANA_ENGLISH:		return "Kana-English.jbd";
				case EdictTranslation.EDICT_ROMAJI_ENGLISH:		return "Romaji-English.jbd";
				case EdictTranslation.EDICT_ENGLISH_JAPANESE:	return "English-Japanese.jbd";
				default: throw new Exception("Invalid EDICT translation type: " + cit);
			}
		}

	}
}
