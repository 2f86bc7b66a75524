/*
 * Holds one dictionary word with its file position, its translation list and a deletion mark.
 * Equality, hashing and ordering all use only the word text.
 */
using System;
using System.Collections;

namespace calrivel.jbdict.manager
{
  public class DictWordHolder : IComparable
  {
    private long lFilePointer = 0;
    private string sDictWord = null;
    private IList alTranslations = new ArrayList();
    private bool bToDelete = false;

    public long FilePointer
    {
      get { return lFilePointer; }
      set { lFilePointer = value; }
    }

    public string DictWord
    {
      get { return sDictWord; }
      set { sDictWord = value; }
    }

    public IList Translations
    {
      get { return alTranslations; }
      set { alTranslations = value; }
    }

    public bool ToDelete
    {
      get { return bToDelete; }
      set { bToDelete = value; }
    }

    public override string ToString()
    {
      // Words marked for deletion are displayed with a leading "--".
      if (bToDelete == false)
        return sDictWord;
      else
        return "--" + sDictWord;
    }

    /// <summary>
    /// DictWord must be set on this instance. Equality is ordinal, while CompareTo uses
    /// culture-sensitive string comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
      bool bRet = (obj is DictWordHolder);
      if (bRet)
        bRet = this.sDictWord.Equals(((DictWordHolder)obj).DictWord);
      return bRet;
    }

    public override int GetHashCode()
    {
      return sDictWord.GetHashCode();
    }

    #region IComparable Members

    public int CompareTo(object obj)
    {
      int iRet = 0;
      // Objects that are not DictWordHolder compare as equal and return 0.
      if (obj is DictWordHolder)
        iRet = this.DictWord.CompareTo(((DictWordHolder)obj).DictWord);
      return iRet;
    }

    #endregion
  }
}
