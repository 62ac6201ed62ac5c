using System;

namespace Salamander.Common.Crypto
{
	/// <summary>
	/// A string held only as cipher text, made and read by an EncryptedStringFactory
	/// </summary>
	[Serializable]
	public sealed class EncryptedString
	{
		internal EncryptedString(byte[] cipherText)
		{
			this.CipherText = cipherText;
		}

		/// <summary>
		/// Gets the initialisation vector followed by the cipher text; null for a null value
		/// </summary>
		internal byte[] CipherText { get; private set; }
	}
}
