/*
 * Installs a zipped dictionary package. The zip is checked for a root descriptor and unpacked into
 * a temp "packs" folder. The descriptor XML is then parsed into PackageDictionaryData entries, and
 * their files are moved into a provider folder under the dictionary directory. Each source and
 * destination path is confined to its base folder before it is moved. The temp folder is deleted
 * in a finally block whether the import succeeds or throws, and ImportPackage returns how many
 * dictionary files it moved.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;

using calrivel.jbdict.factory;
using calrivel.jbdict.factory.providers;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;


namespace calrivel.jbdict.impex
{
	public class ImportPackageHelper
	{
		/// <summary>
		/// Must sit in the zip root: InitPackageImport checks for it there, and ImportPackage reads
		/// it from the top of the extract folder.
		/// </summary>
		private const string sPackageDescriptor = "package_descr.xml";

		public static int ImportPackage(string sPackageFile, string sPassword, bool bDeletePackage)
		{
			int cnt = 0;

			try {
				string extractDir = InitPackageImport(sPackageFile, sPassword);

				if (extractDir == null) {
					return 0;
				}

				string descrFile = extractDir + Path.DirectorySeparatorChar + sPackageDescriptor;
				IList dicts = GetDictionariesList(descrFile);
				// Translation files and the destination folder come from the first entry only, so
				// every dictionary in one package lands in that provider's folder. A descriptor
				// with no dictionary element makes this index throw, and the finally block still
				// removes the temp folder.
				PackageDictionaryData firstDict = (PackageDictionaryData) dicts[0];
				IList files = GetTranslationFiles(firstDict);

				string dest_dir = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar +
					firstDict.ProviderName;

				// The provider name comes from the package, so a name such as "..\x" is rejected
				// here before any folder is created.
				CheckInsideDirectory(DictSettings.DictionaryDirectory, dest_dir);

				if (!Directory.Exists(dest_dir)) {
					Directory.CreateDirectory(dest_dir);
				}

				// Descriptor and custom assembly files are moved before the dictionaries but do
				// not count toward the result.
				foreach (string file in files) {
					string src_file = extractDir + Path.DirectorySeparatorChar + file;
					string dest_file = dest_dir + Path.DirectorySeparatorChar + file;

					CheckInsideDirectory(extractDir, src_file);
					CheckInsideDirectory(dest_dir, dest_file);

					// File.Move fails when the destination exists, so an existing file is deleted
					// first and the package copy replaces it.
					if (File.Exists(dest_file)) {
						File.Delete(dest_file);
					}

					File.Move(src_file, dest_file);
				}

				foreach (PackageDictionaryData data in dicts) {
					string src_file  = extractDir + Path.DirectorySeparatorChar + data.DictionaryFile;
					string dest_file = dest_dir + Path.DirectorySeparatorChar + data.DictionaryFile;

					CheckInsideDirectory(extractDir, src_file);
					CheckInsideDirectory(dest_dir, dest_file);

					if (File.Exists(dest_file)) {
						File.Delete(dest_file);
					}

					File.Move(src_file, dest_file);
					// Only dictionary files are counted, so a package with three dictionary
					// elements returns 3.
					cnt++;
				}

				if (bDeletePackage) {
					// Runs only after every move has succeeded; an exception above leaves the
					// package file in place.
					File.Delete(sPackageFile);
				}
			} 
			catch (Exception) {
				throw;
			}
			finally {
				TermPackageImport();
			}

			return cnt;
		}

		public static string InitPackageImport(string sPackageFile, string sPassword)
		{
			if (!File.Exists(sPackageFile)) {
				throw new Exception("Package not found: " + sPackageFile);
			}

			if (!ZipUtils.CheckFileInZipRoot(sPackageFile, sPassword, sPackageDescriptor)) {
				throw new Exception("Invalid dictionary package - package descriptor not found in '" + sPackageFile + "'!");
			}

			// Uses the same fixed folder that TermPackageImport deletes after the import.
			string extractDir = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + "packs";

			ZipUtils.ExtractFilesFromZip(sPackageFile, extractDir, sPassword);

			return extractDir;
		}

		private static void CheckInsideDirectory(string sBaseDir, string sPath)
		{
			// The trailing separator stops a sibling such as "C:\dicts2" from passing as inside
			// "C:\dicts". GetFullPath resolves "..", so "C:\dicts\..\x" becomes "C:\x" and is
			// rejected. The prefix test ignores case.
			string baseFull = Path.GetFullPath(sBaseDir + Path.DirectorySeparatorChar);
			string pathFull = Path.GetFullPath(sPath);

			if (!pathFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase)) {
				throw new Exception("Invalid dictionary package - path '" + sPath + "' is outside of '" + sBaseDir + "'!");
			}
		}

		public static void TermPackageImport()
		{
			string path = Globals.GetAppTempDir() + Path.DirectorySeparatorChar + "packs";

			if (Directory.Exists(path)) {
				Directory.Delete(path, true);
			}
		}

		/// <summary>
		/// Reads the descriptor in one forward pass. Attributes of provider and dictset elements
		/// are remembered and copied into each later dictionary element. A dictionary therefore
		/// takes the values of the nearest preceding provider and dictset elements, or empty
		/// strings if none came before. Element names are matched case-sensitively and attribute
		/// names in any case.
		/// </summary>
		public static IList GetDictionariesList(string sDescrFile)
		{
			IList packageDictionaryDataList = new ArrayList();
			XmlTextReader reader = null;

			string provider = string.Empty;

			string dictSetName = string.Empty;
			string dictSetDescr = string.Empty;
			string dictSetDescriptor = string.Empty;
			string dictSetCustomAssembly = string.Empty;

			try {
				if (!File.Exists(sDescrFile)) {
					throw new Exception("Invalid dictionary package - package descriptor not found in '" + sDescrFile + "'!");
				}

				reader = new XmlTextReader(sDescrFile);
				// With no resolver, external DTDs and entities referenced by the descriptor are
				// not fetched.
				reader.XmlResolver = null;

				while (reader.Read()) {
					switch (reader.NodeType) {
						case XmlNodeType.Element:
							if (reader.Name == "package") {
								while (reader.MoveToNextAttribute()) {
									switch (reader.Name.ToLower()) {
										case "product":
											// A package element whose product attribute is not
											// exactly "jbdict" aborts the parse; a package element
											// without that attribute passes.
											if (reader.Value == null || reader.Value != "jbdict") {
												throw new Exception("Invalid package - descriptor product is not 'jbdict' in '" + sDescrFile + "'!");
											}
											break;
									}
								}
							}
							else if (reader.Name == "provider") {
								while (reader.MoveToNextAttribute()) {
									switch (reader.Name.ToLower()) {
										case "name":
											provider = reader.Value;
											break;
									}
								}
							}
							else if (reader.Name == "dictset") {
								while (reader.MoveToNextAttribute()) {
									switch (reader.Name.ToLower()) {
										case "name":
											dictSetName = reader.Value;
											break;
										case "descr":
											dictSetDescr = reader.Value;
											break;
										case "descriptor":
											dictSetDescriptor = reader.Value;
											break;
										case "customassembly":
											dictSetCustomAssembly = reader.Value;
											break;
									}
								}
							}
							else if (reader.Name == "dictionary") {
								PackageDictionaryData data = new PackageDictionaryData();

								data.ProviderName = provider;
								
								data.DictSetName = dictSetName;
								data.DictSetDescr = dictSetDescr;
								data.DictSetDescriptor = dictSetDescriptor;
								data.DictSetCustomAssembly = dictSetCustomAssembly;

								while (reader.MoveToNextAttribute()) {
									switch (reader.Name.ToLower()) {
										case "name":
											data.DictionaryName = reader.Value;
											break;
										case "file":
											data.DictionaryFile = reader.Value;
											break;
									}
								}

								packageDictionaryDataList.Add(data);
							}
							break;
						case XmlNodeType.Attribute:
							break;
						case XmlNodeType.Text:
							break;
						case XmlNodeType.EndElement:
							break;
					}
				}
			}
			catch (Exception e) {
				throw e;
			} 
			finally {
				// The reader is closed on success and failure alike, so its file handle is
				// released before TermPackageImport deletes the folder.
				if (reader != null) {
					reader.Close();
				}
			}

			return packageDictionaryDataList;
		}

		/// <summary>
		/// Lists the extra files a dictionary set needs, the descriptor first and the custom
		/// assembly second. Null data yields an empty list, and null or empty names are skipped.
		/// </summary>
		public static IList GetTranslationFiles(PackageDictionaryData data)
		{
			IList list = new ArrayList();

			if (data == null) {
				return list;
			}

			if (data.DictSetDescriptor != null && data.DictSetDescriptor.Length > 0) {
				list.Add(data.DictSetDescriptor);
			}

			if (data.DictSetCustomAssembly != null && data.DictSetCustomAssembly.Length > 0) {
				list.Add(data.DictSetCustomAssembly);
			}

			return list;
		}

	}
}
