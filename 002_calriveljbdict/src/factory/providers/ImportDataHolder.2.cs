using System.Windows.Forms;

namespace calrivel.jbdict.factory.providers
{
	/// <summary>
	/// Callback that receives progress text from the import worker.
	/// </summary>
	public delegate void WriteMessage(string sMsg);

	/// <summary>
	/// Links the worker to the import dialog; either field may be null, and then no messages are
	/// sent.
	/// </summary>
	public class ImportDataHolder
	{
		public Form dlgImport;
		public WriteMessage writeMessage;
	}
}
