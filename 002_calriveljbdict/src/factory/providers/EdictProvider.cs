/*
 * Describes the EDICT Japanese-English dictionary set to the rest of the program: fixed names, one
 * translation, an import dialog and alphabet-based resolution. GetDictionaryNameByWord picks an
 * EDICT dictionary from the Unicode ranges of the word's characters, then falls back to a romaji
 * test and finally to English-Japanese. GetDictSetForTranslation builds an OtherDictSetData from
 * the same names and files, writing the kana and kanji ranges as text. Dictionary names and files
 * come from EdictUtils.
 */
using System.Collections;
using System.Windows.Forms;

using calrivel.jbdict.factory.providers;
using calrivel.jbdict.factory.providers.edict;

namespace calrivel.jbdict.factory.providers
{
    public class EdictProvider : IDictionaryProvider
    {
        public string GetProviderName()
        {
            return "EDICT";
        }

        public string GetProviderShortName()
        {
            return "edict";
        }

        public string GetGeneralTranslationName()
        {
            return "Japanese-English";
        }

        public int GetNumberOfCurrentTranslations()
        {
            return 1;
        }

        /// <summary>
        /// The list holds a single entry, the general translation name, which agrees with
        /// GetNumberOfCurrentTranslations returning 1.
        /// </summary>
        public IList GetTranslationsList()
        {
            IList ls = new ArrayList();

            ls.Add(GetGeneralTranslationName());

            return ls;
        }

        /// <summary>
        /// This provider has no separate translation files, so callers get null rather than an
        /// empty list.
        /// </summary>
        public IList GetTranslationFiles(string sTranslation)
        {
            return null;
        }

        public IList GetDictionariesList(string sTranslation)
        {
            return EdictUtils.GetEdictDictionariesList();
        }

        /// <summary>
        /// The translation argument is ignored; the file is resolved from the dictionary name alone
        /// through its EdictTranslation value.
        /// </summary>
        public string GetDictionaryFile(string sTranslation, string sDictionaryName)
        {
            EdictTranslation edictType = EdictUtils.GetEdictTranslation(sDictionaryName);
            return EdictUtils.GetEdictDictionaryFile(edictType);
        }

        public bool IsImportAvailable()
        {
            return true;
        }

        public Form GetImportDialog()
        {
            return new ImportEdictDialog();
        }

        public DictionaryResolveType GetResolveType(string sTranslation)
        {
            return DictionaryResolveType.ALPHABET;
        }


        /// <summary>
        /// A null or empty word keeps whatever dictionary the caller already has selected.
        /// </summary>
        public string GetDictionaryNameByWord(string sTranslation, string sWord, string sCurrentDictName)
        {
            if (sWord == null || sWord.Length == 0) {
                return sCurrentDictName;
            }

            char[] charWord = sWord.ToCharArray();

            // The first character that falls in any tested range decides the result, so "aた" goes
            // to Kana-English: 'a' (0x61) matches nothing and 'た' lies in 0x3040-0x30FF. The range
            // 0xFF00-0xFFEF also covers full-width Latin letters, which are sent to Kana-English
            // too.
            for (int i = 0; i < charWord.Length; i++) {
                // KANA
                if (charWord[i] >= 0x3040 && charWord[i] <= 0x30FF) {
                    return EdictUtils.GetEdictDictionaryName(EdictTranslation.EDICT_KANA_ENGLISH);
                }

                // HALF-WIDTH KANA
                if (charWord[i] >= 0xFF00 && charWord[i] <= 0xFFEF) {
                    return EdictUtils.GetEdictDictionaryName(EdictTranslation.EDICT_KANA_ENGLISH);
                }

                // KATAKANA PHONETIC EXTENSIONS
                if (charWord[i] >= 0x31F0 && charWord[i] <= 0x31FF) {
                    return EdictUtils.GetEdictDictionaryName(EdictTranslation.EDICT_KANA_ENGLISH);
                }

                // KANJI
                if (charWord[i] >= 0x100) {
                    // This catch-all must stay after the kana tests because every kana range lies
                    // above 0x100; for "食べる" the first character 0x98DF misses the kana ranges and
                    // selects Kanji-English.
                    return EdictUtils.GetEdictDictionaryName(EdictTranslation.EDICT_KANJI_ENGLISH);
                }
            }

            // ROMAJI
            if (RomajiUtils.IsRomajiWord(sWord)) {
                return EdictUtils.GetEdictDictionaryName(EdictTranslation.EDICT_ROMAJI_ENGLISH);
            }

            return EdictUtils.GetEdictDictionaryName(EdictTranslation.EDICT_ENGLISH_JAPANESE);
        }
        
        public string GetProperString(string sTranslation)
        {
            // Returns a fixed sample entry for display; the translation argument is not consulted.
            return "I. beer &#12499;&#12540;&#12523;";
        }

        public calrivel.jbdict.factory.providers.other.OtherDictSetData GetDictSetForTranslation(string sTranslation)
        {
            calrivel.jbdict.factory.providers.other.OtherDictSetData data = new calrivel.jbdict.factory.providers.other.OtherDictSetData();

            string generalTranslationName = GetGeneralTranslationName();

            data.DictSetProvider = GetProviderName();
            data.DictSetName = generalTranslationName;
            data.DictSetResolveType = "alpha";
            data.DictSetProperString = GetProperString(generalTranslationName);

            IList dictsList = GetDictionariesList(generalTranslationName);

            foreach (string dictName in dictsList) {
                calrivel.jbdict.factory.providers.other.OtherDictData dictData = new calrivel.jbdict.factory.providers.other.OtherDictData();
                dictData.DictionaryName = dictName;
                dictData.DictionaryFile = GetDictionaryFile(generalTranslationName, dictName);

                // The alphabet text repeats the ranges tested in GetDictionaryNameByWord, so
                // changing one without the other makes the two selections disagree. Only the two
                // named dictionaries get an alphabet here; any other name in the list is added
                // without one.
                switch (dictData.DictionaryName) {
                    case "Kana-English Dictionary":
                        dictData.DictionaryAlphabet = ">= 0x31F0 & <= 0x31FF | >= 0x3040 & <= 0x30FF | >= 0xFF00 & <= 0xFFEF";
                        break;
                    case "Kanji-English Dictionary":
                        dictData.DictionaryAlphabet = ">= 0x100";
                        break;
                }

                data.DictSetDicts.Add(dictData);
            }

            return data;
        }

        public override string ToString()
        {
            // Gives "Japanese-English - EDICT".
            return GetGeneralTranslationName() + " - " + GetProviderName();
        }
    }
}
