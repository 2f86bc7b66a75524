/*
 * Maps a translation direction to the dictionary name that the resolver returns.
 */
using System;

namespace calrivel.bgenresolver
{
	public enum BgEnTranslation { BULGARIAN_ENGLISH=1, ENGLISH_BULGARIAN=2 }
	class BgEnUtils
	{
		public static String GetBgEnDictionaryName(BgEnTranslation cit) {
			switch(cit) {
				case BgEnTranslation.BULGARIAN_ENGLISH:
				    return "Bulgarian-English Dictionary"; // translations Bg->En
				case BgEnTranslation.ENGLISH_BULGARIAN:
				    return "English-Bulgarian Dictionary"; // translations En->Bg
				default:
				    // Reached only by a value cast from an unlisted integer, such as
				    // (BgEnTranslation)0.
				    throw new Exception("Invalid Bg-En translation type: "+((int)cit));
			}
		}
	}
}
