using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using calrivel.jbdict.tools;
using System.Windows.Forms;

namespace calrivel.jbdict.uploader
{
    /// <summary>
    /// Builds a multipart form-data POST buffer.
    /// </summary>
    public class PostRequest
    {
        /// <summary>
        /// The body is built in memory. Add parts with SetParameter, then call Post to close it.
        /// The boundary is fixed per instance, so GetContentType must come from the same instance
        /// that built the body.
        /// </summary>
        private Dictionary<string, string> cookies;
        private MemoryStream memStream;
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes.
        /// </summary>
        private string boundary = "---------------------------" + Guid.NewGuid().ToString("N");

        #region Constructor
        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public PostRequest()
        {
            cookies = new Dictionary<string, string>();
            memStream = new MemoryStream();
        }
        #endregion Constructor

        #region Helpers

        /// <summary>
        /// Writes the specified s.
        /// </summary>
        /// <param name="s">The s.</param>
        public void Write(string s)
        {
            // Null or empty strings write nothing, so a null parameter value produces an empty
            // field.
            if (s == null || s.Length == 0)
                return;

            byte[] data = (StringUtils.StringToBytesUtf8(s));
            memStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// News the line.
        /// </summary>
        public void NewLine()
        {
            Write("\r\n");
        }

        /// <summary>
        /// Writes the ln.
        /// </summary>
        /// <param name="s">The s.</param>
        public void WriteLn(string s)
        {
            this.Write(s);
            this.NewLine();
        }

        /// <summary>
        /// Writes the boundary.
        /// </summary>
        public void Boundary()
        {
            // No line break is written here; each caller adds one. WriteName starts with NewLine,
            // and Post appends "--" and a line break.
            this.Write("--" + boundary);
        }

        /// <summary>
        /// Writes the name.
        /// </summary>
        /// <param name="sName">Name of the s.</param>
        public void WriteName(string sName)
        {
            this.NewLine();
            this.Write("Content-Disposition: form-data; name=\"" + sName + "\"");
        }
        #endregion Helpers

        #region Post support

        /// <summary>
        /// Sets the parameter.
        /// </summary>
        /// <param name="sName">Name of the s.</param>
        /// <param name="sValue">The s value.</param>
        public void SetParameter(string sName, string sValue)
        {
            // Part layout: delimiter, line break, Content-Disposition header, an empty line, then
            // the value and a line break.
            this.Boundary();
            this.WriteName(sName);
            this.NewLine();
            this.NewLine();
            this.WriteLn(sValue);
        }

        /// <summary>
        /// Sets the parameter.
        /// </summary>
        /// <param name="sName">Name of the s.</param>
        /// <param name="sFileName">Name of the s file.</param>
        /// <param name="lFileLen">The l file len.</param>
        /// <param name="fileStream">The file stream.</param>
        public void SetParameter(string sName, string sFileName, long lFileLen, Stream fileStream)
        {
            this.Boundary();
            this.WriteName(sName);
            this.Write("; filename=\"" + sFileName + "\"");
            this.NewLine();
            this.WriteLn("Content-Type: application/octet-stream");
            this.NewLine();

            // Copies the stream in 50000-byte chunks until Read returns 0, so everything from the
            // stream's current position onward is sent.
            byte[] data = new byte[50000];
            int iRead = 0;
            long lTotalWrote = 0;
            while ((iRead = fileStream.Read(data, 0, data.Length)) > 0)
            {
                memStream.Write(data, 0, iRead);
                lTotalWrote += iRead;
            }
            // Ends the file bytes with a line break so the next delimiter starts on its own line.
            this.NewLine();
        }

        /// <summary>
        /// Sets the parameter.
        /// </summary>
        /// <param name="sName">Name of the s.</param>
        /// <param name="file">The file.</param>
        public void SetParameter(string sName, FileInfo file)
        {
            string filename = file.Name;
            long filelen = file.Length;

            // The stream can be closed as soon as SetParameter returns, since its data is already
            // copied into the buffer. FileMode.Open throws if the file does not exist.
            using (Stream stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
            {
                this.SetParameter(sName, filename, filelen, stream);
            }
        }

        #endregion Post support

        #region Constructing POST buffer and working with it

        /// <summary>
        /// Constructs the POST buffer and returns the request stream.
        /// </summary>
        /// <returns>the request stream</returns>
        public byte[] Post()
        {
            // Closing delimiter: "--", the boundary, "--" and a line break.
            this.Boundary();
            this.WriteLn("--");
            memStream.Flush();
            byte[] bReqStream = memStream.ToArray();
            // Empties the buffer so the instance can build another body; the boundary stays the
            // same.
            memStream.SetLength(0);
            memStream.Position = 0;
            return bReqStream;
        }


        /// <summary>
        /// Gets the content type
        /// </summary>
        /// <returns></returns>
        public string GetContentType()
        {
            return "multipart/form-data; boundary=" + this.boundary;
        }
        #endregion Constructing POST buffer and working with it

        #region Cookies support

        /// <summary>
        /// Gets the cookies.
        /// </summary>
        /// <returns></returns>
        public string GetCookiesString()
        {
            StringBuilder sb = new StringBuilder();
            string val;
            foreach (string key in cookies.Keys)
            {
                val = cookies[key];
                if (sb.Length > 0)
                    sb.Append("; ");
                sb.Append(key).Append("=").Append(val);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Sets the cookie.
        /// </summary>
        /// <param name="sKey">The s key.</param>
        /// <param name="sVal">The s val.</param>
        public void SetCookie(string sKey, string sVal)
        {
            // Setting an existing key replaces its value; a null key throws.
            cookies[sKey] = sVal;
        }
        #endregion CookiesSupport
    }
}
