/*
 * Holds a phrase and its translation text. ToString returns the translation, which is null until
 * set, while the phrase starts out empty.
 */
using System.Windows.Forms;


namespace calrivel.jbdict.manager
{
	public class TranslationDetailData
	{
		private string sTranslation;
		private string sPhraseToTranslate = string.Empty;

		public string PhraseToTranslate
		{
			get { return sPhraseToTranslate; }
			set { sPhraseToTranslate = value; }
		}

		public string Translation
		{
			get { return sTranslation; }
			set { sTranslation = value; }
		}

		public override string ToString()
		{
			return sTranslation;
		}
	}
}
