/*
 * Starts processes in three ways (shell verb, URL, direct executable), lists running processes,
 * finds in the registry the program that opens a document type, and hides or restores a top-level
 * window found by its title prefix. The window search uses EnumWindows with EnumWindowProc, which
 * talk only through the static fields sWindowTitle and hWND: the caller sets the title, clears
 * hWND, enumerates, then reads hWND, so calls to HideApplication and ShowApplication must not
 * overlap. Constants holds the header lengths, signatures and separator characters of the .JBD and
 * .JBI files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace calrivel.jbdict.tools
{
	public class WinUtils
	{
		/// <summary>
		/// Signature of the EnumWindows callback: returning true continues enumeration and
		/// returning false stops it.
		/// </summary>
		delegate bool CallBack(int hwnd, int lParam);

		[DllImport("User32")]
		private static extern int SetForegroundWindow(int hwnd);

		[DllImport("User32")]
		private static extern int ShowWindow(int hwnd, 	int nCmdShow);

		[DllImport("User32")]
		private static extern int IsWindowVisible(int hwnd);

		[DllImport("User32")]
		private static extern int GetWindowText(int hwnd, StringBuilder lpString, 	int cch);

		[DllImport("User32")]
		private static extern int EnumWindows(CallBack lpEnumFunc, int lParam);


		/// <summary>
		/// Shared between the Show/Hide methods and EnumWindowProc: the title prefix to look for
		/// and the handle found, with 0 meaning no match.
		/// </summary>
		static string sWindowTitle = string.Empty;
		static int hWND = 0;

		const int SW_HIDE = 0;
		const int SW_MAXIMIZE = 3;
		const int SW_RESTORE = 9;


		public WinUtils()
		{
		}

		//--------------------------------------------------------------

		public static Process RunShellProcess(string sFileName, string sVerb)
		{
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.UseShellExecute     = true;
			psi.RedirectStandardOutput = false;
			psi.RedirectStandardError  = false;
			// Any non-null verb sets CreateNoWindow, even an empty one, although an empty verb is
			// not copied to psi.Verb below.
			psi.CreateNoWindow         = (sVerb == null) ? false : true;
			psi.FileName = sFileName;
			psi.WorkingDirectory = Path.GetDirectoryName(sFileName);

			if (sVerb != null && sVerb.Length > 0)
				psi.Verb = sVerb;
            
			// Process.Start can return null when the shell does not start a new process, so
			// callers must handle null.
			return Process.Start(psi);
		}

		//--------------------------------------------------------------

		internal static Process RunUrlProcess(string sUrl)
		{
			try
			{
				Process process = new Process();
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.FileName        = sUrl;
				process.Start();
				return process;
			}
			catch (Exception e)
			{
				// Failures are reported through Globals.ShowError and turned into a null return,
				// so callers check for null instead of catching.
				string sMsg = "Error invoking shell for URL: " + sUrl ;
				Exception ex = new Exception(sMsg, e);
				Globals.ShowError(ex);
				return null;
			}
		}

		//--------------------------------------------------------------

		public static Process RunWinProcess(string sExecFileName, string sArguments, string sWorkDir)
		{
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.UseShellExecute     = false;
			psi.RedirectStandardOutput = false;
			psi.RedirectStandardError  = false;
			psi.CreateNoWindow         = false;

			psi.FileName = sExecFileName;
			psi.Arguments = (sArguments != null && sArguments.Length > 0) ? sArguments : "";
			// A null or empty working directory falls back to the application's executable folder.
			psi.WorkingDirectory = (sWorkDir != null && sWorkDir.Length > 0) ? sWorkDir : Globals.GetAppExecDir();
            
			return Process.Start(psi);
		}

		//--------------------------------------------------------------

		public static int GetLiveProcessesList(out System.Collections.ArrayList alProcNames, out System.Collections.ArrayList alProcIDs)
		{
			int n = 0;
			Process[] processes = Process.GetProcesses();
			alProcNames = new System.Collections.ArrayList();
			alProcIDs = new System.Collections.ArrayList();

			// A process with a null name adds only its ID, so alProcNames can be shorter than
			// alProcIDs and indexes may not line up; n equals the number of IDs added.
			foreach (Process prc in processes)
			{
				if (prc != null && prc.ProcessName != null)
				{
					alProcNames.Add(prc.ProcessName);
					alProcIDs.Add(prc.Id);
					n++;
				}
				else if (prc != null && prc.Id != 0)
				{
					alProcIDs.Add(prc.Id);
					n++;
				}
			}

			return n;
		}

		//--------------------------------------------------------------

		public static int GetProcessID(string sProcName)
		{
			Process[] processes = Process.GetProcesses();
			foreach (Process prc in processes)
			{
				// Exact, case-sensitive name match; the first match wins and 0 is returned when
				// none matches.
				if (prc != null && prc.ProcessName != null && prc.ProcessName.Equals(sProcName))
				{
					return prc.Id;
				}
			}

			return 0;
		}

		//--------------------------------------------------------------

		public static string GetDocShellOpenerApp(string sDocFileName)
		{
			if (sDocFileName == null || sDocFileName.Length == 0)
				return null;

			FileInfo fi = new FileInfo(sDocFileName);
			string sFileExt = fi.Extension;
			if (sFileExt == null || sFileExt.Length == 0)
				return null;
			
			// Lookup chain: the extension key's default value names the document class, whose
			// Shell\Open\Command default value is the open command line.
			RegistryKey rkBase = Registry.ClassesRoot.OpenSubKey(sFileExt);
			if (rkBase == null)
				return null;

			string sDocClassKey = (string)rkBase.GetValue("");
			rkBase.Close();
			if (sDocClassKey == null)
				return null;
			
			rkBase = Registry.ClassesRoot.OpenSubKey(sDocClassKey);
			if (rkBase == null)
				return null;

			RegistryKey rkOpenCmd = rkBase.OpenSubKey(@"Shell\Open\Command");
			rkBase.Close();
			if (rkOpenCmd == null)
				return null;

			string sOpenCmd = (string)rkOpenCmd.GetValue("");
			rkOpenCmd.Close();

			// Argument parts are cut off in order. Example: "\"C:\\App\\x.exe\" \"%1\"" is cut at
			// " \"%" to "\"C:\\App\\x.exe\"", and the quote stripping below then gives
			// C:\App\x.exe.
			if (sOpenCmd != null)
			{
				int ixChar = sOpenCmd.IndexOf(" /");
				if (ixChar >=0)
					sOpenCmd = sOpenCmd.Substring(0, ixChar);

				ixChar = sOpenCmd.IndexOf(" -");
				if (ixChar >=0)
					sOpenCmd = sOpenCmd.Substring(0, ixChar);

				ixChar = sOpenCmd.IndexOf(" \"%");
				if (ixChar >=0)
					sOpenCmd = sOpenCmd.Substring(0, ixChar);

				ixChar = sOpenCmd.IndexOf(" %");
				if (ixChar >=0)
					sOpenCmd = sOpenCmd.Substring(0, ixChar);

				// For rundll32 commands the DLL is returned instead. Example: "rundll32.exe
				// lib.dll,Entry %1" becomes "rundll32.exe lib.dll,Entry" after the " %" cut, then
				// "lib.dll,Entry" after the first space, then "lib.dll" before the comma.
				if (sOpenCmd.Trim().ToLower().StartsWith("rundll32"))
				{
					ixChar = sOpenCmd.IndexOf(' ');
					if (ixChar >=0)
						sOpenCmd = sOpenCmd.Substring(ixChar+1);

					ixChar = sOpenCmd.IndexOf(',');
					if (ixChar >=0)
						sOpenCmd = sOpenCmd.Substring(0, ixChar);
				}

				sOpenCmd = sOpenCmd.Trim();
				// Quotes are removed only when both the first and last characters are quotes.
				if (sOpenCmd.Length > 0 && sOpenCmd[0] == '\"' && sOpenCmd[sOpenCmd.Length - 1] == '\"')
					sOpenCmd = sOpenCmd.Substring(1, sOpenCmd.Length - 2);
			}

			return sOpenCmd;
		}

		//-------------------------------------------------------------

		internal static bool HideApplication(string sAppTitle)
		{
			// Sets the shared search state before enumerating, since EnumWindowProc reads it.
			sWindowTitle = sAppTitle;
			hWND = 0;

			CallBack myCallBack = new CallBack(EnumWindowProc);
			EnumWindows(myCallBack, 0);
			if (hWND != 0)
			{
				// true means a matching window was found, not that hiding succeeded.
				ShowWindow(hWND, SW_HIDE);
				return true;
			}

			return false;
		}

		//-------------------------------------------------------------

		internal static bool ShowApplication(string sAppTitle)
		{
			sWindowTitle = sAppTitle;
			hWND = 0;

			CallBack myCallBack = new CallBack(EnumWindowProc);
			EnumWindows(myCallBack, 0);
			if (hWND != 0)
			{
				// SW_RESTORE un-minimizes the window before it is brought to the foreground.
				ShowWindow(hWND, SW_RESTORE);
				SetForegroundWindow(hWND);
				return true;
			}

			return false;
		}

		//-------------------------------------------------------------

		private static bool EnumWindowProc(int hwnd, int parm)
		{
			// Titles longer than 2048 characters are truncated before matching.
			StringBuilder sbWindowTitle = new StringBuilder(2050);
			GetWindowText(hwnd, sbWindowTitle, 2048);
			// Windows without a title are skipped and enumeration continues.
			if (sbWindowTitle.Length < 1)
				return true;

			// Matches when the trimmed title starts with the requested text (case-sensitive), so
			// an empty prefix matches the first titled window.
			if (sbWindowTitle.ToString().Trim().StartsWith(sWindowTitle))
			{
				hWND = hwnd;
				// Returning false stops EnumWindows, so the first matching window in enumeration
				// order wins.
				return false;
			}

			return true;
		}

		//-------------------------------------------------------------
	}

	/// <summary>
	/// Специфични константи за използване в JBDictionary
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Дължина в байтове на данните от заглавието (header-а) на JBD файла
		/// </summary>
		public const int     DICT_HEADER_LEN = 16;

		/// <summary>
		/// Сигнатура в началото на .JBD файлове
		/// </summary>
		public const string  DICT_HEADER_SIGNATURE = "JB";

		/// <summary>
		/// Символ, разделящ същинския текст със значението от информацията за произхода на текста - етимология - в .JBD файловете
		/// </summary>
		public const char    DICT_DATA_SEPARATOR = '\x0000';

		/// <summary>
		/// Символ, разделящ отделните значения в .JBD файловете
		/// </summary>
		public const char    DICT_WORD_SEPARATOR = '\n';

		/// <summary>
		/// Символ, разделящ всяка неразгъваема дума във фразите, която се дефинира в .JBD файловете
		/// </summary>
		public const char    DICT_PHRASE_SEPARATOR = '\r';

		/// <summary>
		/// Дължина в байтове на данните от заглавието (header-а) на .JBI файловете
		/// </summary>
		public const int     IDX_HEADER_LEN = 16;

		/// <summary>
		/// Сигнатура в началото на .JBI файлове
		/// </summary>
		public const string  IDX_HEADER_SIGNATURE = "IX";

	}

}
