/*
 * Holds the seven string values that describe one packaged dictionary: its provider, its
 * dictionary set (name, description, descriptor, custom assembly) and the dictionary's own name
 * and file.
 */
namespace calrivel.jbdict.impex
{
	/// <summary>
	/// One dictionary listed in a package descriptor, with the provider and dictionary set it belongs to.
	/// </summary>
	public class PackageDictionaryData
	{
		/// <summary>
		/// Every field starts as null, and each property reads or writes its field with no checks,
		/// so a reader must expect null for any value never set.
		/// </summary>
		private string sProviderName;
		private string sDictSetName;
		private string sDictSetDescr;
		private string sDictSetDescriptor;
		private string sDictSetCustomAssembly;
		private string sDictionaryName;
		private string sDictionaryFile;

		public string ProviderName {
			get { return sProviderName; }
			set { sProviderName = value; }
		}

		public string DictSetName {
			get { return sDictSetName; }
			set { sDictSetName = value; }
		}

		public string DictSetDescr {
			get { return sDictSetDescr; }
			set { sDictSetDescr = value; }
		}

		public string DictSetDescriptor {
			get { return sDictSetDescriptor; }
			set { sDictSetDescriptor = value; }
		}

		public string DictSetCustomAssembly {
			get { return sDictSetCustomAssembly; }
			set { sDictSetCustomAssembly = value; }
		}

		public string DictionaryName {
			get { return sDictionaryName; }
			set { sDictionaryName = value; }
		}

		public string DictionaryFile {
			get { return sDictionaryFile; }
			set { sDictionaryFile = value; }
		}
	}
}
