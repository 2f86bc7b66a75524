/*
 * Carries a list and its item count as event data, or just a count with no list.
 */
using System;
using System.Collections;

namespace calrivel.jbdict.tracker
{
	/// <summary>
	/// Output list arguments class.
	/// </summary>
	public class ListEventArgs : EventArgs
	{
        private int dataCount;
		private IList dataList = new ArrayList();
        public ListEventArgs(IList dataList)
        {
            this.dataList = dataList;
            // A null list gives a count of zero.
            this.dataCount = dataList != null ? dataList.Count : 0;
        }

        /// <summary>
        /// DataList keeps the empty ArrayList from the field initializer, so it is not null after
        /// this constructor.
        /// </summary>
        public ListEventArgs(int dataCount)
        {
            this.dataCount = dataCount;
        }

        public IList DataList
		{
			get { return this.dataList; } 
            set { this.dataList = value; }
		}

        /// <summary>
        /// Setting the count leaves DataList unchanged, so the two can disagree.
        /// </summary>
        public int DataCount
		{
			get { return this.dataCount; } 
            set { this.dataCount = value; }
		}
	}
}
