using System;

using calrivel.jbdict.tools;

namespace calrivel.jbdict.service {

    /// <summary>
    /// Font set data.
    /// </summary>

    public class FontSetData : IComparable {

        /// <summary>
        /// ID plays no part in the comparison, so two sets with the same FontName compare equal
        /// whatever their IDs.
        /// </summary>
        private long dfID;
        /// <summary>
        /// Returns the ID.
        /// </summary>

        public long ID { get { return dfID; } set { dfID = value; } }

        private string dfFontName;
        /// <summary>
        /// Returns the font name.
        /// </summary>

        public string FontName { get { return dfFontName; } set { dfFontName = value; } }

        private DateTime dfVersionDate;
        /// <summary>
        /// Returns the date of versioning.
        /// </summary>

        public DateTime VersionDate { get { return dfVersionDate; } set { dfVersionDate = value; } }

        private int dfSizeKB;
        /// <summary>
        /// Returns the size in KB.
        /// </summary>

        public int SizeKB { get { return dfSizeKB; } set { dfSizeKB = value; } }

        private string dfShortDesc;
        /// <summary>
        /// Returns a short description.
        /// </summary>

        public string ShortDesc { get { return dfShortDesc; } set { dfShortDesc = value; } }

        private string dfDownloadFile;
        /// <summary>
        /// Returns the download file name.
        /// </summary>

        public string DownloadFile { get { return dfDownloadFile; } set { dfDownloadFile = value; } }

        private string dfFontFile;
        /// <summary>
        /// Returns the internal font file name.
        /// </summary>

        public string FontFile { get { return dfFontFile; } set { dfFontFile = value; } }

        /// <summary>
        /// Represents the object as a string.
        /// </summary>
        /// <returns>representation of the object as a string.</returns>

        public override string ToString() {
            // Returns null while FontName is unset.
            return FontName;
        }

        #region Implementation of IComparable
        /// <summary>
        /// Compares the object to another object.
        /// </summary>
        /// <param name="obj">the object to compare with.</param>
        /// <returns>the result of the comparison.</returns>

        public int CompareTo(Object obj) {
            // Sorting is by FontName with the current culture's rules, not ordinal, so "alpha"
            // comes before "Beta" even though 'a' (97) is above 'B' (66). A null FontName on this
            // instance throws; a null FontName on the other object places it first.
            if(obj is FontSetData)
                return FontName.CompareTo(((FontSetData)obj).FontName);
            // Null or an object of any other type is treated as equal.
            return 0;
        }
        #endregion
    }
}
