using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digests for game-state checksums, so two simulations can compare their states by a short
/// string.
/// </summary>
public static class MD5Util
{
	/// <summary>
	/// The MD5 of the string's UTF-8 bytes as 32 lower-case hex digits; "" hashes to
	/// "d41d8cd98f00b204e9800998ecf8427e".
	/// </summary>
	public static string Hash(string text)
	{
		byte[] digest;
		using (MD5 md5 = MD5.Create())
		{
			digest = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
		}
		StringBuilder hex = new StringBuilder(digest.Length * 2);
		foreach (byte b in digest)
		{
			hex.Append(b.ToString("x2"));
		}
		return hex.ToString();
	}
}
