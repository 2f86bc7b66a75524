using System;

namespace calrivel.jbdict.tools
{
	/// <summary>
	/// One "Value-Text" pair of a combo box.
	/// </summary>
	public class ComboData
	{
		private string sValue;
		private string sChoice;

		public ComboData(string sValue, string sChoice)
		{
			this.sValue = sValue;
			this.sChoice = sChoice;
		}

		public string Value
		{
			get { return sValue; }
		}

		public string Choice
		{
			get { return sChoice; }
		}
	}
}
