/*
 * Describes the CEDICT source to the dictionary factory: one "Chinese-English" translation whose
 * dictionaries, and the file behind each name, come from CedictUtils. Import goes through
 * ImportCedictDialog. The sTranslation argument is ignored throughout, since there is only one
 * translation.
 */
using System.Collections;
using System.Windows.Forms;

using calrivel.jbdict.factory.providers.cedict;

namespace calrivel.jbdict.factory.providers
{
    /// <summary>
    /// The CEDICT dictionaries (Pinyin-English, Hanzi-English, English-Chinese), made by ImportCedictDialog.
    /// </summary>
    public class CedictProvider : IDictionaryProvider
    {
        public string GetProviderName()
        {
            return "CEDICT";
        }

        public string GetProviderShortName()
        {
            return "cedict";
        }

        public string GetGeneralTranslationName()
        {
            return "Chinese-English";
        }

        /// <summary>
        /// This matches the single entry that GetTranslationsList returns.
        /// </summary>
        public int GetNumberOfCurrentTranslations()
        {
            return 1;
        }

        public IList GetTranslationsList()
        {
            // The only entry is GetGeneralTranslationName, so the name callers get here is the
            // same one they pass back as sTranslation.
            IList ls = new ArrayList();

            ls.Add(GetGeneralTranslationName());

            return ls;
        }

        public IList GetTranslationFiles(string sTranslation)
        {
            return null;
        }

        public IList GetDictionariesList(string sTranslation)
        {
            return CedictUtils.GetCedictDictionariesList();
        }

        public string GetDictionaryFile(string sTranslation, string sDictionaryName)
        {
            // The dictionary name is first mapped to its CedictTranslation value, and that value
            // gives the file name. ImportCedictDialog writes each dictionary under the same file
            // name.
            CedictTranslation cit = CedictUtils.GetCedictTranslation(sDictionaryName);
            return CedictUtils.GetCedictDictionaryFile(cit);
        }

        public bool IsImportAvailable()
        {
            return true;
        }

        public Form GetImportDialog()
        {
            return new ImportCedictDialog();
        }

        /// <summary>
        /// A word not found is looked for in the other CEDICT dictionaries in turn.
        /// </summary>
        public DictionaryResolveType GetResolveType(string sTranslation)
        {
            return DictionaryResolveType.DICTIONARY;
        }

        public string GetDictionaryNameByWord(string sTranslation, string sWord, string sCurrentDictName)
        {
            // The current dictionary is always kept, so the word being looked up never switches
            // dictionaries here.
            return sCurrentDictName;
        }

        public string GetProperString(string sTranslation)
        {
            return "I. China &#20013;&#22269;";
        }

        /// <summary>
        /// No dictionary set properties for CEDICT.
        /// </summary>
        public calrivel.jbdict.factory.providers.other.OtherDictSetData GetDictSetForTranslation(string sTranslation)
        {
            return null;
        }

        public override string ToString()
        {
            // This gives "Chinese-English - CEDICT".
            return GetGeneralTranslationName() + " - " + GetProviderName();
        }
    }
}
