/*
 * Chooses a dictionary name for a word by its first letter only: a Cyrillic letter from U+0410 to
 * U+044F selects the Bulgarian-English name, and any other letter selects the English-Bulgarian
 * one.
 */
using System;

namespace calrivel.bgenresolver
{
	public class BgEnCustomResolver
	{
		public String GetDictionaryNameByWord(String sWord) {
			if(sWord == null || sWord.Length == 0) return null;
			char[] charWord = sWord.ToCharArray();
			for(int i=0; i<charWord.Length; i++) {
				// Digits, spaces and punctuation are skipped, so "1 dog" is decided by 'd'.
				if(!Char.IsLetter(charWord[i])) continue;
				if(charWord[i] >= '\u0410' && charWord[i] <= '\u042F') { // Bulgarian alphabet (capital letters)
					return BgEnUtils.GetBgEnDictionaryName(BgEnTranslation.BULGARIAN_ENGLISH);
				}
				else if(charWord[i] >= '\u0430' && charWord[i] <= '\u044F') { // Bulgarian alphabet (small letters)
					return BgEnUtils.GetBgEnDictionaryName(BgEnTranslation.BULGARIAN_ENGLISH);
				}
				return BgEnUtils.GetBgEnDictionaryName(BgEnTranslation.ENGLISH_BULGARIAN);
			}
			// A word with no letters at all, such as "123", ends up here.
			return null;
		}
	}
}
