/*
 * Carries the result of one HTTP task: an exception on failure, or a result code and the body
 * bytes. RawData decodes the bytes as text the first time it is read and keeps the string in
 * rawText for later reads.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Utils;

namespace NetApi.Http
{
    public class ResponseEventArgs : EventArgs
    {
        protected string rawText;

		public ResponseEventArgs(Exception err) : this(err, 0, null)
		{
		}
		
		public ResponseEventArgs(int resultCode, byte[] bytes) : this(null, resultCode, bytes)
		{
		}

		public ResponseEventArgs(Exception err, int resultCode, byte[] bytes)
		{
			Error = err;
			ResultCode = resultCode;
			RawBytes = bytes;
		}


		//-----------------------------------------------
		public Exception Error { get; protected set; }
		public int ResultCode { get; protected set; }

		public byte[] RawBytes { get; protected set; }

		public string RawData
		{
			get
			{
				// Decoded once; later reads return the cached string. With no bytes, as with the
				// error-only constructor, the result stays null.
				if (rawText == null && RawBytes != null)
				{
					rawText = EncodingUtils.GetStringUniversal(Encoding.UTF8, RawBytes);
				}

				return rawText;
			}
		}

        public override string ToString()
        {
            return GetType() + ": ResultCode = " + ResultCode + "; RawData = " + RawData + "; RawData = " + RawData + "; Error = " + (Error == null ? "null" : Error.Message);
        }
    }
}
