/*
 * Checks for a newer program version once per Run call and reports back across threads through two
 * events and the controller's handlers. Run never throws: any failure is only logged. Whatever
 * happens, it then sets the stopped event and calls the finished handler, so a thread waiting on
 * that event always wakes.
 */
using System;
using System.Collections;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.tracker
{
	/// <summary>
	/// The tracker's work: asks the update service once for the latest version and, when it is newer than this
	/// program, hands the reply's fields (product version ID first) to the controller's handler on the window's thread.
	/// </summary>
	public class TrackerThread
	{
		private ManualResetEvent m_EventStop;
		private ManualResetEvent m_EventStopped;
		private TrackerController controller;
		private Control control;

		public TrackerThread(ManualResetEvent eventStop, ManualResetEvent eventStopped, TrackerController controller, Control control)
		{
			this.m_EventStop = eventStop;
			this.m_EventStopped = eventStopped;
			this.controller = controller;
			this.control = control;
		}

		public void Run()
		{
			try
			{
				service.update.CheckUpdates ws = new service.update.CheckUpdates();
				IWebProxy netProxy = NetUtils.GetWebProxy();
				if (netProxy != null)
				{
					ws.Proxy = netProxy;
				}
				// Request and reply are '|'-separated, so a '|' in the order number is turned into
				// a space; an empty number is sent as "*".
				string sOrderNumber = DictSettings.ProOrderNumber.Replace('|', ' ').Trim();
				if (sOrderNumber.Length == 0)
				{
					sOrderNumber = "*";
				}
				string sCurVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
				string sInfo = sOrderNumber + "|" + NetUtils.GetLocalHostIP() + "|" + NetUtils.GetLocalHostName() + "|" + sCurVersion + "|en";
				// The decoded reply splits on '|', and its second field is the latest version,
				// compared against the running assembly's.
				string[] arr = StringUtils.DecodeBase64(ws.GetVersionInfo(2L, DictSettings.ProVendorID, sInfo)).Split('|');

				// Read once into a local so that the null check and the BeginInvoke use the same
				// delegate.
				NewUpdatesAvailableHandler handler = controller.newUpdatesAvailableHandler;
				// WaitOne with a zero timeout only tests whether a stop was requested; it never
				// blocks.
				if (arr.Length >= 2 && Globals.CompareVersions(sCurVersion, arr[1]) < 0 && handler != null && !m_EventStop.WaitOne(0, false))
				{
					control.BeginInvoke(handler, new object[] { controller, new ListEventArgs(new ArrayList(arr)) });
				}
			}
			catch (Exception ex)
			{
				Globals.LogMessage("Update tracker: " + ex.Message);
			}
			finally
			{
				m_EventStopped.Set();
				if (controller.trackerFinishedHandler != null)
				{
					controller.trackerFinishedHandler();
				}
			}
		}
	}
}
