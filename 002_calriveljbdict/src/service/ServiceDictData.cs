/*
 * Data object describing one dictionary: its name, word count, size in KB, short description and
 * file. It has only plain get/set properties and does no checks of its own.
 */
namespace calrivel.jbdict.service
{
	public class ServiceDictData
	{
		private string ddDictName;
		private int ddWords;
		private int ddSizeKB;
		private string ddShortDesc;
		private string ddDictFile;

		public string DictName
		{
			get
			{
				return this.ddDictName;
			}
			set
			{
				this.ddDictName = value;
			}
		}

		public int Words
		{
			get
			{
				return this.ddWords;
			}
			set
			{
				this.ddWords = value;
			}
		}

		public int SizeKB
		{
			get
			{
				return this.ddSizeKB;
			}
			set
			{
				this.ddSizeKB = value;
			}
		}
		
		public string ShortDesc
		{
			get
			{
				return this.ddShortDesc;
			}
			set
			{
				this.ddShortDesc = value;
			}
		}
		
		public string DictFile
		{
			get
			{
				return this.ddDictFile;
			}
			set
			{
				this.ddDictFile = value;
			}
		}
		
		/// <summary>
		/// Returns only the name, so lists and combo boxes that show the object by its ToString
		/// display the dictionary name.
		/// </summary>
		public override string ToString()
		{
			return ddDictName;
		}
	}
}
