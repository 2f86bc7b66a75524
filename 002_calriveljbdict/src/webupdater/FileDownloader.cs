using System;
using System.IO;
using System.Net;
using System.Xml;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.webupdater
{
	/// <summary>
	/// Downloads one file over HTTP into a folder, reporting progress; the download can be cancelled.
	/// </summary>
	public class FileDownloader
	{
		public delegate void _delDownloadProgressChanged(FileDownloader downloader, int progressPercent, long sizeDownload, long sizeFile);
		public event _delDownloadProgressChanged DownloadProgressChanged;

		private string sUrl;
		private string sSaveDir;
		private string sProxyUri;
		private volatile bool bDownloading;
		private volatile bool bDownloadCanceled;

		public FileDownloader(string sUrl, string sSaveDir)
		{
			this.sUrl = sUrl;
			this.sSaveDir = sSaveDir;
		}

		public string ProxyUri
		{
			set { sProxyUri = value; }
		}

		public bool IsDownloading
		{
			get { return bDownloading; }
		}

		/// <summary>
		/// Set from another thread to stop a running download.
		/// </summary>
		public bool IsDownloadCanceled
		{
			get { return bDownloadCanceled; }
			set { bDownloadCanceled = value; }
		}

		/// <summary>
		/// Downloads the file under its own name into the save folder and returns its path. A cancelled or failed
		/// download leaves no file; a cancelled one returns an empty string.
		/// </summary>
		public string StartDownload()
		{
			string sFile = Path.Combine(sSaveDir, Path.GetFileName(new Uri(sUrl).LocalPath));
			bDownloading = true;
			bool bDone = false;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sUrl);
				if (sProxyUri != null && sProxyUri.Length > 0)
				{
					request.Proxy = new WebProxy(sProxyUri, true);
				}
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (Stream input = response.GetResponseStream())
				using (FileStream output = File.Create(sFile))
				{
					long lSize = response.ContentLength;
					long lDone = 0;
					byte[] buffer = new byte[8192];
					int iRead;
					while (!bDownloadCanceled && (iRead = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						output.Write(buffer, 0, iRead);
						lDone += iRead;
						if (DownloadProgressChanged != null)
						{
							DownloadProgressChanged(this, lSize > 0 ? (int)(lDone * 100 / lSize) : 0, lDone, lSize);
						}
					}
					if (bDownloadCanceled)
					{
						request.Abort();
					}
				}
				bDone = !bDownloadCanceled;
			}
			finally
			{
				if (!bDone && File.Exists(sFile))
				{
					File.Delete(sFile);
				}
				bDownloading = false;
			}
			return bDone ? sFile : string.Empty;
		}

		/// <summary>
		/// Fetches a named content ("dictsets", "fonts") from the dictionary service; the service sends it Base64-encoded,
		/// and bDecode returns it decoded.
		/// </summary>
		public static string GetServiceContent(string sName, bool bDecode)
		{
			WebClient client = new WebClient();
			IWebProxy proxy = NetUtils.GetWebProxy();
			if (proxy != null)
			{
				client.Proxy = proxy;
			}
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(client.DownloadString(Properties.Settings.Default.JBDictionaryDesktop_service_jbdict_JBDictServices
				+ "/GetServiceContent?sName=" + Uri.EscapeDataString(sName)));
			string sContent = doc.DocumentElement.InnerText;
			return bDecode ? StringUtils.DecodeBase64(sContent) : sContent;
		}
	}
}
