using System;
using System.IdentityModel.Selectors;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Text;
using System.Web;
using System.Web.Hosting;

using Salamander.Common;
using Salamander.Common.Crypto;

using System.Security.Principal;
using System.Security.Policy;
using Salamander.MooDAPI;

namespace Salamander.BusinessActivation.BIE.Security
{
	[Serializable]
	public class MooDCredentialSource: ICredentialSource
	{
		public const string FormsAuthenticationType = "Forms";

		#region Helper Functions

		/// <summary>
		/// Create a username password credential source
		/// </summary>
		/// <param name="username"></param>
		/// <param name="password"></param>
		/// <param name="identity"></param>
		/// <returns></returns>
		public static MooDCredentialSource CreateUsernamePassword(string username, string password, IIdentity identity)
		{
			// Username/password sources take the fixed "Forms" logon type, so CheckIdentity
			// matches them against a forms-authenticated identity of the same name.
			return new MooDCredentialSource(username, password, identity, MooDCredentialSourceType.UsernamePassword, FormsAuthenticationType);
		}


		/// <summary>
		/// Create a credential source for an integrated user
		/// </summary>
		/// <param name="integratedName"></param>
		/// <param name="type"></param>
		/// <param name="identity"></param>
		/// <returns></returns>
		public static MooDCredentialSource CreateIntegrated(string integratedName, string type, IIdentity identity)
		{
			// Integrated sources carry no password; the caller supplies the authentication type to
			// compare against.
			return new MooDCredentialSource(integratedName, null, identity, MooDCredentialSourceType.Windows, type);
		}

		/// <summary>
		/// Create a credential source for a repository using moodrep
		/// </summary>
		/// <param name="repository"></param>
		/// <returns></returns>
		public static MooDCredentialSource CreateCredential(MooDAPI.Repository repository)
		{
			// Has no identity, so the client part of the trace shows empty name and type.
			return new MooDCredentialSource(repository.ConnectedUser.Info.Name, repository.CreateCredential(), null, MooDCredentialSourceType.Credential, "MooD Repository Credential");
		}
		#endregion

		/// <summary>
		/// Gets the LogonID.  For usernames gets the username, for windows credential users gets the windows domain and username.
		/// </summary>
		public string LogonId { get; private set; }


		/// <summary>
		/// Authentication type compared with IIdentity.AuthenticationType in CheckIdentity.
		/// </summary>
		public string LogonType { get; private set; }


		/// <summary>
		/// Gets the publishing context of the current HTTP context
		/// </summary>
		/// <returns></returns>
		public string GetPublishingContext()
		{
			return string.Empty;
		}

		/// <summary>
		/// Compares the identity provided with that currently in the source
		/// </summary>
		/// <param name="identity"></param>
		/// <returns></returns>
		public bool CheckIdentity(IIdentity identity)
		{
			string username = identity?.Name ?? string.Empty;
			string type = identity?.AuthenticationType ?? string.Empty;

			// Matches either the stored logon (LogonId with LogonType) or the identity captured at
			// construction; a null identity compares as empty name and type, so it only matches
			// when both stored values are empty.
			return (
				((username == this.LogonId) && (type == this.LogonType)) ||
				((username == this.identityName) && (type == this.identityType))
				);
		}

		string identityName = null;
		string identityType = null;

		/// <summary>
		/// Constructor for username/password based access
		/// </summary>
		/// <param name="username"></param>
		/// <param name="password"></param>
		/// <param name="identity"></param>
		private MooDCredentialSource(string username, string password, IIdentity identity, MooDCredentialSourceType type, string authType)
		{
			this.LogonId = username;
			this.Password = password;
			this.LoginType = type;
			this.LogonType = authType;

			StringBuilder sb = new StringBuilder();

			// Each block has its own catch so a failure reading the identity or request still
			// leaves the later details recorded; error messages are appended to the same trace
			// text.
			try
			{
				// Null identity, as from CreateCredential, is stored as empty strings rather than
				// null.
				this.identityName = identity?.Name ?? string.Empty;
				this.identityType = identity?.AuthenticationType ?? string.Empty;
			}
			catch (Exception exp)
			{
				sb.AppendLine(exp.Message);
			}
			try
			{
				// Do namespace qualify calls to these static variables, it confuses the compiler.
				this.MoreInformation += "Client Identity '" + this.identityName + "(" + this.identityType + ")' from '" + System.Web.HttpContext.Current?.Request?.UserHostName + "(" + System.Web.HttpContext.Current?.Request?.UserHostAddress + ")'; ";
				this.MoreInformation += "Server User@Domain '" + Environment.UserName + "@" + Environment.UserDomainName + "' from '" + Environment.MachineName + "'; ";
			}
			catch (Exception exp)
			{
				sb.AppendLine(exp.Message);
			}

			try
			{
				sb.Append("Client '");
				sb.Append(this.identityName);
				sb.Append("(");
				sb.Append(this.identityType);
				sb.Append(")' from '");
				sb.Append(System.Web.HttpContext.Current?.Request?.UserHostName);
				sb.Append("(");
				sb.Append(System.Web.HttpContext.Current?.Request?.UserHostAddress);
				sb.AppendLine(")'; ");
				sb.Append("Server '");
				sb.Append(HostingEnvironment.SiteName);
				sb.Append(HostingEnvironment.ApplicationVirtualPath);
				sb.AppendLine("'; ");
				sb.Append("Environment User@Domain '");
				sb.Append(Environment.UserName);
				sb.Append("@");
				sb.Append(Environment.UserDomainName);
				sb.Append("' on Machine '");
				sb.Append(Environment.MachineName);
				sb.AppendLine("'; ");
				
				// Runs last in the block, so if it throws, the client, server and environment
				// lines above are already in sb.
				Tracing.AppendHttpContextInformation(sb, System.Web.HttpContext.Current, false);

			}
			catch (Exception exp)
			{
				sb.AppendLine(exp.Message);
			}
			// Assigned outside the try blocks, so SourceInformation is always set, possibly
			// holding only exception messages.
			this.SourceInformation = sb.ToString();
		}

		// don't believe that it is appropriate to store the username, either keep in ApplicationUser object, or at name in ClientPrincalSource
		/// <summary>
		/// Gets the username used during authentication
		/// </summary>
		public string Username { get { return this.LogonId; } }

		EncryptedString encryptedPassword = null;

		/// <summary>
		/// Gets the password used during authentication
		/// </summary>
		public string Password
		{
			get
			{
				// Decrypts on every read, so the plain password is never kept in a field of this
				// object.
				return (new CredentialSourceEncryptedStringFactory()).Decrypt(this.encryptedPassword);
			}
			private set
			{
				// Every assignment re-encrypts through a new factory; a null value still goes
				// through CreateGivenUnencrypted, as for integrated sources.
				this.encryptedPassword = (new CredentialSourceEncryptedStringFactory()).CreateGivenUnencrypted(value);
			}
		}

		/// <summary>
		/// Gets additional information about the credential, this is provided by the Windows, or the Channel, etc.
		/// </summary>
		public string MoreInformation { get; private set; }

		/// <summary>
		/// Gets source information, typically the remote IP addresses, etc.
		/// </summary>
		public string SourceInformation { get; private set; }

		/// <summary>
		/// Gets the type of login the source is using
		/// </summary>
		public MooDCredentialSourceType LoginType { get; private set; }


		/// <summary>
		/// Convert to a string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Values outside the three defined kinds fall through to MoreInformation alone.
			switch (LoginType)
			{
				case MooDCredentialSourceType.Credential:
					{
						return "Credential: " + MoreInformation;
					}
				case MooDCredentialSourceType.UsernamePassword:
					{
						return "Username '" + Username + "': " + MoreInformation;
					}
				case MooDCredentialSourceType.Windows:
					{
						return "Integrated '" + Username + "': " + MoreInformation;
					}
				default:
					{
						return MoreInformation;
					}
			}
		}

	}

	/// <summary>
	/// Explicit values fix the numbers stored for each kind.
	/// </summary>
	public enum MooDCredentialSourceType
	{
		UsernamePassword = 0,
		Windows = 1,
		Credential = 2
	}
}
