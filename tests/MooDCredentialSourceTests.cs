using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Text;
using System.Web;

using Salamander.BusinessActivation.BIE.Security;
using Salamander.MooDAPI;
using Xunit;

namespace Salamander.BusinessActivation.BIE.Security.Tests
{
	public class MooDCredentialSourceTests
	{
		private static readonly IIdentity Alice = new GenericIdentity("alice", "Forms");

		[Fact]
		public void UsernamePasswordSourceKeepsTheLogon()
		{
			MooDCredentialSource source = MooDCredentialSource.CreateUsernamePassword("alice", "s3cret", Alice);

			Assert.Equal("alice", source.Username);
			Assert.Equal("alice", source.LogonId);
			Assert.Equal("Forms", source.LogonType);
			Assert.Equal(MooDCredentialSourceType.UsernamePassword, source.LoginType);
			Assert.Equal("s3cret", source.Password);
			Assert.StartsWith("Username 'alice': Client Identity 'alice(Forms)'", source.ToString());
		}

		[Fact]
		public void IntegratedSourceHasNoPassword()
		{
			MooDCredentialSource source = MooDCredentialSource.CreateIntegrated(@"DOMAIN\bob", "Negotiate", new GenericIdentity(@"DOMAIN\bob", "Negotiate"));

			Assert.Equal(MooDCredentialSourceType.Windows, source.LoginType);
			Assert.Equal("Negotiate", source.LogonType);
			Assert.Null(source.Password);
			Assert.StartsWith(@"Integrated 'DOMAIN\bob': ", source.ToString());
		}

		[Fact]
		public void CredentialSourceTakesANewCredentialFromTheRepository()
		{
			Repository repository = new Repository("carol");
			MooDCredentialSource first = MooDCredentialSource.CreateCredential(repository);
			MooDCredentialSource second = MooDCredentialSource.CreateCredential(repository);

			Assert.Equal("carol", first.Username);
			Assert.False(string.IsNullOrEmpty(first.Password));
			Assert.NotEqual(first.Password, second.Password);
			Assert.StartsWith("Credential: ", first.ToString());
		}

		[Fact]
		public void CheckIdentityMatchesTheLogonOrTheCapturedIdentity()
		{
			MooDCredentialSource source = MooDCredentialSource.CreateUsernamePassword("alice", "s3cret", new GenericIdentity(@"DOMAIN\alice", "Negotiate"));

			Assert.True(source.CheckIdentity(Alice));
			Assert.True(source.CheckIdentity(new GenericIdentity(@"DOMAIN\alice", "Negotiate")));
			Assert.False(source.CheckIdentity(new GenericIdentity("alice", "Negotiate")));
			Assert.False(source.CheckIdentity(new GenericIdentity("mallory", "Forms")));
		}

		[Fact]
		public void NullIdentityMatchesOnlyASourceWithNoIdentity()
		{
			Assert.False(MooDCredentialSource.CreateUsernamePassword("alice", "s3cret", Alice).CheckIdentity(null));
			Assert.True(MooDCredentialSource.CreateCredential(new Repository("carol")).CheckIdentity(null));
		}

		[Fact]
		public void SerializedSourceHoldsNoPlainPassword()
		{
			MooDCredentialSource source = MooDCredentialSource.CreateUsernamePassword("alice", "plain-s3cret", Alice);
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				byte[] bytes = stream.ToArray();
				Assert.DoesNotContain("plain-s3cret", Encoding.UTF8.GetString(bytes));
				Assert.DoesNotContain("plain-s3cret", Encoding.Unicode.GetString(bytes));

				stream.Position = 0;
				MooDCredentialSource copy = (MooDCredentialSource)formatter.Deserialize(stream);
				Assert.Equal("plain-s3cret", copy.Password);
			}
		}

		[Fact]
		public void SourceInformationTracesTheCurrentRequest()
		{
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/app/page.aspx", ""), new HttpResponse(TextWriter.Null));
			try
			{
				MooDCredentialSource source = MooDCredentialSource.CreateUsernamePassword("alice", "s3cret", Alice);

				Assert.Contains("Request 'GET http://localhost/app/page.aspx'; ", source.SourceInformation);
			}
			finally
			{
				HttpContext.Current = null;
			}
		}

		[Fact]
		public void SourceInformationWithoutRequestHasOnlyClientServerAndEnvironment()
		{
			MooDCredentialSource source = MooDCredentialSource.CreateUsernamePassword("alice", "s3cret", Alice);
			string[] lines = source.SourceInformation.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

			Assert.Equal(3, lines.Length);
			Assert.StartsWith("Client 'alice(Forms)' from '", lines[0]);
			Assert.StartsWith("Server '", lines[1]);
			Assert.StartsWith("Environment User@Domain '" + Environment.UserName + "@", lines[2]);
			Assert.Contains("Server User@Domain '" + Environment.UserName + "@", source.MoreInformation);
		}

		[Fact]
		public void PublishingContextIsEmpty()
		{
			Assert.Equal(string.Empty, MooDCredentialSource.CreateUsernamePassword("alice", "s3cret", Alice).GetPublishingContext());
		}
	}
}
