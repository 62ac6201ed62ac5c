using System;
using System.Security.Principal;

using Salamander.BusinessActivation.BIE.Security;
using Salamander.Common;
using Salamander.MooDAPI;

namespace Example
{
	/// <summary>
	/// Logs on as a caller of the library would, through each kind of credential source
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Takes a user name and a password
		/// </summary>
		public static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.WriteLine("usage: Example.exe NAME PASSWORD");
				return 1;
			}
			IIdentity forms = new GenericIdentity(args[0], MooDCredentialSource.FormsAuthenticationType);
			Print(MooDCredentialSource.CreateUsernamePassword(args[0], args[1], forms), forms);
			IIdentity windows = WindowsIdentity.GetCurrent();
			Print(MooDCredentialSource.CreateIntegrated(windows.Name, windows.AuthenticationType, windows), windows);
			// A repository credential captures no identity, so the empty (null) identity matches it.
			Print(MooDCredentialSource.CreateCredential(new Repository(args[0])), null);
			return 0;
		}

		/// <summary>
		/// Prints the source, its password and whether it accepts the matching identity and a stranger's
		/// </summary>
		private static void Print(ICredentialSource source, IIdentity matching)
		{
			Console.WriteLine(source);
			Console.WriteLine("  Password: " + (source.Password ?? "(none)"));
			Console.WriteLine("  CheckIdentity(matching): " + source.CheckIdentity(matching));
			Console.WriteLine("  CheckIdentity(someone else): " + source.CheckIdentity(new GenericIdentity("someone else", MooDCredentialSource.FormsAuthenticationType)));
		}
	}
}
