/*
 * Presents dictionary sets read from descriptor files as translations, one per set, to the
 * dictionary provider interface. GetTranslationsList loads and caches the descriptors in dictSets.
 * Every other lookup searches that cached list, so before that call they find nothing and return
 * null, empty or default values. GetDictionaryNameByWord chooses a word's dictionary by the set's
 * resolve type. ALPHABET checks each dictionary's alpha rules in turn. CUSTOM calls a class loaded
 * by reflection and cached by class name. DICTIONARY keeps the current dictionary.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using calrivel.jbdict.factory.providers.other;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory.providers
{
	public class OtherDictsProvider : IDictionaryProvider
	{
		/// <summary>
		/// Stays null until GetTranslationsList runs, which GetNumberOfCurrentTranslations reports
		/// as zero.
		/// </summary>
		List<OtherDictSetData> dictSets;

		#region IDictionaryProvider Members

		public String GetProviderName()
		{
			return "OTHER";
		}

		public String GetProviderShortName()
		{
			return "other";
		}

		public int GetNumberOfCurrentTranslations()
		{
			return dictSets != null ? dictSets.Count : 0;
		}

		public IList GetTranslationsList()
		{
			// Each call reloads the descriptors and replaces the list that all other lookups use.
			dictSets = OtherDictUtils.LoadAllDictSetDescriptors();

			IList translations = new ArrayList();
			foreach(OtherDictSetData dictSet in dictSets)
			{
				translations.Add(dictSet.DictSetName);
			}
			return translations;
		}

		public IList GetTranslationFiles(String sTranslation)
		{
			OtherDictSetData dictSet = OtherDictUtils.GetDictSet(dictSets, sTranslation);
			// An unknown translation gives null here, while GetDictionariesList gives an empty
			// list for the same case.
			if(dictSet == null) return null;

			IList files = new ArrayList();
			files.Add(dictSet.DictSetFile);
			// The set file always comes first; the custom assembly file is added only when the
			// descriptor names one.
			if(dictSet.DictSetCustomAssembly != null && dictSet.DictSetCustomAssembly.Length > 0)
			{
				files.Add(dictSet.DictSetCustomAssembly);
			}
			return files; 
		}

		public IList GetDictionariesList(String sTranslation)
		{
			IList dictNames = new ArrayList();

			OtherDictSetData dictSet = OtherDictUtils.GetDictSet(dictSets, sTranslation);
			if(dictSet == null) return dictNames;

			foreach(OtherDictData dict in dictSet.DictSetDicts)
			{
				dictNames.Add(dict.DictionaryName);
			}

			return dictNames;
		}

		public String GetDictionaryFile(String sTranslation, String sDictionaryName)
		{
			OtherDictSetData dictSet = OtherDictUtils.GetDictSet(dictSets, sTranslation);
			if(dictSet == null) return string.Empty;

			OtherDictData dict = OtherDictUtils.GetDictByName(dictSet, sDictionaryName);
			if(dict == null) return string.Empty;

			return dict.DictionaryFile;
		}

		public bool IsImportAvailable()
		{
			return false;
		}

		public Form GetImportDialog()
		{
			return null;
		}

		/// <summary>
		/// Matches the descriptor text case-insensitively by prefix, so "Alphabetical" gives
		/// ALPHABET and "customResolver" gives CUSTOM. A missing set, null text or unmatched text
		/// falls back to DICTIONARY.
		/// </summary>
		public DictionaryResolveType GetResolveType(String sTranslation)
		{
			OtherDictSetData dictSet = OtherDictUtils.GetDictSet(dictSets, sTranslation);
			if(dictSet == null) return DictionaryResolveType.DICTIONARY;

			if(dictSet.DictSetResolveType != null)
			{
				if(dictSet.DictSetResolveType.ToLower().StartsWith("dict"))
					return DictionaryResolveType.DICTIONARY;
				if(dictSet.DictSetResolveType.ToLower().StartsWith("alpha"))
					return DictionaryResolveType.ALPHABET;
				if(dictSet.DictSetResolveType.ToLower().StartsWith("custom"))
					return DictionaryResolveType.CUSTOM;
			}

			return DictionaryResolveType.DICTIONARY;
		}

		/// <summary>
		/// Keyed by class name alone, so two sets naming the same class with different assemblies
		/// share the first instance created; a type that is not found is stored as null and is not
		/// searched again.
		/// </summary>
		Dictionary<String, Object> dictResolvers = new Dictionary<string, object>();
		private Object GetCustomDictResolver(String sClassName, String sAssemblyName)
		{
			if(sClassName == null || sClassName.Length == 0) return null;

			if(dictResolvers.ContainsKey(sClassName)) return dictResolvers[sClassName];

			Assembly assm = null;
			// 1. Load the Assembly
			if(sAssemblyName != null && sAssemblyName.Length > 0)
			{
				// The assembly is expected in a subfolder, named by the provider short name
				// "other", under the dictionary directory.
				String sOriginalAssm = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar + GetProviderShortName() + Path.DirectorySeparatorChar + sAssemblyName;
				// The copy overwrites any earlier file of the same name in the app temp directory.
				String sTempAssm = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + sAssemblyName;

				/// Copy the assembly in a temporary directory.
				/// That's because we don't want to lock the dird assembly.
				File.Copy(sOriginalAssm, sTempAssm, true);

				assm = Assembly.LoadFrom(sTempAssm);
			}

			// 2. Get the Type of the custom class
			Type custType = assm != null ? assm.GetType(sClassName) : Type.GetType(sClassName);
			// Without an assembly name, Type.GetType only finds types in the calling assembly or
			// mscorlib unless the name is assembly-qualified.
			if(custType == null)
			{
				dictResolvers[sClassName] = null;
				return null;
			}

			// 3. Create an instance of the custom clas
			Object custDict = custType.GetConstructor(new Type[] { }).Invoke(null);
			// The instance comes from the public parameterless constructor and is cached, so later
			// words reuse it.
			dictResolvers[sClassName] = custDict;
			return custDict;
		}

		public String GetDictionaryNameByWord(String sTranslation, String sWord, String sCurrentDictName)
		{
			// Check if we have valid data
			OtherDictSetData dictSet = OtherDictUtils.GetDictSet(dictSets, sTranslation);
			if(dictSet == null) return sCurrentDictName;
			// A null or empty word, or an unknown translation, keeps the current dictionary.
			if(sWord == null || sWord.Length == 0) return sCurrentDictName;

			DictionaryResolveType resolveType = GetResolveType(sTranslation);
			if(resolveType == DictionaryResolveType.ALPHABET)
			{
				foreach(OtherDictData dict in dictSet.DictSetDicts)
				{
					// The first dictionary in descriptor order whose rules match wins, so the
					// order of dictionaries in the set matters.
					if(OtherDictUtils.CheckWordForAlphaRules(sWord, dict.AlphaRules))
					{
						return dict.DictionaryName;
					}
				}

				// If the word doesn't match any group, leave it in the current one
				///  (if there is a wrong valued word for whatever reason)
			}
			else if(resolveType == DictionaryResolveType.CUSTOM)
			{
				// 1) Load the assembly
				// 2) Get the class name
				Object resolver = GetCustomDictResolver(dictSet.DictSetCustomClass, dictSet.DictSetCustomAssembly);
				if(resolver == null) return sCurrentDictName;

				// 3) Call the :GetDictionaryNameByWord( string )" method on the class.
				System.Type[] paramDef =  {typeof(String)};
				Object[] paramVal = { sWord };

				// The method is found by name and a single String parameter, so any public method
				// with that shape works, whether or not the class implements ICustomDictResolver.
				MethodInfo mi = resolver.GetType().GetMethod("GetDictionaryNameByWord", paramDef);
				if(mi == null) return sCurrentDictName;
				String sResolvedDictName = mi.Invoke(resolver, paramVal) as String;

				// A null result, a result that is not a string, or an empty result keeps the
				// current dictionary.
				if(sResolvedDictName == null || sResolvedDictName.Length == 0) return sCurrentDictName;

				return sResolvedDictName;
			}
			
			// DICTIONARY sets and unmatched ALPHABET words end here unchanged.
			return sCurrentDictName;
		}

		public String GetProperString(String sTranslation)
		{
			OtherDictSetData dictSet = OtherDictUtils.GetDictSet(dictSets, sTranslation);
			if(dictSet == null) return string.Empty;

			return dictSet.DictSetProperString;
		}
		#endregion

		/// <summary>
		/// Gives callers outside the interface the cached set; this is null before
		/// GetTranslationsList runs or for an unknown name.
		/// </summary>
		public OtherDictSetData GetDictSetForTranslation(String sTranslation)
		{
			return OtherDictUtils.GetDictSet(dictSets, sTranslation);
		}

		public override String ToString()
		{
			return "Other Dictionaies - OTHER";
		}
	}
}
