/*
 * Small static helpers for UTF-8 and Base64 text, a cut at the first line break and a
 * case-insensitive list lookup; none of them keeps state.
 */
using System;
using System.Collections;
using System.Text;

namespace calrivel.jbdict.tools
{
	public static class StringUtils
	{
		/// <summary>
		/// Counts encoded bytes, not characters: a Cyrillic letter takes two bytes, so "къ" gives
		/// 4.
		/// </summary>
		public static int GetBytesLengthUtf8(this string s)
		{
			return Encoding.UTF8.GetByteCount(s);
		}

		public static byte[] StringToBytesUtf8(this string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}

		public static string BytesToStringUtf8(this byte[] bt)
		{
			return Encoding.UTF8.GetString(bt);
		}

		public static string DecodeBase64(string s)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(s));
		}

		public static string EncodeBase64(string s)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
		}

		/// <summary>
		/// The text up to its first line break.
		/// </summary>
		public static string GetStringTillEOL(string s)
		{
			// Stops at whichever of CR or LF comes first, so "a\r\nb" gives "a"; text without a
			// break comes back whole.
			int iPos = s.IndexOfAny(new char[] { '\r', '\n' });
			return iPos < 0 ? s : s.Substring(0, iPos);
		}

		public static bool ListContainsString(IList list, string s)
		{
			foreach (object o in list)
			{
				// Items that are not strings become null and never match; s itself must not be
				// null when the list has items.
				if (s.Equals(o as string, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
	}
}
