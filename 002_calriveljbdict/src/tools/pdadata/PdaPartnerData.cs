/*
 * Holds one partner ID, which starts as an empty string rather than null.
 */
using System;

namespace calrivel.jbdict.tools.pdadata {

	public class PdaPartnerData {
		private String partnerID = "";

		public String PartnerID {
			get {
				return partnerID;
			}
			set {
				this.partnerID = value;
			}
		}
	}
}
