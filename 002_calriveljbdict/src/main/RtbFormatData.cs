/*
 * Holds a text range, given as a start and a length, together with a font and a color. Each
 * property reads or writes its field directly, with no checks.
 */
namespace calrivel.jbdict.main {
	using System.Drawing;

	public class RtbFormatData {
		#region Fields
		private int iTextStart;
		private int iTextLength;
		private Font font;
		private Color color;
		#endregion

		/// <summary>
		/// Leaves start and length at 0, the font null and the color Color.Empty until the
		/// properties are set.
		/// </summary>
		public RtbFormatData() {
		}
		public RtbFormatData( int iTextStart, int iTextLength, Font font, Color color ) {
			this.iTextStart = iTextStart;
			this.iTextLength = iTextLength;
			this.font = font;
			this.color = color;
		}

		public int TextStart {
			get { return iTextStart; }
			set { iTextStart = value; }
		}
		public int TextLength {
			get { return iTextLength; }
			set { iTextLength = value; }
		}
		public Font Font {
			get { return font; }
			set { font = value; }
		}
		public Color Color {
			get { return color; }
			set { color = value; }
		}
	}
}
