namespace calrivel.jbdict.factory.providers.cedict
{
	/// <summary>
	/// Dictionary types -- CEDICT Chinese dictionaries
	/// </summary>
	public enum CedictTranslation
	{
		/// <summary>
		/// Values start at 1, so default(CedictTranslation) matches no member.
		/// </summary>
		CEDICT_PINYIN_ENGLISH = 1,
		CEDICT_HANZI_ENGLISH = 2,
		CEDICT_ENGLISH_CHINESE = 3
	}
}
