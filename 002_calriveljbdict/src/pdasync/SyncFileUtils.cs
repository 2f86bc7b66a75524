using System.Collections.Generic;
using System.IO;
using System.Text;

namespace calrivel.jbdict.pdasync {
	/// <summary>
	/// The list of synchronized files (.jblist) that goes beside them on the device.
	/// </summary>
	internal class SyncFileUtils {

		/// <summary>
		/// Writes one line a file: its FileListLine (file name, then a tab and the description when it has one).
		/// </summary>
		public static void SaveFileList(List<SyncFileInfo> list, string sPath) {
			List<string> lines = new List<string>();
			foreach (SyncFileInfo fileInfo in list) {
				lines.Add(fileInfo.FileListLine);
			}
			File.WriteAllLines(sPath, lines.ToArray(), Encoding.UTF8);
		}
	}
}
