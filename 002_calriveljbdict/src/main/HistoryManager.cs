using System;
using System.Collections;
using calrivel.jbdict.manager;
using calrivel.jbdict.settings;

namespace calrivel.jbdict.main
{
	/// <summary>
	/// The words looked up, newest first, with a pointer at the current one. Previous goes to
	/// older words, Next back to newer ones.
	/// </summary>
	public static class HistoryManager
	{
		private static ArrayList alHistory = new ArrayList();
		private static int iPointer = -1;
		private static int iMaxItems = DictSettings.HistoryListLength;

		/// <summary>
		/// Puts the word first and points at it; returns false when it is already the current one.
		/// </summary>
		public static bool AddToHistory(DictWordHolder oWord)
		{
			if (oWord == null || oWord.DictWord == null)
			{
				return false;
			}
			if (iPointer >= 0 && alHistory[iPointer].Equals(oWord))
			{
				return false;
			}
			alHistory.Remove(oWord);
			alHistory.Insert(0, oWord);
			iPointer = 0;
			SetMaxItems(iMaxItems);
			return true;
		}

		public static ArrayList GetHistoryWords()
		{
			ArrayList alWords = new ArrayList();
			foreach (DictWordHolder oWord in alHistory)
			{
				alWords.Add(oWord.DictWord);
			}
			return alWords;
		}

		public static bool HasNextHistoryWord()
		{
			return iPointer > 0;
		}

		public static bool HasPrevHistoryWord()
		{
			return iPointer >= 0 && iPointer < alHistory.Count - 1;
		}

		public static DictWordHolder GetNextHistoryWord()
		{
			if (!HasNextHistoryWord())
			{
				return null;
			}
			iPointer--;
			return (DictWordHolder)alHistory[iPointer];
		}

		public static DictWordHolder GetPrevHistoryWord()
		{
			if (!HasPrevHistoryWord())
			{
				return null;
			}
			iPointer++;
			return (DictWordHolder)alHistory[iPointer];
		}

		/// <summary>
		/// Points at the given word; returns false when it is not in the history.
		/// </summary>
		public static bool SetHistoryPointer(String sWord)
		{
			for (int i = 0; i < alHistory.Count; i++)
			{
				if (((DictWordHolder)alHistory[i]).DictWord == sWord)
				{
					iPointer = i;
					return true;
				}
			}
			return false;
		}

		public static void SetMaxItems(int iMax)
		{
			iMaxItems = iMax;
			if (iMaxItems >= 0 && alHistory.Count > iMaxItems)
			{
				alHistory.RemoveRange(iMaxItems, alHistory.Count - iMaxItems);
				iPointer = Math.Min(iPointer, alHistory.Count - 1);
			}
		}

		public static void ClearHistory()
		{
			alHistory.Clear();
			iPointer = -1;
		}
	}
}
