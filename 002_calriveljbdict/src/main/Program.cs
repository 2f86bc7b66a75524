/*
 * Allows one running copy through a named mutex. The copy that holds the mutex sets up logging,
 * empties the application temp directory, loads settings, runs the main form and saves settings
 * once the form closes. A second copy only brings the running window forward. Temp cleanup works
 * depth-first and logs each failure so that one locked file doesn't stop the rest.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using log4net.Config;

using calrivel.jbdict.tools;
using calrivel.jbdict.settings;

namespace calrivel.jbdict.main {
    /// <summary>
    /// Executable starter
    /// </summary>
    internal static class MainStarter {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Mutex mutInstance = new Mutex(true, "JB Dictionary");
            if (mutInstance.WaitOne(0, false)) {
                XmlConfigurator.Configure();

                InternalCleanup();

                ClientSettings.LoadSettings();
                try {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new MainFrame());
                } catch (Exception e) {
                    // An exception from the form is shown here rather than ending the program, so
                    // the settings are still saved below.
                    Globals.ShowError(e);
                }
                ClientSettings.SaveSettings();

                if (!Globals.appQuitting) Globals.appQuitting = true;
                // Keeps the mutex from being collected, and so released, while the program runs.
                GC.KeepAlive(mutInstance);
            } else {
                // Another process owns the mutex, so this copy brings that window forward and
                // exits without touching settings or temp files.
                calrivel.jbdict.tools.WinUtils.ShowApplication("Jitterbits Dictionary");
            }
        }

        private static void InternalCleanup() {
            string appTempDir = Globals.GetAppTempDir();
            CleanupTempDir(appTempDir);            
        }

        private static void CleanupTempDir(string sTempDirPath) {
			try {
                if (Directory.Exists(sTempDirPath)) {
                    string[] sFiles = Directory.GetFiles(sTempDirPath);
                    if (sFiles != null && sFiles.Length > 0) {
                        FileAttributes attr;
                        foreach (string file in sFiles) {
                            try {
                                attr = File.GetAttributes(file);
                                if ((attr & FileAttributes.ReadOnly) != 0) {
                                    // File.Delete throws on read-only files, so the read-only flag
                                    // is cleared first.
                                    File.SetAttributes(file, attr & (~FileAttributes.ReadOnly));                                    
                                }
                                File.Delete(file);
                            } catch (System.Exception ex) {
                                Globals.LogError(ex);
                            }
                        }					
					}

					string[] sDirs = Directory.GetDirectories(sTempDirPath);
					if (sDirs != null && sDirs.Length > 0) {
						foreach (string dir in sDirs) {
							// The subdirectory is emptied first because Directory.Delete without
							// the recursive flag fails on a non-empty directory.
							CleanupTempDir(dir);
							try {
								Directory.Delete(dir);
							} catch (System.Exception ex) {
                                Globals.LogError(ex);
							}
						}
                    }
                }
            } catch (System.Exception ex) {
                // Catches failures in listing the directory itself, such as access being denied.
                Globals.LogError(ex);
            }
        }
    }
}
