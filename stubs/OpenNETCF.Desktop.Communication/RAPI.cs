using System;
using System.IO;

namespace OpenNETCF.Desktop.Communication {
	/// <summary>
	/// Stand-in for OpenNETCF.Desktop.Communication.RAPI, the desktop side of ActiveSync's remote API to a
	/// Windows CE device, with only the members the program calls. The device is the local folder named by
	/// the environment variable RAPI_DEVICE_DIR: it is present when that folder exists, and a device path
	/// ("\My Documents\JBdictionary\...", separated by '\') is the same path inside that folder. Connecting
	/// makes the folder's "My Documents" when it is missing, as every Windows CE device has one.
	/// </summary>
	public class RAPI {

		private const string sDeviceDirVar = "RAPI_DEVICE_DIR";
		private bool bConnected = false;

		public RAPI() {
		}

		public bool DevicePresent {
			get {
				string sDir = Environment.GetEnvironmentVariable(sDeviceDirVar);
				return sDir != null && sDir.Length > 0 && Directory.Exists(sDir);
			}
		}

		public bool Connected {
			get { return bConnected; }
		}

		public void Connect() {
			if (!DevicePresent) {
				throw new IOException("No device is connected.");
			}
			bConnected = true;
			Directory.CreateDirectory(GetLocalPath("\\My Documents"));
		}

		public void Disconnect() {
			bConnected = false;
		}

		public bool DeviceFileExists(string sDeviceFileName) {
			string sPath = GetLocalPath(sDeviceFileName);
			return File.Exists(sPath) || Directory.Exists(sPath);
		}

		/// <summary>
		/// Creates one folder; its parent must already exist on the device.
		/// </summary>
		public void CreateDeviceDirectory(string sPathName) {
			string sPath = GetLocalPath(sPathName);
			if (!Directory.Exists(Path.GetDirectoryName(sPath))) {
				throw new IOException("The device has no folder for '" + sPathName + "'.");
			}
			Directory.CreateDirectory(sPath);
		}

		public void CopyFileToDevice(string sLocalFileName, string sRemoteFileName, bool bOverwrite) {
			File.Copy(sLocalFileName, GetLocalPath(sRemoteFileName), bOverwrite);
		}

		/// <summary>
		/// Maps an absolute device path to the device folder; a name holding a character Windows CE
		/// refuses in file names ('/' included) is an invalid path.
		/// </summary>
		private string GetLocalPath(string sDevicePath) {
			if (!bConnected) {
				throw new IOException("The device is not connected.");
			}
			if (sDevicePath == null || !sDevicePath.StartsWith("\\")) {
				throw new IOException("'" + sDevicePath + "' is not an absolute device path.");
			}
			string sPath = Environment.GetEnvironmentVariable(sDeviceDirVar);
			foreach (string sName in sDevicePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries)) {
				if (sName.IndexOfAny("/:*?\"<>|".ToCharArray()) >= 0 || sName == "." || sName == "..") {
					throw new IOException("'" + sDevicePath + "' is not a valid device path.");
				}
				sPath = Path.Combine(sPath, sName);
			}
			return sPath;
		}
	}
}
