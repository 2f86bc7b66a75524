/*
 * Pairs an IDictionaryProvider with a display name, and makes each object print as that name and
 * sort by it.
 */
using System;

namespace calrivel.jbdict.factory
{
    public class DictTranslationData : IComparable
    {
        private IDictionaryProvider dictProvider;
        private string translationName;

        public DictTranslationData()
        {
        }

        public IDictionaryProvider DictProvider
        {
            set { dictProvider = value; }
            get { return dictProvider; }
        }

        public string TranslationName
        {
            set { translationName = value; }
            get { return translationName; }
        }
        public override string ToString()
        {
            return translationName;
        }

        #region IComparable Members

        /// <summary>
        /// Orders by TranslationName using string.CompareTo, which compares by the current culture;
        /// a null argument or one of another type compares as equal and returns 0 instead of
        /// throwing.
        /// </summary>
        public int CompareTo(object obj)
        {
            if ((null != obj) && (obj is DictTranslationData))
            {
                return this.TranslationName.CompareTo(((DictTranslationData)obj).TranslationName);
            }
            return 0;
        }

        #endregion
    }
}
