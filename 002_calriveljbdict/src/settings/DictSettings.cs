namespace calrivel.jbdict.settings
{
	using calrivel.jbdict.factory;
	using calrivel.jbdict.tools;

	/// <summary>Encapsulates all dictionary settings, their operation,
	/// settings persisting and loading.</summary>
	public class DictSettings
	{
		public const int DEFAULT_WORD_LIST_LENGTH = 20;
		public const int DEFAULT_HISTORY_LIST_LENGTH = 10;
		public const int DEFAULT_ADVANCED_SEARCH_LIST_LENGTH = 40;

		public const string DEFAULT_FONT_FAMILY = "Times New Roman";
		public const System.Drawing.FontStyle DEFAULT_FONT_STYLE = System.Drawing.FontStyle.Regular;
		public const int DEFAULT_FONT_SIZE = 10;

		/// <summary>Gets the length of the word list.</summary>
		/// <returns>number of words in the list</returns>
		/// <value> the max length</value>
		public static int WordListLength
		{
			get
			{
				// Each read goes to the settings store, so a changed value takes effect on the
				// next read without a restart.
				return ClientSettings.GetClientSettingInt("maxWordsInList", DEFAULT_WORD_LIST_LENGTH);
			}

			set
			{
				ClientSettings.SetClientSettingInt("maxWordsInList", value);
			}
		}


		/// <summary>Gets the length of the history.</summary>
		/// <returns>the max length</returns>
		/// <value>the max length</value>
		public static int HistoryListLength
		{
			get
			{
				return ClientSettings.GetClientSettingInt("maxWordsInHistory", DEFAULT_HISTORY_LIST_LENGTH);
			}

			set
			{
				ClientSettings.SetClientSettingInt("maxWordsInHistory", value);
			}
		}

		/// <summary>Gets the length of the advanced search list.</summary>
		/// <returns>the max length</returns>
		/// <value>the max length</value>
		public static int AdvancedSearchListLength
		{
			get
			{
				return ClientSettings.GetClientSettingInt("maxWordsInAdvSearchList", DEFAULT_ADVANCED_SEARCH_LIST_LENGTH);
			}

			set
			{
				ClientSettings.SetClientSettingInt("maxWordsInAdvSearchList", value);
			}
		}

		/// <summary>Gets the font.</summary>
		/// <returns>the font used</returns>
		/// <value>the font</value>
		public static System.Drawing.Font DefaultFont
		{
			get
			{
				string family = DEFAULT_FONT_FAMILY;
				System.Drawing.FontStyle style = DEFAULT_FONT_STYLE;
				int size = DEFAULT_FONT_SIZE;

				// A new Font is created on every read, unlike Font, which is cached.
				return new System.Drawing.Font(family, size, style);
			}
		}

		private static System.Drawing.Font fontNormal = null;
		private static System.Drawing.Font fontBold = null;
		private static System.Drawing.Font fontItalic = null;

		/// <summary>Gets the font.</summary>
		/// <returns>the font used</returns>
		/// <value>the font</value>
		public static System.Drawing.Font Font
		{
			get
			{
				// The bold and italic fonts are built here too, so FontRomanNumber and
				// FontAbbreviation stay null until Font has been read or set at least once.
				if (fontNormal == null)
				{
					string family = ClientSettings.GetClientSetting("generalFontFamily", DEFAULT_FONT_FAMILY);
					int style = ClientSettings.GetClientSettingInt("generalFontStyle", (int)DEFAULT_FONT_STYLE);
					float size;
					if (!float.TryParse(ClientSettings.GetClientSetting("generalFontSize", null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out size))
						size = DEFAULT_FONT_SIZE;

					// The stored style is cast back without checking, so any integer saved under
					// generalFontStyle becomes a FontStyle flag combination.
					fontNormal = new System.Drawing.Font(family, size, (System.Drawing.FontStyle)style);
					fontBold = new System.Drawing.Font(fontNormal, System.Drawing.FontStyle.Bold);
					fontItalic = new System.Drawing.Font(fontNormal, System.Drawing.FontStyle.Italic);
				}
				return fontNormal;
			}

			set
			{
				ClientSettings.SetClientSetting("generalFontFamily", value.FontFamily.Name);
				ClientSettings.SetClientSettingInt("generalFontStyle", (int)value.Style);
				// Saved with its fraction, so a 10.5 pt font comes back as 10.5 after a restart.
				ClientSettings.SetClientSetting("generalFontSize", value.Size.ToString(System.Globalization.CultureInfo.InvariantCulture));

				// The given font is cached as is, so it must not be disposed by the caller while
				// the derived fonts and FontTranscription, FontArabicNumber and FontPhrase still
				// hand it out.
				fontNormal = value;
				fontBold = new System.Drawing.Font(fontNormal, System.Drawing.FontStyle.Bold);
				fontItalic = new System.Drawing.Font(fontNormal, System.Drawing.FontStyle.Italic);
			}
		}


		/// <summary>Gets whether a font has been selected by the user or not</summary>
		/// <returns>true if selected</returns>
		/// <value>true if selected</value>
		public static bool IsFontSelected
		{
			get
			{
				return ClientSettings.GetClientSettingBool("fontSelected", false);
			}

			set
			{
				ClientSettings.SetClientSettingBool("fontSelected", value);
			}
		}

		/// <summary>
		/// The colours and derived fonts below are fixed in code and never read from or written to
		/// the settings.
		/// </summary>
		private static System.Drawing.Color colorNormal = System.Drawing.Color.Black;

		/// <summary>Gets the color.</summary>
		/// <value>the color</value>
		public static System.Drawing.Color Color
		{
			get
			{
				return colorNormal;
			}
		}


		/// <summary>Gets the selected provider name.</summary>
		/// <returns>the selected provider name</returns>
		/// <value>the selected provider name</value>
		public static string SelectedProvider
		{
			get
			{
				return ClientSettings.GetClientSetting("provider", string.Empty);
			}

			set
			{
				ClientSettings.SetClientSetting("provider", value);
			}
		}


		/// <summary>Gets the selected translation.</summary>
		/// <returns>the selected translation</returns>
		/// <value>the selected translation</value>
		public static string SelectedTranslation
		{
			get
			{
				string selTran = ClientSettings.GetClientSetting("translation", string.Empty);

				if (selTran == null || selTran.Length == 0)
				{
					// if no translation is set, use the provider's default
					string selProv = SelectedProvider;
					// An empty or null provider name skips the factory lookup, and an unknown name
					// yields no provider, so both fall through to an empty translation.
					IDictionaryProvider prov = (selProv != null && selProv.Length > 0) ? DictionaryProviderFactory.GetProviderByName(selProv) : null;
					// The provider's default is only returned, never saved, so it keeps following
					// the provider until a translation is set explicitly.
					selTran = (prov != null ? DictionaryProviderFactory.GetDefaultTranslation(prov) : string.Empty);
				}

				return selTran;
			}

			set
			{
				ClientSettings.SetClientSetting("translation", value);
			}
		}


		/// <summary>Gets the selected dictionary.</summary>
		/// <returns>the selected dictionary</returns>
		/// <value>the selected dictionary</value>
		public static string SelectedDictionary
		{
			get
			{
				return ClientSettings.GetClientSetting("dictionary", string.Empty);
			}

			set
			{
				ClientSettings.SetClientSetting("dictionary", value);
			}
		}


		/// <summary>Gets the default dictionary directory.</summary>
		/// <returns>the default dictionary directory as absolute path</returns>
		public static string DefaultDictionaryDirectory
		{
			get
			{
				string moduleDir = Globals.GetAppExecDir();

				// For example, an executable directory of C:\App gives C:\App\dicts.
				return moduleDir + System.IO.Path.DirectorySeparatorChar + "dicts";
			}
		}


		/// <summary>Gets the dictionary directory.</summary>
		/// <returns>the dictionary storage directory as absolute path</returns>
		/// <value>the dictionary storage directory as absolute path</value>
		public static string DictionaryDirectory
		{
			get
			{
				// The default directory is used only when no dictionaryDirectory has been saved.
				return ClientSettings.GetClientSetting("dictionaryDirectory", DefaultDictionaryDirectory);
			}

			set
			{
				ClientSettings.SetClientSetting("dictionaryDirectory", value);
			}
		}


		/// <summary>Gets or sets whether to move dictionaries when the selected directory is changed.</summary>
		/// <value>flag</value>
		public static bool MoveDictionaryOnDirectoryChange
		{
			get
			{
				// Dictionaries are moved by default when the directory changes.
				return ClientSettings.GetClientSettingBool("moveDictOnDirChange", true);
			}

			set
			{
				ClientSettings.SetClientSettingBool("moveDictOnDirChange", value);
			}
		}


		/// <summary>Gets or sets whether to autoselect installed dictionaries in the preferences window.</summary>
		/// <value>flag</value>
		public static bool DictionaryAutoSelect
		{
			get
			{
				return ClientSettings.GetClientSettingBool("dictionaryAutoSelect", true);
			}

			set
			{
				ClientSettings.SetClientSettingBool("dictionaryAutoSelect", value);
			}
		}

		/// <summary>Gets or sets whether the user has been asked to move the existing dictionaries to the preferred location (default location).</summary>
		/// <returns>flag</returns>
		/// <value>flag</value>
		public static bool AskedDictionariesMoveToStorage
		{
			get
			{
				// Stays false until set, so the move question is asked once per settings store.
				return ClientSettings.GetClientSettingBool("askedDictionariesMoveToStorage", false);
			}

			set
			{
				ClientSettings.SetClientSettingBool("askedDictionariesMoveToStorage", value);
			}
		}


		public static bool IsProviderAllowed(string sProviderShortName)
		{
			// Providers are enabled unless explicitly turned off, so a provider never seen before
			// counts as allowed.
			return ClientSettings.GetClientSettingBool(sProviderShortName + "_allowed", true);
		}

		public static void SetProviderAllowed(string sProviderShortName, bool bAllowed)
		{
			ClientSettings.SetClientSettingBool(sProviderShortName + "_allowed", bAllowed);
		}

		/// <summary>
		/// The key is provider, translation and "_allowed" joined by underscores, so "abc" with
		/// "en" gives "abc_en_allowed". It shares the key space with dictionaries, so a translation
		/// and a dictionary file with the same name share one flag.
		/// </summary>
		public static bool IsTranslationAllowed(string sProviderShortName, string sTranslation)
		{
			return ClientSettings.GetClientSettingBool(sProviderShortName + "_" + sTranslation + "_allowed", true);
		}

		public static void SetTranslationAllowed(string sProviderShortName, string sTranslation, bool bAllowed)
		{
			ClientSettings.SetClientSettingBool(sProviderShortName + "_" + sTranslation + "_allowed", bAllowed);
		}

		/// <summary>
		/// Keys follow the same pattern as translations, for example "abc_words.dic_allowed", and
		/// default to allowed.
		/// </summary>
		public static bool IsDictionaryAllowed(string sProviderShortName, string sDictionaryFile)
		{
			return ClientSettings.GetClientSettingBool(sProviderShortName + "_" + sDictionaryFile + "_allowed", true);
		}

		public static void SetDictionaryAllowed(string sProviderShortName, string sDictionaryFile, bool bAllowed)
		{
			ClientSettings.SetClientSettingBool(sProviderShortName + "_" + sDictionaryFile + "_allowed", bAllowed);
		}


		private static System.Drawing.Color COLOR_TRANSCRIPTION = System.Drawing.Color.Violet;
		private static System.Drawing.Color COLOR_ROMAN_NUMBER = System.Drawing.Color.Red;
		private static System.Drawing.Color COLOR_ARABIC_NUMBER = System.Drawing.Color.Blue;
		private static System.Drawing.Color COLOR_ABBREVIATION = System.Drawing.Color.Black;
		private static System.Drawing.Color COLOR_PHRASE = System.Drawing.Color.Blue;

		public static System.Drawing.Color ColorTranscription
		{
			get
			{
				return COLOR_TRANSCRIPTION;
			}
		}

		public static System.Drawing.Color ColorRomanNumber
		{
			get
			{
				return COLOR_ROMAN_NUMBER;
			}
		}

		public static System.Drawing.Color ColorArabicNumber
		{
			get
			{
				return COLOR_ARABIC_NUMBER;
			}
		}

		public static System.Drawing.Color ColorAbbreviation
		{
			get
			{
				return COLOR_ABBREVIATION;
			}
		}

		public static System.Drawing.Color ColorPhrase
		{
			get
			{
				return COLOR_PHRASE;
			}
		}

		/// <summary>
		/// Transcriptions, Arabic numbers and phrases share the normal font, Roman numbers use bold
		/// and abbreviations italic.
		/// </summary>
		public static System.Drawing.Font FontTranscription
		{
			get
			{
				return fontNormal;
			}
		}

		public static System.Drawing.Font FontRomanNumber
		{
			get
			{
				return fontBold;
			}
		}

		public static System.Drawing.Font FontArabicNumber
		{
			get
			{
				return fontNormal;
			}
		}

		public static System.Drawing.Font FontAbbreviation
		{
			get
			{
				return fontItalic;
			}
		}

		public static System.Drawing.Font FontPhrase
		{
			get
			{
				return fontNormal;
			}
		}


		/************  Pro (Paid) stuff  *******************/

		public static long ProVendorID
		{
			get
			{
				// The vendor ID falls back to 2 when nothing is stored.
				return ClientSettings.GetClientSettingLong("proVendor", 2);
			}

			set
			{
				ClientSettings.SetClientSettingLong("proVendor", value);
			}
		}

		public static string ProOrderNumber
		{
			get
			{
				return ClientSettings.GetClientSetting("proOrderNo", string.Empty);
			}

			set
			{
				ClientSettings.SetClientSetting("proOrderNo", value);
			}
		}


		public static string SelectedOtherTranslation
		{
			get
			{
				return ClientSettings.GetClientSetting("otherSelTran", string.Empty);
			}

			set
			{
				ClientSettings.SetClientSetting("otherSelTran", value);
			}
		}

		/// <summary>Gets or sets the URI of the HTTP proxy.</summary>
		/// <returns>URI</returns>
		/// <value>URI</value>
		public static string HttpProxyUri
		{
			get
			{
				return ClientSettings.GetClientSetting("httpProxyUri", string.Empty);
			}

			set
			{
				ClientSettings.SetClientSetting("httpProxyUri", value);
			}
		}

		/// <summary>Gets or sets the email for feedback sending.</summary>
		/// <returns>email</returns>
		/// <value>email</value>
		public static string SendFeedbackEmail
		{
			get
			{
				return ClientSettings.GetClientSetting("feedbackEmail", string.Empty);
			}

			set
			{
				ClientSettings.SetClientSetting("feedbackEmail", value);
			}
		}

		/// <summary>Gets or sets the name for feedback sending.</summary>
		/// <returns>name</returns>
		/// <value>name</value>
		public static string SendFeedbackName
		{
			get
			{
				return ClientSettings.GetClientSetting("feedbackName", string.Empty);
			}

			set
			{
				ClientSettings.SetClientSetting("feedbackName", value);
			}
		}
	}
}
