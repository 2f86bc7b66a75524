using System;
using System.Collections.Generic;

namespace calrivel.jbdict.service
{
	/// <summary>
	/// One dictionary set (translation) the service offers, with its dictionaries and the link to its package.
	/// </summary>
	public class ServiceDictSetData
	{
		private string dsDictProvider;
		private string dsDictTranslation;
		private DateTime dsVersionDate;
		private List<ServiceDictData> dsDicts = new List<ServiceDictData>();
		private string dsPackageName;
		private string dsDownloadLink;

		public string DictProvider { get { return dsDictProvider; } set { dsDictProvider = value; } }

		public string DictTranslation { get { return dsDictTranslation; } set { dsDictTranslation = value; } }

		public DateTime VersionDate { get { return dsVersionDate; } set { dsVersionDate = value; } }

		public List<ServiceDictData> Dicts { get { return dsDicts; } }

		public string PackageName { get { return dsPackageName; } set { dsPackageName = value; } }

		public string DownloadLink { get { return dsDownloadLink; } set { dsDownloadLink = value; } }

		/// <summary>
		/// The list shows the translation name.
		/// </summary>
		public override string ToString()
		{
			return dsDictTranslation;
		}
	}
}
