/*
 * The explicit values start at 1, so each EDICT translation keeps its number if members are
 * reordered.
 */
namespace calrivel.jbdict.factory.providers.edict
{
	/// <summary>
	/// EDICT translations
	/// </summary>
	public enum EdictTranslation
	{
		EDICT_KANJI_ENGLISH = 1,
		EDICT_KANA_ENGLISH = 2,
		EDICT_ROMAJI_ENGLISH = 3,
		EDICT_ENGLISH_JAPANESE = 4
	}
}
