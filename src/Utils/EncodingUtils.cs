using System;
using System.IO;
using System.Text;

namespace Utils
{
	public static class EncodingUtils
	{
		/// <summary>
		/// Decodes the bytes with the encoding their byte order mark names, else with the given one.
		/// </summary>
		public static string GetStringUniversal(Encoding encoding, byte[] bytes)
		{
			using (var reader = new StreamReader(new MemoryStream(bytes), encoding, true))
				return reader.ReadToEnd();
		}

		public static BinaryReader ToBinaryReader(this byte[] bytes)
		{
			return new BinaryReader(new MemoryStream(bytes));
		}
	}
}
