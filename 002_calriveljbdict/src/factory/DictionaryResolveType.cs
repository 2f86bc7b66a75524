/*
 * Lists the three ways a dictionary set picks a word's dictionary.
 */
namespace calrivel.jbdict.factory
{
	public enum DictionaryResolveType { DICTIONARY = 1, ALPHABET, CUSTOM }
}
