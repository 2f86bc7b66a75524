namespace calrivel.jbdict.factory.providers.other
{
	/// <summary>
	/// One dictionary of an OTHER dictionary set: its name, .jbd file and alphabet rules.
	/// </summary>
	public class OtherDictData
	{
		string dictionaryName;
		string dictionaryFile;
		string dictionaryAlphabet;
		bool alphaEncoded;
		AlphabetRangeData alphaRules;

		public string DictionaryName
		{
			get { return dictionaryName; }
			set { dictionaryName = value; }
		}
		public string DictionaryFile
		{
			get { return dictionaryFile; }
			set { dictionaryFile = value; }
		}
		public string DictionaryAlphabet
		{
			get { return dictionaryAlphabet; }
			set { dictionaryAlphabet = value; }
		}
		public bool AlphaEncoded
		{
			get { return alphaEncoded; }
			set { alphaEncoded = value; }
		}
		public AlphabetRangeData AlphaRules
		{
			get { return alphaRules; }
			set { alphaRules = value; }
		}
	}
}
