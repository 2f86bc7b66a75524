using System;
using System.Text;

namespace calrivel.jbdict.tools
{
    /// <summary>
    /// Hexadecimal string convertion class
    /// </summary>
    public class HexUtils
    {
        /// <summary>
        /// Convert byte to hexadecimal string
        /// </summary>
        /// <param name="bt">the binary byte</param>
        /// <returns>the byte text</returns>
        public static string Byte2Hex(Byte bt)
        {
            // Always two uppercase digits, e.g. 10 gives "0A" and 255 gives "FF".
            return bt.ToString( "X2" );
        }

        /// <summary>
        /// Convert byte array to hexadecimal text
        /// </summary>
        /// <param name="bytes">the byte array</param>
        /// <returns>the text</returns>
        public static string ByteArray2hex( byte[] bytes )
        {
            // The output has two characters per byte; null gives an empty string.
            if( bytes == null )
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            for( int i = 0; i < bytes.Length; i++ )
            {
                sb.Append( HexUtils.Byte2Hex( bytes[i] ) );
            }
            return sb.ToString();
        }

        /// <summary>
        /// Convert a part of byte array to hexadecimal text.
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <param name="iOfs">Start index in the array.</param>
        /// <param name="iLen">Bytes to convert.</param>
        /// <returns>The hexadecimal text.</returns>
        public static string ByteArray2hex(byte[] bytes, int iOfs, int iLen)
        {
            if (bytes == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            // An iOfs + iLen beyond the array end, or a negative iOfs, throws
            // IndexOutOfRangeException. An iLen of zero or less gives an empty string.
            for (int i = iOfs; i < iOfs + iLen; i++)
            {
                sb.Append(HexUtils.Byte2Hex(bytes[i]));
            }
            return sb.ToString();
        }
    }
}
