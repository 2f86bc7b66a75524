/*
 * Declares a one-word lookup that returns the name of a dictionary.
 */
using System;

namespace calrivel.jbdict.factory.providers.other
{
	public interface ICustomDictResolver
	{
		String GetDictionaryNameByWord(String sWord);
	}
}
