using System.Collections;
using System.Windows.Forms;

namespace calrivel.jbdict.factory.providers
{
	/// <summary>
	/// Callback that receives progress text from the import worker.
	/// </summary>
	public delegate void WriteMessage(string sMsg);

    /// <summary>
    /// Data object for collecting all user defined data for importing dictionary. Used by WinCE providers
    /// </summary>
    public class ImportDataHolder
    {
        /// <summary>
        /// imported translations
        /// </summary>
        public string sImportFile;

        /// <summary>
        /// Shortname of translation
        /// </summary>
        public string sProviderShortName;

        /// <summary>
        /// Long name of translation
        /// </summary>
        public string sTranslationName;

        /// <summary>
        /// All imports or imported for specified translation only
        /// </summary>
        public bool bAllImports;

        /// <summary>
        /// Reference to Import dialog
        /// </summary>
        public Form dlgImport;

        /// <summary>
        /// writeAction delegate
        /// </summary>
        public WriteAction writeAction;

        /// <summary>
        /// writeMessage delegate
        /// </summary>
        public WriteMessage writeMessage;

        /// <summary>
        /// Lit of import types: Dicts, sounds, web, resources etc. see provider.ImportType
        /// </summary>
        public ArrayList alImportTypes = new ArrayList();

    }
}
