/*
 * Checks whether a font can draw every character of a word, picks another installed family when it
 * cannot, finds a font's registry entry, and installs font files. CheckSuitableFont drives the
 * choice: it tests the given font with IsFontSuitable and, on failure, asks GetSuitableFontFamily,
 * which runs the same test on each installed family. InstallFont uses GetSystemFontsDir to decide
 * whether a file must be moved into the fonts folder before GDI registers it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using Microsoft.Win32;
using calrivel.jbdict.tools;
using System.Runtime.InteropServices;
using System.Drawing.Text;

namespace calrivel.jbdict.tools {
	public class FontUtils {

		#region Unmanaged methods

		[DllImport("Gdi32.dll", EntryPoint="SelectObject")]
		public static extern System.IntPtr SelectObject(System.IntPtr hdc, System.IntPtr hgdiobj);

		[DllImport("Gdi32.dll", EntryPoint="DeleteObject")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		[DllImport("Gdi32.dll", EntryPoint="GetGlyphIndices", CharSet=CharSet.Unicode)]
		public static extern int GetGlyphIndices(
			System.IntPtr hdc,
			[MarshalAs(UnmanagedType.LPWStr)] string lpstr,
			int c,
			[In, Out] short[] pgi,
			int fl
			);

		[DllImportAttribute("gdi32", EntryPoint="AddFontResource")]
		private static extern int AddFontResource(String lpszFilename);

		[DllImportAttribute("gdi32", EntryPoint="RemoveFontResource")]
		private static extern int RemoveFontResource(String lpFilename);

		#endregion

		private const String sWinFontsKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Fonts";
		private const String sWinNtFontsKey = "Software\\Microsoft\\Windows NT\\CurrentVersion\\Fonts";
		private const String sFontsDirKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders";
		
		/// <summary>
		/// An empty or null word counts as suitable; otherwise one glyph marked missing (0xFFFF)
		/// for any character rejects the font.
		/// </summary>
		public static bool IsFontSuitable(System.Drawing.Graphics graphics, String sWord, System.Drawing.Font font) {
			if (sWord==null || sWord.Length==0) {
				return true;
			}
			int  iLen=sWord.Length;
			short[] aShortGlyphs = new short[iLen];
			try {
				System.IntPtr hdc = graphics.GetHdc();
				System.IntPtr hfont = font.ToHfont();
				// The font has to be selected into the device context so that GetGlyphIndices
				// looks up glyphs in this font rather than the context's current one.
				SelectObject(hdc, hfont);
				int iG = GetGlyphIndices(hdc, sWord, iLen, aShortGlyphs, 0xFFFF);
				graphics.ReleaseHdc(hdc);
				// ToHfont creates a GDI handle that the Font does not own, so it is deleted
				// explicitly after the context is released.
				DeleteObject(hfont);
				for (int i=0; i<iLen; i++) {
					// A missing glyph comes back as index 0xFFFF, which reads as -1 in a short
					// array.
					if (aShortGlyphs[i]==-1) {
						return false;
					}
				}
				
			} catch (Exception eEx) {
				throw;
			} finally {
			}
			return true;
		}
		
		/// <summary>
		/// Returns the first family, in InstalledFontCollection order, that has a regular style and
		/// passes IsFontSuitable, or null if none does. The 10-point font exists only for the test
		/// and is disposed right after it.
		/// </summary>
		public static FontFamily GetSuitableFontFamily(System.Drawing.Graphics graphics, String sWord) {
			InstalledFontCollection  insFont =  new InstalledFontCollection ( );
			foreach( FontFamily ff in insFont.Families) {
			        if( ff.IsStyleAvailable(FontStyle.Regular)) {
			        	Font f=new Font(ff, 10, FontStyle.Regular);
			        	bool bIsFontSuitable = IsFontSuitable(graphics, sWord, f);
			        	f.Dispose();
			        	if (bIsFontSuitable) {
			        		return ff;
				        }
			        }
	         }
			return null;
		}
		
		/// <summary>
		/// A font marked as selected is returned untested. Otherwise the result is the same font
		/// when it fits or when no family fits, else a new regular Font of the found family at the
		/// same size, which the caller then owns.
		/// </summary>
		public static Font CheckSuitableFont(String sWord, Font font, bool isFontSelected) {
			if (isFontSelected) {
				return font;
			}
			Graphics graphics = null;
			try {
				graphics = Globals.mainFrame.CreateGraphics();
				bool bIsFontSuitable = IsFontSuitable(graphics, sWord, font);
				if (bIsFontSuitable) {
					return font;
				}
				FontFamily newFontFamily = GetSuitableFontFamily(graphics, sWord);
				if (newFontFamily==null) {
					return font;
				}
				return new Font(newFontFamily, font.Size);
			} catch (Exception eEx) {
				throw;
			} finally {
				if (graphics!=null) {
					graphics.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns the data of the matching Fonts value, or null when font is null, neither key
		/// exists, or no value name starts with the font name. The Windows key is tried first, the
		/// Windows NT key only when the first is absent.
		/// </summary>
		public static String GetFontFileName(Font font) {
			RegistryKey cpKey=null;
			String  sFilename = null;
			if (font==null) {
				return sFilename;
			}
			try {
				cpKey = Registry.LocalMachine.OpenSubKey(sWinFontsKey);
				if (cpKey==null) {
					cpKey = Registry.LocalMachine.OpenSubKey(sWinNtFontsKey);
				}
				if (cpKey!=null) {
				   	String sFontName = font.Name;
				   	String[] aValues = cpKey.GetValueNames();
				   	foreach (string keyName in aValues) {
				   		// Value names are matched by prefix; the first match is kept as a
				   		// fallback, and the entry of exactly the name and style ("Name Bold (...)",
				   		// or "Name (...)" for the regular style) replaces it and ends the search.
				   		if (keyName.StartsWith(sFontName)) {
				   			if (sFilename==null || sFilename.Length==0) {
				   				sFilename = (string)cpKey.GetValue(keyName);
				   			}
				   			if ((font.Style & FontStyle.Bold)!=0 && (font.Style & FontStyle.Italic)!=0) {
				   				if (keyName.StartsWith(sFontName + " Bold Italic (")) {
						   			sFilename = (string)cpKey.GetValue(keyName);
						   			break;
						   		}
				   			} else if ((font.Style & FontStyle.Bold)!=0) {
				   				// For example, a bold Arial stops at "Arial Bold (TrueType)".
				   				if (keyName.StartsWith(sFontName + " Bold (")) {
						   			sFilename = (string)cpKey.GetValue(keyName);
						   			break;
						   		}
				   			} else if ((font.Style & FontStyle.Italic)!=0) {
				   				if (keyName.StartsWith(sFontName + " Italic (")) {
						   			sFilename = (string)cpKey.GetValue(keyName);
						   			break;
						   		}
				   			} else if (keyName.StartsWith(sFontName + " (")) {
					   			sFilename = (string)cpKey.GetValue(keyName);
					   			break;
				   			}
				   		}
				   	}
				}
			} catch (Exception eEx) {
				throw;
			} finally {
				if (cpKey!=null) {
					cpKey.Close();
				}
				cpKey=null;
			}
			return sFilename;
		}
		
		public static String GetSystemFontsDir() {
			RegistryKey cpKey=null;
			String  sFilename = null;
			try {
				// Reads the per-user shell folder for fonts; missing or empty values fall back to
				// the Windows fonts folder, e.g. C:\Windows\Fonts.
				cpKey = Registry.CurrentUser.OpenSubKey(sFontsDirKey);
				if (cpKey!=null) {
				   	sFilename = (string)cpKey.GetValue("Fonts", null);
				}
				if (sFilename==null || sFilename.Length==0) {
					sFilename = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
				}
			} catch (Exception eEx) {
				throw;
			} finally {
				if (cpKey!=null) {
					cpKey.Close();
				}
				cpKey=null;
			}
			return sFilename;
		}
		
		/// <summary>
		/// Returns true only when the file exists and AddFontResource reports at least one font
		/// added. Any exception is shown through Globals.ShowError and yields false.
		/// </summary>
		public static bool InstallFont(String filename) {
			try {
				if (File.Exists(filename)) {
					String sSystemFontsDir = GetSystemFontsDir();
					// The comparison ignores case. Files already in the fonts folder are
					// registered in place, and other files are moved there under the same file
					// name.
					if (!Path.GetDirectoryName(filename).Equals(sSystemFontsDir, StringComparison.InvariantCultureIgnoreCase)) {
						String  sOldName = filename;
						String  sNewName = sSystemFontsDir + Path.DirectorySeparatorChar + Path.GetFileName(filename);
						bool bProceed=true;
						if (File.Exists(sNewName)) {
							// An existing file of the same name is unregistered first, and it is
							// deleted and replaced only if that succeeds. If it fails, the move is
							// skipped, but filename still points at the existing file, and that
							// file is registered.
							bProceed = (FontUtils.RemoveFontResource(Path.GetFileName(sNewName))!=0);
							if (bProceed) {
								FileAttributes fa = File.GetAttributes(sNewName);
								if ((fa & FileAttributes.ReadOnly)!=0) {
									// File.Delete refuses read-only files, so the flag is cleared
									// first.
									File.SetAttributes(sNewName, fa & ~(FileAttributes.ReadOnly));
								}
								File.Delete(sNewName);
							}
						}
						if (bProceed) {
							File.Move(sOldName, sNewName);
						}
						filename = sNewName;
					}
					return (FontUtils.AddFontResource(filename)!=0);
				}
			} catch(Exception dioex) {
				String sMsg = 
					"The font file '"+FileUtils.GetFileName(filename)
					+ "' could not be copied to the system folder. Please ensure you have enough rights to install fonts.";
				Globals.ShowError(sMsg, dioex);
			}
			return false;
		}
	}
}
