namespace Starship.Cryptography
{
	/// <summary>
	/// MD5 over the platform's implementation.
	/// </summary>
	public class MD5
	{
		readonly System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

		public static MD5 Create()
		{
			return new MD5();
		}

		public byte[] ComputeHash(byte[] buffer)
		{
			return md5.ComputeHash(buffer);
		}
	}
}
