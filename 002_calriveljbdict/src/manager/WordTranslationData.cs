/*
 * Holds one word's transcription, its source phrase and a list of its translations. Fields start
 * as empty strings and an empty ArrayList, so reads are non-null until a setter stores null.
 * ToString returns only the transcription.
 */
using System.Collections;

namespace calrivel.jbdict.manager
{
	/// <summary>
	/// Data about the translation of one word
	/// </summary>
	public class WordTranslationData
	{
		public string Transcription {
			get { return sTranscription; }
			set { sTranscription = value; }
		}
		
		public string PhraseToTranslate {
			get { return sPhraseToTranslate; }
			set { sPhraseToTranslate = value; }
		}
		
		public IList Translations {
			get { return alDetails; }
			set { alDetails = value; }
		}
		
		public override string ToString()
		{
			return sTranscription;
		}
		
		private string sTranscription = string.Empty;
		private string sPhraseToTranslate = string.Empty;
		private IList alDetails = new ArrayList();
	}
}
