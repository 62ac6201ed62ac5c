// Stand-in for the repository API, a server-side library that can't be had here: only the
// members that MooDCredentialSource calls.
using System;
using System.Security.Cryptography;

namespace Salamander.MooDAPI
{
	/// <summary>
	/// A repository connection made for one user
	/// </summary>
	public class Repository
	{
		/// <summary>
		/// Connects to the repository as the user of the given name
		/// </summary>
		/// <param name="userName"></param>
		public Repository(string userName)
		{
			this.ConnectedUser = new User(userName);
		}

		/// <summary>
		/// Gets the user the repository is connected as
		/// </summary>
		public User ConnectedUser { get; private set; }

		/// <summary>
		/// Issues a new random credential for the connected user
		/// </summary>
		/// <returns></returns>
		public string CreateCredential()
		{
			byte[] bytes = new byte[32];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(bytes);
			}
			return Convert.ToBase64String(bytes);
		}
	}

	/// <summary>
	/// A repository user
	/// </summary>
	public class User
	{
		internal User(string name)
		{
			this.Info = new UserInfo { Name = name };
		}

		/// <summary>
		/// Gets the details of the user
		/// </summary>
		public UserInfo Info { get; private set; }
	}

	/// <summary>
	/// Details of a repository user
	/// </summary>
	public class UserInfo
	{
		/// <summary>
		/// Gets the user's name
		/// </summary>
		public string Name { get; internal set; }
	}
}
