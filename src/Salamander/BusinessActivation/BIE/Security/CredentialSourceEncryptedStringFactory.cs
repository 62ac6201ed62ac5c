using Salamander.Common.Crypto;

namespace Salamander.BusinessActivation.BIE.Security
{
	/// <summary>
	/// Factory to generate encrypted string using the configured keys
	/// </summary>
	internal sealed class CredentialSourceEncryptedStringFactory : EncryptedStringFactory
	{
        /// <summary>
        /// Parameterless so the Password property can create a fresh factory on every get and set;
        /// holds no state beyond the fixed key overrides below.
        /// </summary>
        public CredentialSourceEncryptedStringFactory()
        {
		}

		/// <summary>
		/// Gets the key used in encryption/decryption of values
		/// </summary>
		protected override string CurrentKey { get { return "PLACEHOLDER_KEY_0000000000000000"; } }

		/// <summary>
		/// Gets the upgrade key used in conjunction with encryption/decryption of values
		/// </summary>
		protected override string UpgradeKey { get { return null; } }
	}
}
