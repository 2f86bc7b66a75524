/*
 * Maps each CEDICT translation type to its display name and its .jbd file name, and turns a
 * display name back into a type. GetCedictTranslation and GetCedictDictionariesList both walk the
 * enum values through GetCedictDictionaryName, so a name changed there changes both the lookup and
 * the list.
 */
using System;
using System.Collections;

namespace calrivel.jbdict.factory.providers.cedict {
	
	public class CedictUtils {
		public static String GetCedictDictionaryName(CedictTranslation cit) {	
			switch (cit) {
				case CedictTranslation.CEDICT_PINYIN_ENGLISH: return "Pinyin-English Dictionary";
				case CedictTranslation.CEDICT_HANZI_ENGLISH: return "Hanzi-English Dictionary";
				case CedictTranslation.CEDICT_ENGLISH_CHINESE: return "English-Chinese Dictionary";
				// Any value outside the three handled cases throws, and the int cast makes the
				// message show the numeric value.
				default:  throw new Exception("Invalid CEDICT translation type: " + (int)cit);
			}
		}
		
		/// <summary>
		/// Matching uses String.Equals, so it is exact and case-sensitive: "pinyin-english
		/// dictionary" throws.
		/// </summary>
		public static CedictTranslation GetCedictTranslation(String sCedictTranslationName) {	
			foreach (CedictTranslation cit in Enum.GetValues(typeof(CedictTranslation))) {
				String sCedictName = GetCedictDictionaryName(cit);
				if (sCedictName.Equals(sCedictTranslationName)) {
					return cit;
				}
			}
			throw new Exception("Invalid CEDICT translation name: " + sCedictTranslationName);
		}
		
		public static ArrayList GetCedictDictionariesList() {
			ArrayList list = new ArrayList();
			foreach (CedictTranslation cit in Enum.GetValues(typeof(CedictTranslation))) {
				String sCedictName = GetCedictDictionaryName(cit);
				list.Add(sCedictName);
			}
			return list;
		}
		
		public static String GetCedictDictionaryFile(CedictTranslation cit) {	
			switch (cit) {
				case CedictTranslation.CEDICT_PINYIN_ENGLISH: return "Pinyin-English.jbd";
				case CedictTranslation.CEDICT_HANZI_ENGLISH: return "Hanzi-English.jbd";
				case CedictTranslation.CEDICT_ENGLISH_CHINESE: return "English-Chinese.jbd";
				default:  throw new Exception("Invalid CEDICT translation type: " + cit);
			}
		}
	}
}
