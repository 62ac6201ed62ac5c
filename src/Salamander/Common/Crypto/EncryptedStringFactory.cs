using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Salamander.Common.Crypto
{
	/// <summary>
	/// Encrypts and decrypts strings with the keys a derived factory supplies
	/// </summary>
	public abstract class EncryptedStringFactory
	{
		/// <summary>
		/// Gets the key used in encryption/decryption of values
		/// </summary>
		protected abstract string CurrentKey { get; }

		/// <summary>
		/// Gets the upgrade key tried when the current key can't decrypt a value, or null for none
		/// </summary>
		protected abstract string UpgradeKey { get; }

		/// <summary>
		/// Encrypts the value with the current key
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public EncryptedString CreateGivenUnencrypted(string value)
		{
			if (value == null)
			{
				return new EncryptedString(null);
			}
			using (Aes aes = CreateAes(this.CurrentKey))
			using (MemoryStream stream = new MemoryStream())
			{
				stream.Write(aes.IV, 0, aes.IV.Length);
				using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] plain = Encoding.UTF8.GetBytes(value);
					crypto.Write(plain, 0, plain.Length);
				}
				return new EncryptedString(stream.ToArray());
			}
		}

		/// <summary>
		/// Decrypts the value with the current key, else with the upgrade key
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public string Decrypt(EncryptedString value)
		{
			if (value.CipherText == null)
			{
				return null;
			}
			try
			{
				return Decrypt(value.CipherText, this.CurrentKey);
			}
			catch (CryptographicException) when (this.UpgradeKey != null)
			{
				return Decrypt(value.CipherText, this.UpgradeKey);
			}
		}

		private static string Decrypt(byte[] cipherText, string key)
		{
			using (Aes aes = CreateAes(key))
			{
				int ivLength = aes.BlockSize / 8;
				byte[] iv = new byte[ivLength];
				Array.Copy(cipherText, iv, ivLength);
				using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, iv))
				{
					byte[] plain = decryptor.TransformFinalBlock(cipherText, ivLength, cipherText.Length - ivLength);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}

		/// <summary>
		/// Creates AES, with a fresh random IV, keyed with the SHA-256 of the key's UTF-8 bytes
		/// </summary>
		private static Aes CreateAes(string key)
		{
			Aes aes = Aes.Create();
			using (SHA256 sha = SHA256.Create())
			{
				aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
			}
			return aes;
		}
	}
}
