/*
 * Keeps a registry of dictionary providers and answers lookup, counting and listing questions
 * about them. On first use, the static constructor scans the providers namespace, creates an
 * instance of each type that implements IDictionaryProvider, and stores it in one shared hashtable
 * keyed by provider name. Lookups read that table, and the "allowed" variants filter it through
 * DictSettings by each provider's short name. Counting, naming and date methods combine provider
 * metadata with the file system: a provider's files are expected in a subfolder of the dictionary
 * directory named by its short name, and *.jbd files there are treated as installed dictionaries.
 * Translation listings wrap each translation name together with its provider in a
 * DictTranslationData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using calrivel.jbdict.factory.providers;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory {
   /// <summary>
   /// This factory is used to create IDictionaryProvider instances by dictionary provider name(provider's short name).
   /// </summary>
   public class DictionaryProviderFactory {
      /// <summary>
      /// HashMap containing all providers and their names
      /// </summary>
      private static Hashtable hmProviders;


      /// <summary>
      /// Runs once, before any static member is used. Every provider type found must have a public
      /// parameterless constructor and a distinct provider name. If not, GetConstructor returns
      /// null or Hashtable.Add throws on the duplicate key, the type initializer fails, and the
      /// whole class becomes unusable.
      /// </summary>
      static DictionaryProviderFactory() {
         hmProviders = new Hashtable();
         ArrayList types = ResUtils.GetTypesInPackage("calrivel.jbdict.factory.providers");
         foreach (Type type in types) {
            // The interface is matched by its full name string, so a provider counts only if it
            // implements the interface declared in exactly that namespace.
            if (type.GetInterface("calrivel.jbdict.factory.IDictionaryProvider") != null) {
               IDictionaryProvider provider = (IDictionaryProvider) type.GetConstructor(Type.EmptyTypes).Invoke(null);
               string name = provider.GetProviderName();
               hmProviders.Add(name, provider);
            }
         }

      }

      /// <summary>
      /// Returns sorted names of all providers.
      /// </summary>
      /// <returns></returns>
      public static ArrayList GetAllProviderNames() {
         // Copies the keys into a new list, so callers may change or sort the result without
         // touching the registry. Sorting uses the default string comparer.
         ArrayList al = new ArrayList(hmProviders.Keys);
         al.Sort();
         return al;
      }

      /// <summary>
      /// Returns all providers.
      /// </summary>
      /// <returns></returns>
      public static ArrayList GetAllProviders() {
         // Walks the sorted names rather than the hashtable, so the providers come back in name
         // order instead of hashtable order.
         ArrayList alNames = GetAllProviderNames();
         ArrayList al = new ArrayList();
         foreach (string name in alNames) {
            IDictionaryProvider provider = GetProviderByName(name);
            if (provider != null) {
               al.Add(provider);
            }
         }
         return al;
      }

      /// <summary>
      /// Returns names of allowed providers only (from hash from settings).
      /// </summary>
      /// <returns></returns>
      public static ArrayList GetAllowedProvidersNames() {
         // Filters on the short name reported by each provider, but the returned list holds full
         // provider names, still in sorted order.
         ArrayList alNames = GetAllProviderNames();
         ArrayList al = new ArrayList();
         foreach (string name in alNames) {
            IDictionaryProvider provider = GetProviderByName(name);
            if (provider != null) {
               string sProviderShortName = provider.GetProviderShortName();
               bool bIsProviderAllowed = DictSettings.IsProviderAllowed(sProviderShortName);
               if (bIsProviderAllowed) {
                  al.Add(name);
               }
            }
         }
         return al;
      }

      /// <summary>
      /// Returns allowed providers only (from hash from settings).
      /// </summary>
      /// <returns></returns>
      public static ArrayList GetAllowedProviders() {
         // Builds on the sorted allowed names, so the allowed providers keep name order.
         // GetSingleProvider and GetTotalNumberOfDicts iterate in this order.
         ArrayList alNames = GetAllowedProvidersNames();
         ArrayList al = new ArrayList();
         foreach (string name in alNames) {
            IDictionaryProvider provider = GetProviderByName(name);
            if (provider != null) {
               al.Add(provider);
            }
         }
         return al;
      }

      /// <summary>
      /// Returns IDictionaryProvider by its name.
      /// </summary>
      /// <param name="sProviderName"></param>
      /// <returns></returns>
      public static IDictionaryProvider GetProviderByName(string sProviderName) {
         // A missing name returns null instead of throwing. A null name makes Hashtable.Contains
         // throw ArgumentNullException.
         if (!hmProviders.Contains(sProviderName)) {
            return null;
         }
         return (IDictionaryProvider) hmProviders[sProviderName];
      }

      /// <summary>
      /// Returns IDictionaryProvider by its short name.
      /// </summary>
      /// <param name="sShortName"></param>
      /// <returns></returns>
      public static IDictionaryProvider GetProviderByShortName(string sShortName) {
         // Linear scan in hashtable order, which is not defined. If two providers report the same
         // short name, which one is returned is not fixed. Returns null when nothing matches.
         ICollection col = hmProviders.Values;
         foreach (IDictionaryProvider provider in col) {
            if (provider.GetProviderShortName().Equals(sShortName)) {
               return provider;
            }
         }
         return null;
      }

      /// <summary>
      /// Returns IDictionaryProvider by its "ToString".
      /// </summary>
      /// <param name="sProviderToString"></param>
      /// <returns></returns>
      public static IDictionaryProvider GetProviderByToString(string sProviderToString) {
         // Compares each provider's ToString with an exact, case-sensitive Equals. A null argument
         // never matches and yields null.
         ICollection col = hmProviders.Values;
         foreach (IDictionaryProvider provider in col) {
            if (provider.ToString().Equals(sProviderToString)) {
               return provider;
            }
         }
         return null;
      }

      /// <summary>
      /// "Other" provider is the default one.
      /// </summary>
      /// <returns></returns>
      public static IDictionaryProvider GetOtherProvider() {
         // Looks up the provider name key "OTHER", not the short name. Callers never receive null
         // here: a missing provider raises a plain Exception.
         IDictionaryProvider provider = GetProviderByName("OTHER");
         if (provider == null) {
            throw new Exception("'Other' dictionary provider not found!");
         }
         return provider;
      }

      /// <summary>
      /// Counts every *.jbd file in the folder &lt;dir&gt;&lt;separator&gt;&lt;short name&gt;,
      /// without checking the files against the provider's dictionary list. For example, dir "D"
      /// and short name "xy" give "D\xy" on Windows. Returns 0 for a null or empty dir, a null
      /// provider or a missing folder. The three-letter "*.jbd" pattern of Directory.GetFiles also
      /// matches longer extensions that start with jbd.
      /// </summary>
      public static int GetNumberOfProviderDicts(string sDictsDir, IDictionaryProvider provider) {
         int iRes = 0;
         if (sDictsDir == null || sDictsDir.Length == 0 || provider == null) {
            return iRes;
         }

         string sPath = sDictsDir
            + Path.DirectorySeparatorChar
            + provider.GetProviderShortName();
         if (!Directory.Exists(sPath)) {
            return iRes;
         }

         string[] aFiles = Directory.GetFiles(sPath, "*.jbd");
         iRes = aFiles.Length;
         return iRes;
      }

      /// <summary>
      /// Same count, taken from the configured dictionary directory.
      /// </summary>
      public static int GetNumberOfProviderDicts(IDictionaryProvider provider) {
         return GetNumberOfProviderDicts(DictSettings.DictionaryDirectory, provider);
      }

      /// <summary>
      /// Sums only allowed providers, so files of disallowed providers in the same directory are
      /// not counted.
      /// </summary>
      public static int GetTotalNumberOfDicts(string sDictsDir) {
         ArrayList al = GetAllowedProviders();

         int iRes = 0;
         foreach (IDictionaryProvider current in al) {
            iRes += GetNumberOfProviderDicts(sDictsDir, current);
         }
         return iRes;
      }

      public static int GetTotalNumberOfDicts() {
         return GetTotalNumberOfDicts(DictSettings.DictionaryDirectory);
      }

      /// <summary>
      /// Returns the first allowed provider, in name order, that has at least one .jbd file, even
      /// if other providers also have files. Returns null if none has any.
      /// </summary>
      public static IDictionaryProvider GetSingleProvider() {
         ArrayList al = GetAllowedProviders();
         foreach (IDictionaryProvider current in al) {
            int i = GetNumberOfProviderDicts(DictSettings.DictionaryDirectory, current);
            if (i > 0) {
               return current;
            }
         }
         return null;
      }

      /// <summary>
      /// Returns a provider only if it is the sole allowed provider with .jbd files. For example,
      /// allowed A (0 files), B (2) and C (0) yield B. If C also had 1 file, the loop returns null
      /// when it reaches C.
      /// </summary>
      public static IDictionaryProvider GetOnlyProvider() {
         ArrayList al = GetAllowedProviders();
         IDictionaryProvider found = null;
         foreach (IDictionaryProvider current in al) {
            int i = GetNumberOfProviderDicts(DictSettings.DictionaryDirectory, current);
            if (i > 0) {
               if (found == null) {
                  found = current;
               } else {
                  return null;
               }
            }
         }
         if(found != null) {
            // A single provider still yields null when it reports more than one current
            // translation, so a non-null result also means a translation count of at most one.
            int iTranslationCount = found.GetNumberOfCurrentTranslations();
            if (iTranslationCount > 1) {
               found = null;
            }
         }
         return found;
      }

      /// <summary>
      /// Maps a file back to its dictionary name. It applies FileUtils.GetFileName to the argument,
      /// then compares that with each file name from GetDictionaryFile, walking translations and
      /// their dictionaries in provider order. The comparison is case-sensitive, and the first
      /// match wins. Returns an empty string for null or empty input or when nothing matches.
      /// </summary>
      public static string GetDictionaryNameByFilename(IDictionaryProvider provider, string sDictFile) {
         if (provider == null // provider null
            || sDictFile == null
            || sDictFile.Length == 0) {
            return String.Empty;
         }

         sDictFile = FileUtils.GetFileName(sDictFile);
         IList alTranslations = provider.GetTranslationsList();
         foreach (string translation in alTranslations) {
            IList alCurrentDicts = provider.GetDictionariesList(translation);
            foreach (string sCurrentDictName in alCurrentDicts) {
               string sCurrentDictFile = provider.GetDictionaryFile(translation, sCurrentDictName);
               if (sCurrentDictFile != null
                  && sCurrentDictFile.Length > 0
                  && sCurrentDictFile.Equals(sDictFile)) {
                  // found
                  return sCurrentDictName;
               }
            }
         }
         return String.Empty;
      }

      /// <summary>
      /// Used when only one "translation" is installed.
      /// </summary>
      /// <param name="provider"></param>
      /// <returns>Dictionary name or empty string if not found</returns>
      public static string GetSingleProviderDictionary(IDictionaryProvider provider) {
         if (provider == null) {
            return string.Empty;
         }
         // Uses the same <directory><separator><short name> folder layout as the counting methods.
         string sPath = DictSettings.DictionaryDirectory
                        + Path.DirectorySeparatorChar
                        + provider.GetProviderShortName();
         if (!Directory.Exists(sPath)) {
            return String.Empty;
         }
         // Directory.GetFiles does not promise an order, so when several files map to names, which
         // dictionary name is returned depends on the file system.
         string[] aFiles = Directory.GetFiles(sPath, "*.jbd");
         foreach (string file in aFiles) {
            string sDictName = GetDictionaryNameByFilename(provider, file);
            if (sDictName.Length > 0) {
               return sDictName;
            }
         }
         return String.Empty;
      }

      /// <summary>
      /// Returns the translations of the given provider.
      /// </summary>
      /// <param name="provider"></param>
      /// <returns></returns>
      public static List<DictTranslationData> GetProviderTranslations(IDictionaryProvider provider) {
         // Creates one DictTranslationData per translation name, each pointing at the same
         // provider. A null provider yields an empty list, not null.
         List<DictTranslationData> res = new List<DictTranslationData>();
         if (provider == null) {
            return res;
         }

         IList ilTranslations = provider.GetTranslationsList();
         foreach (string translation in ilTranslations) {
            DictTranslationData data = new DictTranslationData();
            data.DictProvider = provider;
            data.TranslationName = translation;
            res.Add(data);
         }
         return res;
      }

      /// <summary>
      /// Returns the sorted translations of all allowed providers.
      /// </summary>
      /// <returns></returns>
      public static List<DictTranslationData> GetAllowedProviderTranslations() {
         List<DictTranslationData> res = new List<DictTranslationData>();

         ArrayList providers = GetAllowedProviders();
         foreach (IDictionaryProvider provider in providers) {
            res.AddRange(GetProviderTranslations(provider));
         }
         // Sorting relies on the default comparer of DictTranslationData, so the order across
         // providers comes from that type's comparison, not from provider order.
         res.Sort();
         return res;
      }

      /// <summary>
      /// Returns the sorted translations of all providers.
      /// </summary>
      /// <returns></returns>
      public static List<DictTranslationData> GetAllProviderTranslations() {
         List<DictTranslationData> res = new List<DictTranslationData>();

         // Unlike GetAllowedProviderTranslations, this includes providers the settings do not
         // allow.
         ArrayList providers = GetAllProviders();
         foreach (IDictionaryProvider provider in providers) {
            res.AddRange(GetProviderTranslations(provider));
         }
         res.Sort();
         return res;
      }
      /// <summary>
      /// Returns the first translation of the provider or an empty string.
      /// </summary>
      /// <param name="provider"></param>
      /// <returns></returns>
      public static string GetDefaultTranslation(IDictionaryProvider provider) {
         // The provider must not be null, because it is dereferenced at once. The first entry of
         // its translation list is taken as the default.
         IList list = provider.GetTranslationsList();
         if (list != null && list.Count > 0) {
            return (string) list[0];
         }
         return string.Empty;
      }

      /// <summary>
      /// Counts only the dictionaries of one translation that are actually on disk. It joins the
      /// folder with each file name from GetDictionaryFile and looks for that exact string among
      /// the GetFiles results. For example, folder "D\xy" and file "a.jbd" give "D\xy\a.jbd",
      /// counted only if GetFiles returned that same string. ArrayList.Contains uses case-sensitive
      /// Equals, so letter case must match exactly.
      /// </summary>
      public static int GetNumberOfProviderDicts(IDictionaryProvider provider, string sTranslation) {
         int iRes = 0;

         string sPath = DictSettings.DictionaryDirectory
                        + Path.DirectorySeparatorChar
                        + provider.GetProviderShortName();
         if (!Directory.Exists(sPath)) {
            return iRes;
         }
         // downloaded .jbd files
         IList alDictsInDir = new ArrayList(Directory.GetFiles(sPath, "*.jbd"));
         // With no .jbd files, nothing can match, so the provider's list is not read at all.
         if (alDictsInDir.Count == 0) {
            return iRes;
         }

         // dictionaries
         IList alDictFiles = provider.GetDictionariesList(sTranslation);
         foreach (string sDictName in alDictFiles) {
            // d.jbd full path
            string sDictFile = provider.GetDictionaryFile(sTranslation, sDictName);
            // Dictionaries without a file name are skipped rather than joined into a bare folder
            // path.
            if (sDictFile != null && sDictFile.Length != 0) {
               sDictFile = sPath + Path.DirectorySeparatorChar + sDictFile;
               // exists ?
               if (alDictsInDir.Contains(sDictFile)) {
                  iRes++;
               }
            }
         }
         return iRes;
      }



      /// <summary>
      /// Returns the dictionary names of all translations except the excluded one.
      /// </summary>
      /// <param name="provider"></param>
      /// <param name="sTranToExclude"></param>
      /// <returns></returns>
      public static IList GetProviderDictNames(IDictionaryProvider provider, string sTranToExclude) {
         {
            // A null or empty exclusion keeps every translation. Otherwise, exactly one name is
            // skipped, compared case-insensitively with the invariant culture. Names from
            // different translations are appended as they are, so duplicates remain.
            ArrayList alDictNames = new ArrayList();
            if (provider == null) {
               return alDictNames;
            }

            IList translations = provider.GetTranslationsList();
            foreach (string sTrans in translations) {
               if (sTranToExclude != null && sTranToExclude.Length > 0 && sTranToExclude.Equals(sTrans, StringComparison.InvariantCultureIgnoreCase)) {
                  continue; // exclude
               }
               IList alDicts = provider.GetDictionariesList(sTrans);
               alDictNames.AddRange(alDicts);
            }
            return alDictNames;
         }
      }


      /// <summary>
      /// Returns the dictionary files of all translations except the excluded one.
      /// </summary>
      /// <param name="provider"></param>
      /// <param name="sTranToExclude"></param>
      /// <returns></returns>
      public static IList GetProviderDictFiles(IDictionaryProvider provider, string sTranToExclude) {
         // Walks translations and dictionaries in the same order as GetProviderDictNames and adds
         // one entry per dictionary, including null or empty file values. The two lists therefore
         // line up by index whenever the provider returns the same lists.
         ArrayList alDictFiles = new ArrayList();
         if (provider == null) {
            return alDictFiles;
         }

         IList translations = provider.GetTranslationsList();
         foreach (string sTrans in translations) {
            if (sTranToExclude != null && sTranToExclude.Length > 0 && sTranToExclude.Equals(sTrans, StringComparison.InvariantCultureIgnoreCase)) {
               continue; // exclude
            }
            IList alDicts = provider.GetDictionariesList(sTrans);
            foreach (string sCurrentDict in alDicts) {
               string sDictFile = provider.GetDictionaryFile(sTrans, sCurrentDict);
               alDictFiles.Add(sDictFile);
            }
         }
         return alDictFiles;
      }

      /// <summary>
      /// Includes all "translation" files and all dictionary files.
      /// </summary>
      /// <param name="provider"></param>
      /// <param name="sTranName"></param>
      /// <returns></returns>
      private static IList GetAllTranslationFiles(IDictionaryProvider provider, string sTranName) {
         // Lists the dictionary files first, then any extra files the provider reports for the
         // translation. A null or empty extra list adds nothing.
         IList alFiles = new ArrayList();

         IList dictNames = provider.GetDictionariesList(sTranName);
         foreach (string sDictName in dictNames) {
            string sDictFile = provider.GetDictionaryFile(sTranName, sDictName);
            alFiles.Add(sDictFile);
         }
         IList translationFiles = provider.GetTranslationFiles(sTranName);
         if (translationFiles != null && translationFiles.Count > 0) {
            foreach (string sFile in translationFiles) {
               alFiles.Add(sFile);
            }
         }

         return alFiles;
      }

      /// <summary>
      /// Returns the oldest last write time of the translation's existing files, or null.
      /// </summary>
      /// <param name="provider"></param>
      /// <param name="sTranName"></param>
      /// <returns></returns>
      public static DateTime? GetTranslationDate(IDictionaryProvider provider, string sTranName) {
         // Returns null for a null provider, an empty translation name or a missing provider
         // folder.
         if (provider == null
            || sTranName == null
            || sTranName.Length == 0) {
            return null;
         }

         IList alDictFiles = GetAllTranslationFiles(provider, sTranName);

         string sPath = DictSettings.DictionaryDirectory
                        + Path.DirectorySeparatorChar
                        + provider.GetProviderShortName();
         if (!Directory.Exists(sPath)) {
            return null;
         }

         // Keeps the earliest last-write time among files that exist. Files missing from disk are
         // skipped, and null comes back if none exist. For example, files written at T1 and at an
         // earlier T2 give T2.
         DateTime? dateRet = null;
         foreach (string sCurrentFile in alDictFiles) {
            // A null or empty file entry produces just the folder plus separator. File.Exists is
            // false for a directory path, so such entries are skipped.
            string sFileFullPath = sPath + Path.DirectorySeparatorChar + sCurrentFile;
            if (File.Exists(sFileFullPath)) {
               // File.GetLastWriteTime returns local time, so the result is in local time as well.
               DateTime dateFile = File.GetLastWriteTime(sFileFullPath);
               if (dateRet == null) {
                  dateRet = dateFile;
               } else if (dateRet.Value > dateFile) {
                  dateRet = dateFile;
               }
            }
         }
         return dateRet;
      }
   }
}
