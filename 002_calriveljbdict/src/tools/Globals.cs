/*
 * Keeps application-wide static state (main form, status bar label and progress bar, status
 * counter, cursor, log4net logger) and the helpers that use it. Errors, messages and questions are
 * logged and then shown in message boxes titled with g_appName. Unless SkipFeedbackOnError is set,
 * error boxes offer to open a SendFeedbackDialog. Directory helpers resolve per-user folders and
 * create them when missing, and CompareVersions orders dotted version strings. The status helpers
 * need lblStatus and pbarStatus assigned before they are called.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using log4net;
using calrivel.jbdict.webupdater;
using calrivel.jbdict.main;
using System.ComponentModel;

namespace calrivel.jbdict.tools
{
	public class Globals
	{
		internal const int	g_appPeID = 2;
		/// <summary>
		/// Used as the caption of every message box shown by this class.
		/// </summary>
		public const string g_appName = "JB Dictionary";

		public static MainFrame mainFrame {
			set { g_frmMain = value; }
			get { return g_frmMain; }
		}
		private static MainFrame g_frmMain = null;
		
		public static bool appQuitting {
			set { _bAppQuitting = value; }
			get { return _bAppQuitting; }
		}
		private static bool _bAppQuitting = false;
		
		public static ToolStripStatusLabel lblStatus {
			set { _lblStatus = value; }
			get { return _lblStatus; }
		}
		private static ToolStripStatusLabel _lblStatus = null;

		public static ToolStripProgressBar pbarStatus {
			set { _pbarStatus = value; }
			get { return _pbarStatus; }
		}
		private static ToolStripProgressBar _pbarStatus = null;
		
		/// <summary>
		/// Each call to ShowStatusMsg or ShowStatusProgress sets this back to 5.
		/// </summary>
		public static int tmrStatusCtr {
			set { iTmrStatusCtr = value; }
			get { return iTmrStatusCtr; }
		}
		private static int iTmrStatusCtr = 0;
		
		public static Cursor MainFormCursor {
			set { _mainFormCursor = value; }
			get { return _mainFormCursor; }
		}
		private static Cursor _mainFormCursor = null;

		private static readonly ILog logger = LogManager.GetLogger("JBDictionary");
		public static ILog MainLogger {
			get { return logger; }
		}

		/// <summary>
		/// When true, error boxes show only an OK button, so no feedback dialog can be opened.
		/// </summary>
		private static bool bSkipFeedbackOnError = false;
		public static bool SkipFeedbackOnError {
			set { bSkipFeedbackOnError = value; }
			get { return bSkipFeedbackOnError; }
		}

		/// <summary>
		/// Show an Error message
		/// </summary>
		/// <param name="sMessage"></param>
		public static void ShowError(string sMessage)
		{
			//	log the message:
			logger.Error(sMessage);

			//	give feedback
			bool bSendFeedback = false;
			// Yes is the default button here, so pressing Enter agrees to send feedback.
			if (!bSkipFeedbackOnError)
			{
				string sCrashMessage = "Do you like to send this message for analysis to Contoso support dept?";
				bSendFeedback = MessageBox.Show(sMessage + "\n\n" + sCrashMessage, g_appName,
					MessageBoxButtons.YesNo, MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1) == DialogResult.Yes;
			}
			else
			{
				MessageBox.Show(sMessage, g_appName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			if (bSendFeedback)
			{
				// Accepting feedback clears the run of declined error dialogs counted below.
				iErrorCount = 0;
				string sUserName = string.Empty;
				SendFeedbackDialog dlgFeedback = new SendFeedbackDialog(sUserName, sMessage, null);
				dlgFeedback.ShowDialog();
			}
			
			//	count the errors without feedback
			if (!bSkipFeedbackOnError && !bSendFeedback)
			{
				// Counts error dialogs where feedback was offered and declined, and wraps back to
				// zero on the third. Both ShowError overloads share this counter.
				iErrorCount++;
				if (iErrorCount >= 3)
				{
					iErrorCount = 0;
				}
			}
		}

		public static void ShowError(Exception ex)
		{
			// A null message becomes an empty string in the overload below, so only the exception
			// text is shown.
			ShowError(null, ex);
		}

		/// <summary>
		/// Show an Error message based an application exception
		/// </summary>
		/// <param name="sMessage"></param>
		public static void ShowError(string sMessage, Exception ex)
		{
			string sMessageToShow = sMessage != null ? sMessage : string.Empty;
			// ex is later reused to walk the inner-exception chain, so the original exception is
			// kept here for the feedback dialog.
			Exception exOuter = ex;
			if (ex != null)
			{
				logger.Error(sMessageToShow, ex);
			}
			else
			{
				logger.Error(sMessageToShow);
			}
			if (ex != null)
			{
				// The ": " separator is added only after a non-empty message. For example, "Save
				// failed" plus ex.Message "Access denied" gives "Save failed: Access denied",
				// while a null message gives just "Access denied".
				sMessageToShow += (sMessageToShow.Length > 0 ? ": " : "") + ex.Message;

				//	add extra exception infos:
				if (ex is Win32Exception)
				{
					sMessageToShow += ", Error code: " + ((Win32Exception)ex).NativeErrorCode;
				}
				else if (ex is System.Reflection.ReflectionTypeLoadException)
				{
					sMessageToShow += ", Loader exceptions: \n";
					System.Exception[] loaderExceptions = ((System.Reflection.ReflectionTypeLoadException) ex).LoaderExceptions;
					for(int i = 0; i < loaderExceptions.Length; i++)
					{
						Exception exLoader = loaderExceptions[i];
						// Types holds every type of the assembly, so the failed type's name is
						// taken from its own exception.
						string sTypeName = (exLoader is TypeLoadException) ? ((TypeLoadException)exLoader).TypeName : null;
						sMessageToShow += "  " +
							exLoader.Message + ", Type: " + (sTypeName != null ? sTypeName : "null") + "\n";
					}
				}

				//	go inside
				ex = ex.InnerException;
				// Each inner exception's message is appended after a blank line, from outermost to
				// innermost, until InnerException is null.
				while (ex != null)
				{
					sMessageToShow += "\n\n" + ex.Message;
					//	go through the inner exceptions
					ex = ex.InnerException;
				};

			}

			//	give feedback
			bool bSendFeedback = false;
			if (!bSkipFeedbackOnError)
			{
				string sCrashMessage = "Do you like to send this message for analysis to Contoso support dept?";
				bSendFeedback = MessageBox.Show(sMessageToShow + "\n\n" + sCrashMessage, g_appName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1) == DialogResult.Yes;
			}
			else
			{
				MessageBox.Show(sMessageToShow, g_appName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
			}
			if (bSendFeedback)
			{
				iErrorCount = 0;
				string sUserName = string.Empty;
				// The dialog gets the full composed text together with the outermost exception.
				SendFeedbackDialog dlgFeedback = new SendFeedbackDialog(sUserName, sMessageToShow, exOuter);
				dlgFeedback.ShowDialog();
			}
			
			//	count the errors without feedback
			if (!bSkipFeedbackOnError && !bSendFeedback)
			{
				iErrorCount++;
				if (iErrorCount >= 3)
				{
					iErrorCount = 0;
				}
			}
		}

		/// <summary>
		/// Declared after its use in ShowError, which is legal for static fields. Both ShowError
		/// paths share it.
		/// </summary>
		private static int iErrorCount = 0;

		public static void LogError(Exception ex)
		{
		  // Logs with an empty message and writes ex.ToString() to the console. No dialog is
		  // shown.
		  logger.Error("", ex);
		  System.Console.Out.WriteLine(ex.ToString());
		}

		public static void ShowMessage(string sMessage)
		{
		  //	log the message:
		  logger.Info(sMessage);

		  //	show the message	  
		  MessageBox.Show(sMessage, g_appName, 
						  MessageBoxButtons.OK, 
						  MessageBoxIcon.Information);
		}

		/// <summary>
		/// Show a warning on non paid versions about unavailable feature
		/// </summary>
		public static void ShowMsgUnavailableForFreeware()
		{
			string sMessage = "This feature is not available for demo version!";
			ShowMessage(sMessage);
		}

		/// <summary>
		/// 	Log a Message
		/// </summary>
		/// <param name="sMessage">
		/// 	The Message
		/// </param>
		///-------------------------------------------------------------------------
		public static void LogMessage(string sMessage)
		{
		  logger.Info(sMessage);
		}

		/// <summary>
		/// Shows Yes No question dialog
		/// </summary>
		/// <param name="sMessage"></param>
		public static bool ShowQuestion(string sMessage)
		{
		  // Button2 (No) is the default, so pressing Enter answers No and the method returns
		  // false.
		  DialogResult dr = MessageBox.Show(sMessage, g_appName, MessageBoxButtons.YesNo, 
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					
		  return dr == DialogResult.Yes;
		}
		
		public static bool AskAreYouSure()
		{
		  return ShowQuestion("Are you sure?");
		}
		
		public static string GetAppUserDir()
		{
			// The ".jbdictionary" folder under USERPROFILE is used only if it already exists and
			// contains settings.xml. In every other case the path falls back to "JBdictionary".
			string sAppDir = System.Environment.GetEnvironmentVariable("USERPROFILE") + Path.DirectorySeparatorChar +
					".jbdictionary";

			//	if there is user settings in the new user directory use the new settings folder
			bool bNewDirWithOldSettings = true;
			if (Directory.Exists(sAppDir))
			{
				string sSettingsFile = sAppDir + Path.DirectorySeparatorChar + "settings.xml";
				if (File.Exists(sSettingsFile))
				{
					bNewDirWithOldSettings = false;
				}
			}
			if (bNewDirWithOldSettings)
			{
				sAppDir = System.Environment.GetEnvironmentVariable("USERPROFILE") + Path.DirectorySeparatorChar + "JBdictionary";
			}
			
			// Whichever folder was chosen is created if missing, so callers always get an existing
			// directory.
			if (! Directory.Exists(sAppDir)) { Directory.CreateDirectory(sAppDir); }
			return sAppDir;
		}
		
		public static string GetAppTempDir()
		{
			// Builds on GetAppUserDir, so it picks the same folder choice and creates both levels
			// if needed.
			string path = GetAppUserDir() + Path.DirectorySeparatorChar + "temp";
			if (! Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}
		
		public static void ClearAppTempDir()
		{
			string path = GetAppTempDir();
			// GetAppTempDir has just created the folder, so this deletes "temp" and everything in
			// it. The next GetAppTempDir call creates it again.
			if (Directory.Exists(path))
			{
				Directory.Delete(path, true);
			}
		}

		public static string GetAppManualsDir()
		{
			string sAppDir = GetAppUserDir();
			string path = sAppDir + Path.DirectorySeparatorChar + "manuals";
			if (! Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}
		
		public static string GetAppExecDir()
		{	
			// Resolves the folder of the assembly containing this class, not the current working
			// directory.
			FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
			string sAppDir = fi.DirectoryName;
			if (!Directory.Exists(sAppDir))
			{
				Directory.CreateDirectory(sAppDir);
			}
			return sAppDir;
		}
		
		public static string GetUserMyDocumentsDir()
		{
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		}
		
		/// <summary>
		/// Shows text on status bar
		/// </summary>
		/// <param name="sMessage"></param>
		public static void ShowStatusMsg(string sMessage)
		{
			// Throws NullReferenceException if lblStatus has not been assigned.
			lblStatus.Text = sMessage;
			iTmrStatusCtr = 5;
		}

		/// <summary>
		/// Shows progress on status bar
		/// </summary>
		/// <param name="iProgress"></param>
		public static void ShowStatusProgress(int iProgress)
		{
			// ProgressBar.Value throws ArgumentOutOfRangeException for values outside
			// Minimum..Maximum.
			pbarStatus.Value = iProgress;
			iTmrStatusCtr = 5;
		}

		/// <summary>
		/// Compare versions
		/// </summary>
		/// <param name="sVer1"></param>
		/// <param name="sVer2"></param>
		/// <returns></returns>
		public static int CompareVersions(string sVer1, string sVer2)
		{
			// Both strings must have the same number of parts. For example, "1.2" vs "1.2.0"
			// throws, and any non-numeric part makes int.Parse throw.
			string[] arVer1 = sVer1.Split(".".ToCharArray());
			string[] arVer2 = sVer2.Split(".".ToCharArray());
			if (arVer1.Length != arVer2.Length)
			{
				throw new Exception("Version strings should have equal number of parts: (" + sVer1 + "," + sVer2 + ")");
			}
			// Parts are compared numerically from left to right, and the first difference decides.
			// For example, "1.2.10" vs "1.3.0": 1 equals 1, then 2 < 3, so the result is -1.
			// Numeric comparison also makes "1.10" greater than "1.9".
			for (int i = 0; i < arVer1.Length; i++)
			{
				int iVer1 = int.Parse(arVer1[i]);
				int iVer2 = int.Parse(arVer2[i]);
				if (iVer1 < iVer2)
				{
					return -1;
				}
				else if (iVer1 > iVer2)
				{
					return 1;
				}
			}
			// All parts are equal, for example "2.0.1" vs "2.0.1".
			return 0;
		}
	}
}
