/*
 * Pairs a vendor's numeric ID with its name. The name is both the display text and the sort key,
 * so sorted vendor lists are in name order.
 */
using System;
using System.Windows.Forms;
using calrivel.jbdict.settings;
using calrivel.jbdict.factory.providers;
using calrivel.jbdict.tools;
using log4net;

namespace calrivel.jbdict.main
{
	class VendorData : IComparable
	{
		private long iVeID;
		private string sVeName;

		public VendorData(long iVeID, string sVeName)
		{
			this.iVeID = iVeID;
			this.sVeName = sVeName;
		}

		public long veID
		{
			get {return iVeID;}
			set {iVeID = value;}
		}

		public string veName
		{
			get {return sVeName;}
			set {sVeName = value;}
		}

		public override string ToString()
		{
			return sVeName;
		}

		/// <summary>
		/// A null argument or one of another type compares as equal (0) and does not throw.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(obj == null) return 0;
			if(!(obj is VendorData)) return 0;
			return this.veName.CompareTo(((VendorData)obj).veName);
		}
	}
}
