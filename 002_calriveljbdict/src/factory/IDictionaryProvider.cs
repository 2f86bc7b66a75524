/*
 * Declares what every dictionary source must supply: its names, its translations with their files
 * and dictionaries, an import dialog with an availability query, and per-translation helpers such
 * as picking a dictionary for a word.
 */
using System.Collections;
using System.Windows.Forms;

using calrivel.jbdict.factory.providers.other;

namespace calrivel.jbdict.factory
{
	public interface IDictionaryProvider
	{
		string GetProviderName();
		string GetProviderShortName();
		int GetNumberOfCurrentTranslations();
		IList GetTranslationsList();
		IList GetTranslationFiles( string sTranslation );
		IList GetDictionariesList( string sTranslation );
		string GetDictionaryFile( string sTranslation, string sDictionaryName );
		
		bool IsImportAvailable();
		Form GetImportDialog();
		DictionaryResolveType GetResolveType( string sTranslation );
		string GetDictionaryNameByWord( string sTranslation, string sWord, string sCurrentDictName );
		string GetProperString( string sTranslation );
		OtherDictSetData GetDictSetForTranslation( string sTranslation );
	}
}
