/*
 * Loads and saves a dictionary's custom words as one XML tree: a root holding word elements (text,
 * delete), each holding trans elements (transcription, phrase), each holding detail elements
 * (text, phrase). Loading rebuilds a DictWordHolder for each word with its translations and
 * details in document order, and saving writes the same element and attribute names, so a list
 * saved here loads back with the same shape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace calrivel.jbdict.manager
{
	/// <summary>
	/// Keeps the user's custom words of a dictionary in its ".extra" XML file: each word with its
	/// to-delete mark, its translations (transcription and phrase) and their details.
	/// </summary>
	public class ExtraWordsManager
	{
		/// <summary>
		/// A missing file gives an empty list.
		/// </summary>
		public static List<DictWordHolder> LoadExtraWordsFromXml(string sFileName)
		{
			List<DictWordHolder> words = new List<DictWordHolder>();
			if (!File.Exists(sFileName))
				return words;

			XmlDocument doc = new XmlDocument();
			doc.Load(sFileName);
			// GetElementsByTagName searches all descendants of the root, not only its children; in
			// the tree SaveExtraWordsToXml writes, word elements sit only under the root, so each
			// word is read once.
			foreach (XmlElement elWord in doc.DocumentElement.GetElementsByTagName("word"))
			{
				DictWordHolder holder = new DictWordHolder();
				// A missing attribute reads as an empty string, not null, so every loaded field is
				// at least "".
				holder.DictWord = elWord.GetAttribute("text");
				// Only the exact text "true" marks a word for deletion; a missing or differently
				// written value, such as "True", gives false.
				holder.ToDelete = elWord.GetAttribute("delete") == "true";
				foreach (XmlElement elTrans in elWord.GetElementsByTagName("trans"))
				{
					WordTranslationData trans = new WordTranslationData();
					trans.Transcription = elTrans.GetAttribute("transcription");
					trans.PhraseToTranslate = elTrans.GetAttribute("phrase");
					foreach (XmlElement elDetail in elTrans.GetElementsByTagName("detail"))
					{
						TranslationDetailData detail = new TranslationDetailData();
						detail.Translation = elDetail.GetAttribute("text");
						detail.PhraseToTranslate = elDetail.GetAttribute("phrase");
						trans.Translations.Add(detail);
					}
					holder.Translations.Add(trans);
				}
				words.Add(holder);
			}
			return words;
		}

		/// <summary>
		/// Line breaks in the texts are written as character references, so they load back unchanged.
		/// </summary>
		public static void SaveExtraWordsToXml(List<DictWordHolder> words, string sFileName)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement elRoot = doc.CreateElement("extrawords");
			doc.AppendChild(elRoot);
			foreach (DictWordHolder holder in words)
			{
				XmlElement elWord = doc.CreateElement("word");
				elWord.SetAttribute("text", holder.DictWord);
				elWord.SetAttribute("delete", holder.ToDelete ? "true" : "false");
				foreach (WordTranslationData trans in holder.Translations)
				{
					XmlElement elTrans = doc.CreateElement("trans");
					elTrans.SetAttribute("transcription", trans.Transcription);
					elTrans.SetAttribute("phrase", trans.PhraseToTranslate);
					foreach (TranslationDetailData detail in trans.Translations)
					{
						XmlElement elDetail = doc.CreateElement("detail");
						elDetail.SetAttribute("text", detail.Translation);
						elDetail.SetAttribute("phrase", detail.PhraseToTranslate);
						elTrans.AppendChild(elDetail);
					}
					elWord.AppendChild(elTrans);
				}
				elRoot.AppendChild(elWord);
			}

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			// An XML parser turns a literal line break inside an attribute value into a space, so
			// a translation text "a\nb" would load back as "a b" without this setting.
			settings.NewLineHandling = NewLineHandling.Entitize;
			// XmlWriter.Create replaces a file that already exists at the path.
			using (XmlWriter writer = XmlWriter.Create(sFileName, settings))
			{
				doc.Save(writer);
			}
		}
	}
}
