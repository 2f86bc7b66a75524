namespace calrivel.jbdict.pdasync {
    /// <summary>
    /// Summary description for SyncFileInfo.
    /// </summary>
    internal class SyncFileInfo {

        private string sFileName = string.Empty;
        private string sFileDesc;

        /// <summary>
        /// Constructor
        /// </summary>
        public SyncFileInfo() {}

        #region Properties
        /// <summary>
        /// FileName field
        /// </summary>
        public string FileName {
            get { return sFileName; }
            set { sFileName = value; }
        }

        /// <summary>
        /// FileDesc field
        /// </summary>
        public string FileDesc {
            get { return sFileDesc; }
            set { sFileDesc = value; }
        }

        #endregion
        /// <summary>
        /// ToString method overriden
        /// </summary>
        /// <returns>The file name</returns>
        public override string ToString() {
            return sFileName;
        }

        /// <summary>
        /// Gets or sets a tab-separated line containing the file name and (optionally) the file description
        /// </summary>
        public string FileListLine {
            get {
                // An empty description writes the bare file name with no tab, so a line read back
                // without a tab gets an empty description rather than null.
                return sFileDesc != null && sFileDesc.Length > 0 ? sFileName + '\t' + sFileDesc : sFileName;
            }
            set {
                // Only the first tab splits the line; any later tabs stay part of the description.
                int tabPos = value.IndexOf('\t');
                if (tabPos >= 0) {
                    sFileName = value.Substring(0, tabPos);
                    sFileDesc = value.Substring(tabPos + 1);
                } else {
                    sFileName = value;
                    sFileDesc = string.Empty;
                }
            }
        }
    }
}
