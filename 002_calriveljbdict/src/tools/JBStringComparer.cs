/*
 * Sorts strings by their DictionaryManager.MakeCompareWord forms instead of their raw text.
 */
using System;
using System.Collections;
using calrivel.jbdict.manager;

namespace calrivel.jbdict.tools
{
    internal class JBStringComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            string a = DictionaryManager.MakeCompareWord((string)x);
            string b = DictionaryManager.MakeCompareWord((string)y);
            // String.CompareTo compares using the current culture.
            return a.CompareTo(b);
        }
    }
}
