// VendorWebServices: a local stand-in for the vendor's web server that the dictionary program talks to
// (update check, upload sessions, dictionary and font service, feedback, file upload, downloads). The real
// server cannot be had; this one does the same work from a data folder of its own.
//
// Start:  mono VendorWebServices.exe [port] [folder]
//         port   default: env JB_SERVER_PORT, else 8887;   folder default: env JB_SERVER_DIR, else ./server-data
//         env JB_SERVER_KBPS (optional) slows downloads to that many KB/s, so a download can be cancelled.
//
// Data folder:  dicts/*.zip   dictionary packages (package_descr.xml at the root, as the import reads them)
//               fonts/*.zip   font packages (one .ttf each; the family name is read from the font)
//               setup/*-A.B.C.D.*   program setups; the highest version is offered, <setup>.html is its "what's new"
//               written here: uploads/<session>/..., feedback/*.txt, logs/*
//
// Protocol: any path whose last segment names the endpoint (the program uses /webservices/checker/CheckUpdates/...).
// The .asmx endpoints answer SOAP 1.1 (namespace http://tempuri.org/, SOAPAction "http://tempuri.org/<Method>").
// Replies marked B64 are Base64 of UTF-8 text; "OK|msg" / "ERROR|msg" as UploadUtils.ParseResponse reads it.
//  CheckForUpdates.asmx
//    GetVersionInfo(long clientType, long vendorID, string info) -> B64 "pvID|version|date|whatsNewHtml|sizeKB|link"
//        (pvID = rank of the setup among the setups; empty when the folder holds no setup)
//    NewSessionID(long clientType, long vendorID, string idString, string description, string settingsXml)
//        -> B64 "OK|<session id>" (ERROR when the description is empty); makes uploads/<id>/
//    CloseSession(string clientName, string sessionID) -> B64 "OK|..." or "ERROR|Unknown session"
//  JBDictServices.asmx (HTTP GET, reply <string xmlns="http://tempuri.org/">B64</string>)
//    GetServiceContent?sName=dictsets -> <dictsets><dictset provider translation descr date package link>
//                                          <dict name file words sizekb descr/></dictset></dictsets>
//    GetServiceContent?sName=fonts    -> <fonts><font id name date sizekb descr file fontfile/></fonts>
//        (dates "yyyy-MM-ddTHH:mm:ss"; link/file are absolute download URLs)
//  Feedback.asmx
//    SendFeedback(long clientType, long vendorID, string idString, string name, string email, string message) -> B64 "OK|..."
//    SendFeedback2(... same ..., string errorDetails) -> B64 "OK|..."       (both write feedback/<time>.txt)
//    SendLog(long clientType, long vendorID, string idString, string fileName, base64Binary logData) -> B64 "OK|..."
//  UploadFile.ashx  POST multipart/form-data: session, host, file -> plain "OK|..." or "ERROR|..."; stored in uploads/<session>/
//  GET /files/dicts|fonts|setup/<name>   the file itself
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace VendorWebServices
{
	public class Program
	{
		const string NS = "http://tempuri.org/";
		static string sDataDir;
		static int iKBps;
		static int iSession;

		public static void Main(string[] args)
		{
			string sPort = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("JB_SERVER_PORT");
			sDataDir = Path.GetFullPath(args.Length > 1 ? args[1] : (Environment.GetEnvironmentVariable("JB_SERVER_DIR") ?? "server-data"));
			int.TryParse(Environment.GetEnvironmentVariable("JB_SERVER_KBPS"), out iKBps);
			foreach (string sSub in new string[] { "dicts", "fonts", "setup", "uploads", "feedback", "logs" })
			{
				Directory.CreateDirectory(Path.Combine(sDataDir, sSub));
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:" + (string.IsNullOrEmpty(sPort) ? "8887" : sPort) + "/");
			listener.Start();
			Console.WriteLine("VendorWebServices listening on " + string.Join(" ", listener.Prefixes) + " data " + sDataDir);
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { Handle(ctx); });
			}
		}

		static void Handle(HttpListenerContext ctx)
		{
			string sPath = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			try
			{
				Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery);
				if (sPath.StartsWith("/files/"))
				{
					SendFile(ctx, sPath.Substring(7));
				}
				else if (sPath.EndsWith("/UploadFile.ashx"))
				{
					Reply(ctx, 200, "text/plain", Upload(ctx.Request));
				}
				else if (sPath.EndsWith("/JBDictServices.asmx/GetServiceContent"))
				{
					string sXml = ServiceContent(ctx.Request.QueryString["sName"], "http://" + ctx.Request.Url.Authority + "/files/");
					Reply(ctx, 200, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<string xmlns=\"" + NS + "\">"
						+ B64(sXml) + "</string>");
				}
				else if (sPath.EndsWith(".asmx") && ctx.Request.HttpMethod == "POST")
				{
					Soap(ctx, Path.GetFileName(sPath));
				}
				else
				{
					Reply(ctx, 404, "text/plain", "Not found: " + sPath);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("  " + ex.GetType().Name + ": " + ex.Message);
				try { Reply(ctx, 500, "text/plain", ex.Message); } catch (Exception) { }
			}
		}

		static void Reply(HttpListenerContext ctx, int iStatus, string sType, string sBody)
		{
			byte[] bt = Encoding.UTF8.GetBytes(sBody);
			ctx.Response.StatusCode = iStatus;
			ctx.Response.ContentType = sType;
			ctx.Response.ContentLength64 = bt.Length;
			ctx.Response.OutputStream.Write(bt, 0, bt.Length);
			ctx.Response.Close();
		}

		static string B64(string s)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
		}

		static string Stamp()
		{
			return DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Interlocked.Increment(ref iSession);
		}

		// ---- SOAP 1.1 ----
		static void Soap(HttpListenerContext ctx, string sEndpoint)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(ctx.Request.InputStream);
			XmlNode body = doc.DocumentElement.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0];
			XmlElement call = null;
			foreach (XmlNode n in body.ChildNodes)
			{
				if (n is XmlElement) { call = (XmlElement)n; break; }
			}
			Dictionary<string, string> p = new Dictionary<string, string>();
			foreach (XmlNode n in call.ChildNodes)
			{
				if (n is XmlElement) p[n.LocalName] = n.InnerText;
			}
			string sMethod = call.LocalName;
			Console.WriteLine("  " + sMethod + "(" + string.Join(", ", p.Values) + ")");
			string sResult;
			try
			{
				sResult = Call(sEndpoint, sMethod, p, "http://" + ctx.Request.Url.Authority + "/files/");
			}
			catch (Exception ex)
			{
				Reply(ctx, 500, "text/xml; charset=utf-8", Envelope("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>"
					+ SecurityElement.Escape(ex.Message) + "</faultstring><detail /></soap:Fault>"));
				return;
			}
			Reply(ctx, 200, "text/xml; charset=utf-8", Envelope("<" + sMethod + "Response xmlns=\"" + NS + "\"><" + sMethod + "Result>"
				+ SecurityElement.Escape(sResult) + "</" + sMethod + "Result></" + sMethod + "Response>"));
		}

		static string Envelope(string sBody)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" "
				+ "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>"
				+ sBody + "</soap:Body></soap:Envelope>";
		}

		static string Arg(Dictionary<string, string> p, string sName)
		{
			string s;
			if (!p.TryGetValue(sName, out s)) throw new Exception("Missing parameter '" + sName + "'");
			return s;
		}

		static string Call(string sEndpoint, string sMethod, Dictionary<string, string> p, string sFilesUrl)
		{
			switch (sEndpoint + "/" + sMethod)
			{
				case "CheckForUpdates.asmx/GetVersionInfo":
					return B64(VersionInfo(sFilesUrl));
				case "CheckForUpdates.asmx/NewSessionID":
					return B64(NewSession(Arg(p, "sIdString"), Arg(p, "sDescription"), Arg(p, "sSettingsXml")));
				case "CheckForUpdates.asmx/CloseSession":
					return B64(CloseSession(Arg(p, "sClientName"), Arg(p, "sSessionID")));
				case "Feedback.asmx/SendFeedback":
				case "Feedback.asmx/SendFeedback2":
					string sText = "From: " + Arg(p, "sName") + " <" + Arg(p, "sEmail") + ">\r\nClient: " + Arg(p, "sIdString")
						+ "\r\n\r\n" + Arg(p, "sMessage") + (p.ContainsKey("sErrorDetails") ? "\r\n\r\nError:\r\n" + p["sErrorDetails"] : "");
					File.WriteAllText(Path.Combine(sDataDir, "feedback", Stamp() + ".txt"), sText);
					return B64("OK|Thank you for your feedback!");
				case "Feedback.asmx/SendLog":
					byte[] btLog = Convert.FromBase64String(Arg(p, "btLogData"));
					File.WriteAllBytes(Path.Combine(sDataDir, "logs", Stamp() + "-" + Path.GetFileName(Arg(p, "sFileName"))), btLog);
					return B64("OK|Log file received (" + btLog.Length + " bytes).");
			}
			throw new Exception("Unknown method " + sEndpoint + "/" + sMethod);
		}

		// ---- update check: the highest setup version in setup/ ----
		static string VersionInfo(string sFilesUrl)
		{
			Regex re = new Regex(@"-(\d+\.\d+\.\d+\.\d+)\.[^.]+$");
			List<string> setups = new List<string>();
			foreach (string sFile in Directory.GetFiles(Path.Combine(sDataDir, "setup")))
			{
				if (re.IsMatch(sFile) && !sFile.EndsWith(".html")) setups.Add(sFile);
			}
			if (setups.Count == 0) return string.Empty;
			setups.Sort(delegate (string a, string b) { return new Version(re.Match(a).Groups[1].Value).CompareTo(new Version(re.Match(b).Groups[1].Value)); });
			string sSetup = setups[setups.Count - 1];
			string sHtml = Path.ChangeExtension(sSetup, ".html");
			FileInfo fi = new FileInfo(sSetup);
			return setups.Count + "|" + re.Match(sSetup).Groups[1].Value + "|" + fi.LastWriteTime.ToString("yyyy-MM-dd") + "|"
				+ (File.Exists(sHtml) ? File.ReadAllText(sHtml).Trim().Replace("|", "&#124;") : string.Empty) + "|" + (fi.Length / 1024) + "|"
				+ sFilesUrl + "setup/" + Uri.EscapeDataString(fi.Name);
		}

		// ---- upload sessions ----
		static string NewSession(string sIdString, string sDescription, string sSettingsXml)
		{
			if (sDescription.Trim().Length == 0) return "ERROR|No description given for the upload.";
			string sId = Stamp();
			string sDir = Path.Combine(sDataDir, "uploads", sId);
			Directory.CreateDirectory(sDir);
			File.WriteAllText(Path.Combine(sDir, "session.txt"), "Client: " + sIdString + "\r\nDescription: " + sDescription + "\r\n");
			File.WriteAllText(Path.Combine(sDir, "settings.xml"), sSettingsXml);
			return "OK|" + sId;
		}

		static string SessionDir(string sSessionID)
		{
			string sDir = Path.Combine(sDataDir, "uploads", Path.GetFileName(sSessionID ?? string.Empty));
			return sSessionID != null && sSessionID.Length > 0 && Directory.Exists(sDir) && !File.Exists(Path.Combine(sDir, "closed")) ? sDir : null;
		}

		static string CloseSession(string sClientName, string sSessionID)
		{
			string sDir = SessionDir(sSessionID);
			if (sDir == null) return "ERROR|Unknown session '" + sSessionID + "'";
			File.WriteAllText(Path.Combine(sDir, "closed"), sClientName + " " + DateTime.Now.ToString("s") + "\r\n");
			return "OK|Session closed";
		}

		static string Upload(HttpListenerRequest req)
		{
			MemoryStream ms = new MemoryStream();
			req.InputStream.CopyTo(ms);
			byte[] bt = ms.ToArray();
			string sBoundary = "--" + req.ContentType.Substring(req.ContentType.IndexOf("boundary=") + 9);
			byte[] btBoundary = Encoding.ASCII.GetBytes(sBoundary);
			Dictionary<string, string> fields = new Dictionary<string, string>();
			string sFileName = null;
			int iFileStart = 0, iFileEnd = 0;
			int iPos = IndexOf(bt, btBoundary, 0);
			while (iPos >= 0)
			{
				int iStart = iPos + btBoundary.Length + 2;
				int iNext = IndexOf(bt, btBoundary, iStart);
				if (iNext < 0) break;
				int iHeadEnd = IndexOf(bt, Encoding.ASCII.GetBytes("\r\n\r\n"), iStart);
				string sHead = Encoding.UTF8.GetString(bt, iStart, iHeadEnd - iStart);
				string sName = Regex.Match(sHead, "name=\"([^\"]*)\"").Groups[1].Value;
				Match mFile = Regex.Match(sHead, "filename=\"([^\"]*)\"");
				int iDataStart = iHeadEnd + 4, iDataEnd = iNext - 2;
				if (mFile.Success)
				{
					sFileName = mFile.Groups[1].Value;
					iFileStart = iDataStart;
					iFileEnd = iDataEnd;
				}
				else
				{
					fields[sName] = Encoding.UTF8.GetString(bt, iDataStart, iDataEnd - iDataStart);
				}
				iPos = iNext;
			}
			string sSession;
			fields.TryGetValue("session", out sSession);
			string sDir = SessionDir(sSession);
			if (sDir == null) return "ERROR|Unknown or closed session '" + sSession + "'";
			if (sFileName == null) return "ERROR|No file in the request";
			using (FileStream fs = File.Create(Path.Combine(sDir, Path.GetFileName(sFileName))))
			{
				fs.Write(bt, iFileStart, iFileEnd - iFileStart);
			}
			return "OK|File '" + sFileName + "' saved (" + (iFileEnd - iFileStart) + " bytes)";
		}

		static int IndexOf(byte[] bt, byte[] btFind, int iFrom)
		{
			for (int i = iFrom; i <= bt.Length - btFind.Length; i++)
			{
				int j = 0;
				while (j < btFind.Length && bt[i + j] == btFind[j]) j++;
				if (j == btFind.Length) return i;
			}
			return -1;
		}

		// ---- downloads ----
		static void SendFile(HttpListenerContext ctx, string sRel)
		{
			string[] parts = sRel.Split('/');
			string sFile = parts.Length == 2 && Array.IndexOf(new string[] { "dicts", "fonts", "setup" }, parts[0]) >= 0
				? Path.Combine(sDataDir, parts[0], Path.GetFileName(parts[1])) : null;
			if (sFile == null || !File.Exists(sFile))
			{
				Reply(ctx, 404, "text/plain", "Not found: " + sRel);
				return;
			}
			ctx.Response.ContentType = "application/octet-stream";
			using (FileStream fs = File.OpenRead(sFile))
			{
				ctx.Response.ContentLength64 = fs.Length;
				byte[] buf = new byte[iKBps > 0 ? 1024 : 65536];
				int iRead;
				while ((iRead = fs.Read(buf, 0, buf.Length)) > 0)
				{
					ctx.Response.OutputStream.Write(buf, 0, iRead);
					if (iKBps > 0) Thread.Sleep(1000 / iKBps);
				}
			}
			ctx.Response.Close();
		}

		// ---- service content: the lists of dictionary sets and fonts ----
		static string ServiceContent(string sName, string sFilesUrl)
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true });
			if (sName == "dictsets")
			{
				w.WriteStartElement("dictsets");
				foreach (string sZip in Sorted("dicts"))
				{
					WriteDictSet(w, sZip, sFilesUrl + "dicts/" + Uri.EscapeDataString(Path.GetFileName(sZip)));
				}
			}
			else if (sName == "fonts")
			{
				w.WriteStartElement("fonts");
				int iId = 0;
				foreach (string sZip in Sorted("fonts"))
				{
					WriteFont(w, sZip, ++iId, sFilesUrl + "fonts/" + Uri.EscapeDataString(Path.GetFileName(sZip)));
				}
			}
			else
			{
				throw new Exception("Unknown service content '" + sName + "'");
			}
			w.WriteEndElement();
			w.Flush();
			return sb.ToString();
		}

		static string[] Sorted(string sSub)
		{
			string[] files = Directory.GetFiles(Path.Combine(sDataDir, sSub), "*.zip");
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			return files;
		}

		// Reads package_descr.xml as impex/ImportPackageHelper.GetDictionariesList does: <package product="jbdict">,
		// <provider name>, <dictset name descr descriptor customassembly>, <dictionary name file>.
		static void WriteDictSet(XmlWriter w, string sZip, string sLink)
		{
			using (ZipArchive zip = ZipFile.OpenRead(sZip))
			{
				ZipArchiveEntry descr = zip.GetEntry("package_descr.xml");
				if (descr == null) return;
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				using (Stream s = descr.Open()) doc.Load(s);
				XmlElement prov = (XmlElement)doc.GetElementsByTagName("provider")[0];
				XmlElement set = (XmlElement)doc.GetElementsByTagName("dictset")[0];
				DateTime dtVersion = DateTime.MaxValue;
				foreach (XmlElement dict in doc.GetElementsByTagName("dictionary"))
				{
					ZipArchiveEntry e = zip.GetEntry(dict.GetAttribute("file"));
					if (e != null && e.LastWriteTime.DateTime < dtVersion) dtVersion = e.LastWriteTime.DateTime;
				}
				if (dtVersion == DateTime.MaxValue) dtVersion = File.GetLastWriteTime(sZip);
				w.WriteStartElement("dictset");
				w.WriteAttributeString("provider", prov != null ? prov.GetAttribute("name") : "other");
				w.WriteAttributeString("translation", set != null ? set.GetAttribute("name") : string.Empty);
				w.WriteAttributeString("descr", set != null ? set.GetAttribute("descr") : string.Empty);
				w.WriteAttributeString("date", dtVersion.ToString("s"));
				w.WriteAttributeString("package", Path.GetFileNameWithoutExtension(sZip));
				w.WriteAttributeString("link", sLink);
				foreach (XmlElement dict in doc.GetElementsByTagName("dictionary"))
				{
					ZipArchiveEntry e = zip.GetEntry(dict.GetAttribute("file"));
					int iWords = 0;
					if (e != null)
					{
						// a dictionary file holds its word count as an Int32 at offset 2
						using (BinaryReader r = new BinaryReader(e.Open()))
						{
							r.ReadBytes(2);
							iWords = r.ReadInt32();
						}
					}
					w.WriteStartElement("dict");
					w.WriteAttributeString("name", dict.GetAttribute("name"));
					w.WriteAttributeString("file", dict.GetAttribute("file"));
					w.WriteAttributeString("words", iWords.ToString());
					w.WriteAttributeString("sizekb", (e != null ? e.Length / 1024 : 0).ToString());
					w.WriteAttributeString("descr", set != null ? set.GetAttribute("descr") : string.Empty);
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
		}

		static void WriteFont(XmlWriter w, string sZip, int iId, string sLink)
		{
			using (ZipArchive zip = ZipFile.OpenRead(sZip))
			{
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (!e.Name.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase)) continue;
					MemoryStream ms = new MemoryStream();
					using (Stream s = e.Open()) s.CopyTo(ms);
					string sFamily = TtfFamilyName(ms.ToArray()) ?? Path.GetFileNameWithoutExtension(e.Name);
					w.WriteStartElement("font");
					w.WriteAttributeString("id", iId.ToString());
					w.WriteAttributeString("name", sFamily);
					w.WriteAttributeString("date", e.LastWriteTime.DateTime.ToString("s"));
					w.WriteAttributeString("sizekb", (new FileInfo(sZip).Length / 1024).ToString());
					w.WriteAttributeString("descr", sFamily + " (" + e.Name + ")");
					w.WriteAttributeString("file", sLink);
					w.WriteAttributeString("fontfile", e.Name);
					w.WriteEndElement();
					return;
				}
			}
		}

		// The family name (name ID 1) from a TrueType font's 'name' table.
		static string TtfFamilyName(byte[] bt)
		{
			Func<int, int> u16 = delegate (int i) { return (bt[i] << 8) | bt[i + 1]; };
			int iTables = u16(4);
			for (int t = 0; t < iTables; t++)
			{
				int iRec = 12 + t * 16;
				if (Encoding.ASCII.GetString(bt, iRec, 4) != "name") continue;
				int iName = (u16(iRec + 8) << 16) | u16(iRec + 10);
				int iCount = u16(iName + 2), iStrings = iName + u16(iName + 4);
				string sMac = null;
				for (int n = 0; n < iCount; n++)
				{
					int r = iName + 6 + n * 12;
					if (u16(r + 6) != 1) continue;
					int iLen = u16(r + 8), iOff = iStrings + u16(r + 10);
					if (u16(r) == 3) return Encoding.BigEndianUnicode.GetString(bt, iOff, iLen);
					if (u16(r) == 1) sMac = Encoding.ASCII.GetString(bt, iOff, iLen);
				}
				return sMac;
			}
			return null;
		}
	}
}
