using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES with a key derived from the pass phrase (PBKDF2); the output is Base64 of salt, IV and cipher text.
/// </summary>
public static class StringCipher
{
	public static string Encrypt(string plainText, string passPhrase)
	{
		byte[] salt = RandomNumberGenerator.GetBytes(16);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Rfc2898DeriveBytes.Pbkdf2(passPhrase, salt, 10000, HashAlgorithmName.SHA256, 32);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
			return Convert.ToBase64String(salt.Concat(aes.IV).Concat(cipher).ToArray());
		}
	}
}
