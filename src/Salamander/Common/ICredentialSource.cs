using System.Security.Principal;

namespace Salamander.Common
{
	/// <summary>
	/// A source of credentials that a caller logs on with
	/// </summary>
	public interface ICredentialSource
	{
		/// <summary>
		/// Gets the LogonID used during authentication
		/// </summary>
		string LogonId { get; }

		/// <summary>
		/// Gets the password used during authentication
		/// </summary>
		string Password { get; }

		/// <summary>
		/// Gets the publishing context of the current HTTP context
		/// </summary>
		/// <returns></returns>
		string GetPublishingContext();

		/// <summary>
		/// Compares the identity provided with that currently in the source
		/// </summary>
		/// <param name="identity"></param>
		/// <returns></returns>
		bool CheckIdentity(IIdentity identity);
	}
}
