/*
 * Formats a date as a four-digit year, two-digit month and day joined by hyphens, with no time
 * part.
 */
using System;

namespace calrivel.jbdict.tools
{
	public class DateUtils
	{
		public static string DateToString(DateTime dt)
		{
			return dt.ToString("yyyy-MM-dd");
		}
	}
}
