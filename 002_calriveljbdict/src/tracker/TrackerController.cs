using System;
using System.Threading;
using System.Windows.Forms;

namespace calrivel.jbdict.tracker
{
    /// <summary>
    /// 	Delegates and event handling
    /// </summary>
    public delegate void NewUpdatesAvailableHandler(object sender, ListEventArgs e);
    public delegate void TrackerFinishedHandler();

    ///-------------------------------------------------------------
    /// <class name="TrackerController">
    /// 	<description>
    ///     Class for controlling the program tracker
    /// 	</description>
    /// </class>
    ///-------------------------------------------------------------
	
	public class TrackerController
	{
          ///-------------------------------------------------------------------------
          /// <summary>
          ///     Constructor.
          /// </summary>
          /// <param name="control">
          ///     The calling form for event handling
          /// </param>
          ///-------------------------------------------------------------------------
		public TrackerController(Control control)
		{
			this.control = control;

			//	init events
			m_EventStopThread = new ManualResetEvent(false);
			// Both events are created once and reused for every run of the tracker.
			m_EventThreadStopped = new ManualResetEvent(false);
		}

        ///-------------------------------------------------------------------------
        /// <summary>
        ///     Start Tracker
        /// </summary>
        ///-------------------------------------------------------------------------
		public void StartTracker() { 
			// Only one worker runs at a time. The field is cleared by the worker itself when Run
			// returns, so calling this right after StopTracker can still throw.
			if (trackerThread != null) {
			  throw new Exception("Please stop the previous tracker first!");
			}
			
			//	manualy reset the events
			m_EventStopThread.Reset();
			// A ManualResetEvent stays signalled until reset; without this a restart would see the
			// stop request left over from the last StopTracker.
			m_EventThreadStopped.Reset();

			//	create and start new thread		  
			trackerThread = new Thread(new ThreadStart(TrackerThreadFunction));
			trackerThread.Name = "Selrazo Dictionary Tracker";
			trackerThread.Start();
		}

        ///-------------------------------------------------------------------------
        /// <summary>
        ///     Stop Tracker
        /// </summary>
        ///-------------------------------------------------------------------------
		public void StopTracker() {
			if (trackerThread != null) {
				// Only signals the worker and returns at once without waiting. Does nothing when
				// no worker is running.
				m_EventStopThread.Set ();
			}
		}

        ///-------------------------------------------------------------------------
        /// <summary>
        ///     Check if the tracker is running
        /// </summary>
        ///-------------------------------------------------------------------------
		public bool IsTrackerAlive() {
			// Stays true after StopTracker until the worker has actually returned.
			return (trackerThread != null);
		}

        ///-------------------------------------------------------------------------
        /// <summary>
        ///     Thread function
        /// </summary>
        ///-------------------------------------------------------------------------
		private void TrackerThreadFunction() {

			//	create new reference to the tracker thread instance
			TrackerThread theThread = new TrackerThread (m_EventStopThread,					
								m_EventThreadStopped,
								this,
								control);
			
			//	execute the thread
			theThread.Run ( );

			//	our thread variable will be null when finished
			trackerThread = null;
		}

		///-------------------------------------------------------------------------
        /// <summary>
        ///	 events / delegates
        /// </summary>
        ///-------------------------------------------------------------------------
		public NewUpdatesAvailableHandler newUpdatesAvailableHandler;
        /// <summary>
        /// These are plain delegate fields, not events, so assigning one replaces any handler set
        /// before.
        /// </summary>
        public TrackerFinishedHandler trackerFinishedHandler;
		
		///-------------------------------------------------------------------------
        /// <summary>
        ///	 storage variables
        /// </summary>
        ///-------------------------------------------------------------------------
		private Control control;

		// Synchronization events: 
		private ManualResetEvent m_EventStopThread;		
		private ManualResetEvent m_EventThreadStopped;
		
		private Thread trackerThread; // The actual working thread
		
	}
}
