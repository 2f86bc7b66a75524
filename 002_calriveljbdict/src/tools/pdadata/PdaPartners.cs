/*
 * Holds the list of partner device records and the ID of the device used last, with lookups by
 * index or ID that return null on a miss.
 */
using System;
using System.Collections.Generic;

namespace calrivel.jbdict.tools.pdadata {
	
	public class PdaPartners {
		private String lastDeviceUsed = "";
		private List<PdaPartnerData> pdaPartners = new List<PdaPartnerData>();

		public String LastDeviceUsed {
			get {
				return lastDeviceUsed;
			}
			set {
				this.lastDeviceUsed = value;
			}
		}

		public List<PdaPartnerData> PartnersList {
			get {
				return (pdaPartners);
			}
			set {
				this.pdaPartners = value;
			}
		}

		public int GetPdaPartnersCount() {
			return (pdaPartners.Count);
		}



		public PdaPartnerData GetPdaPartnerByIndex(int iIndex) {
			if (iIndex<0 || iIndex>=pdaPartners.Count) {
				return null;
			}
			return (pdaPartners[iIndex]);
		}
		
		/// <summary>
		/// IDs are compared with ordinal, case-sensitive string equality, and the first match in
		/// list order wins.
		/// </summary>
		public PdaPartnerData GetPdaPartnerByID(String sPartnerID) {
			if (sPartnerID == null || sPartnerID.Length==0) {
				return null;
			}
			foreach (PdaPartnerData pdaPartnerData in pdaPartners) {
				if (pdaPartnerData.PartnerID == sPartnerID) {
					return pdaPartnerData;
				}
			}
			return null;
		}	
		
		/// <summary>
		/// LastDeviceUsed starts empty, so this returns null until it is set to an ID in the list.
		/// </summary>
		public PdaPartnerData GetLastUsedPartner() {
			return GetPdaPartnerByID(lastDeviceUsed);
		}
	}
}
