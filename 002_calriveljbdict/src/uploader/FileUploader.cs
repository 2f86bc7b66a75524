using System;
using System.IO;
using System.Net;
using System.Text;

namespace calrivel.jbdict.uploader
{
	/// <summary>
	/// Progress reports sizes of the whole encoded POST body, not of the file alone, so fileSize is
	/// larger than the file by the form encoding.
	/// </summary>
	public delegate void _UploadProgressChangedDelegate
		(Object sender, int percentsTransferred, long bytesTransferred, long fileSize);
	
	/// <summary>
	/// Uploads a file using HTTP POST method.
	/// </summary>
	public class FileUploader
	{
		private PostRequest	postReq;
		private string		sUploadUrl = String.Empty;
		private string		proxyUri = String.Empty;
        private bool        bUploadCanceled;

        public event _UploadProgressChangedDelegate UploadProgressChanged;		

		public FileUploader(string sUploadUrl)
		{
			this.sUploadUrl = sUploadUrl;
			postReq = new PostRequest();
		}
		
		/// <summary>
		/// Sets additional POST parameters
		/// </summary>
		public void SetParameter(string sName, string sValue)
		{
			postReq.SetParameter(sName, sValue);
		}

		/// <summary>
		/// Sends a file
		/// </summary>
		/// <param name="sFileToUpload">Name of file to upload</param>
		public void UploadFile(string sFileToUpload)
		{
			//	sanity checks
			if (sUploadUrl == null || sUploadUrl.Length == 0) {
				throw new ArgumentException("No upload URL!");
			}
			if (sFileToUpload == null || sFileToUpload.Length == 0) {
				throw new ArgumentException("No file to uppload!");
			}
			if (!File.Exists(sFileToUpload)) {
				throw new Exception("File not found: " + sFileToUpload);
			}
			
			//	setup proxy server
			IWebProxy	proxyObject = null;
			if (ProxyUri != null && ProxyUri.Length > 0)
			{
				proxyObject = new WebProxy(ProxyUri, true);
				proxyObject.Credentials = CredentialCache.DefaultCredentials;
			}
			
			//	setup web request
			HttpWebRequest	request = (HttpWebRequest)WebRequest.Create(sUploadUrl);
			if (proxyObject != null) {
				request.Proxy = proxyObject;
			}
			
			//	add file to post request
			FileInfo file = new FileInfo(sFileToUpload);
			postReq.SetParameter("file", file);
			
			//	generate the post message
			byte[] rawPostData = postReq.Post();
			
			request.Method = "POST";
			request.KeepAlive = false;
			// HTTP/1.0 without keep-alive sends the body under a fixed Content-Length, so the
			// length set below must match the bytes written.
			request.ProtocolVersion = HttpVersion.Version10;
			request.ContentType = postReq.GetContentType();
			request.ContentLength = (long)rawPostData.Length;

			//	send it
			Stream stream = request.GetRequestStream();
			
			//	write it in 50000 byte chunks
			int total = 0;
			int size = rawPostData.Length;
			while (total < size)
			{
				// At most 50000 bytes go out per write. A 120000 byte body goes out as 50000,
				// 50000 and 20000, reporting 41, 83 and 100 percent.
				int toWrite = (size - total < 50000)? size - total : 50000;
				stream.Write(rawPostData, total, toWrite);
				total += toWrite;

				int transferred = (size > 0)? (int)((long)total * 100 / size) : 0;
				if (UploadProgressChanged != null)
				{
					UploadProgressChanged(this, transferred, total, size);
				}
			  
			  // Cancel is checked only after a chunk has been written; the unfinished request is
			  // aborted. The flag is never cleared here, so reset UploadCanceled before reusing
			  // this uploader.
			  if (bUploadCanceled)
			  {
				request.Abort();
				return;
			  }
			}

		  stream.Flush();
		  stream.Close();
		  
		  //	read the response
		  string sResponse = GetResponse(request);

		  //	parse the response
		  string sErrorMessage = String.Empty;
		  // A response that arrives is still parsed, and a false result is raised as an exception
		  // carrying the parsed message.
		  bool bParseSucceeded = UploadUtils.ParseResponse(sResponse, out sErrorMessage);
		  if (bParseSucceeded == false) 
		  {
			throw new Exception(sErrorMessage);
		  }
		}

		public string ProxyUri
		{
			get { return proxyUri; }
			set { proxyUri = value; }
		}

		/// <summary>
		/// Gets servers responce
		/// <param name="request">POST method request</param>
		/// </summary>
		private string GetResponse(HttpWebRequest request)
		{
			StringBuilder sb = new StringBuilder();
			HttpWebResponse resp = (HttpWebResponse)request.GetResponse();

			if (request.HaveResponse)
			{
				Stream stream = resp.GetResponseStream();
				StreamReader readStream = new StreamReader(stream); 
				char[] buffer = new char[256];
				int bytesRead = readStream.Read(buffer, 0, buffer.Length);
				while (bytesRead > 0)
				{
					sb.Append(buffer, 0, bytesRead);
					bytesRead = readStream.Read(buffer, 0, buffer.Length);
				}
				stream.Close();
				readStream.Close();
				resp.Close();
			}
			return sb.ToString();
		}

        public bool UploadCanceled
        {
            get { return bUploadCanceled; }
            set { bUploadCanceled = value; }
        }
	}
}
