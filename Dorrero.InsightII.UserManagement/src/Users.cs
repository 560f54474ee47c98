/*
 * Keeps an in-memory dictionary of user records keyed by id, loaded once from the encrypted
 * UserDigest.xml beside the assembly. Each create, delete and update goes through
 * XMLStorageProvider first and changes the dictionary only after the provider succeeds, so the
 * dictionary follows the file. New passwords are stored as an MD5 hash of password plus random
 * salt with the Base64 salt appended, the layout User.ValidatePassword splits again.
 */
namespace Dorrero.InsightII.UserManagement
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
    using System.IO;
    using System.Security.Cryptography;
	using System.Reflection;

	using Dorrero.Resources;
	using Dorrero.InsightII.Interfaces;
	using Dorrero.InsightII.Utilities;


	public class Users
	{
		#region Private Variables

		private Dictionary<string, IUserInfo> _thisUsers;
		private IStorageProvider _thisProvider;
		
		#endregion
		
		#region Constructor
		
		/// <summary>
		/// Opening and closing the file first turns a missing or unreadable file into an exception
		/// carrying GET_USERS_COUNT_FAILED. The dictionary stays null when the file holds no users.
		/// </summary>
		internal Users()
		{
			string route=Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "UserDigest.xml");
			try
			{
				System.IO.File.OpenRead(route).Close();
			}
			catch(Exception ex)
			{
				// Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception( CommonAppResources.GET_USERS_COUNT_FAILED + " " + ex.Message, ex);
			}
			
			// Initialize xml provider instance
			_thisProvider = new XMLStorageProvider(route);
			_thisUsers = _thisProvider.GetAllUsers(); 
        }
		
		#endregion
		
	
		#region Private Methods

		/// <summary>
		/// The 16 random salt bytes always encode to 24 Base64 characters, the length
		/// User.ValidatePasswordForUserDigest cuts from the end.
		/// </summary>
		private string CreateSaltedPasswordHash(string password)
		{
			// Generate a salt
			RNGCryptoServiceProvider    rng = new RNGCryptoServiceProvider();
			byte[]    saltBytes = new byte[16]; // MUST be stored
			rng.GetNonZeroBytes(saltBytes);
			string    base64Salt = Convert.ToBase64String(saltBytes); // MUST be stored

			// Add this salt to the password
			string    saltedPassword = password + base64Salt;

			// Hash using MD5
			MD5CryptoServiceProvider    md5 = new MD5CryptoServiceProvider();
			string    newSaltedHash = EncryptDecrypt.ByteArrayToString(md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(saltedPassword)));

			return newSaltedHash + base64Salt;
		}		
		
		#endregion
		
		#region Public Methods
		
		/// <summary>
		/// Returns null without touching the dictionary when the provider returns no record, for
		/// example for a duplicate name. The provider assigns the id used as the key.
		/// </summary>
		public User Create(string name,string description,string password)
		{
			try
			{
					User userObj = null;
					IUserInfo userInfo=null;

					userInfo= _thisProvider.CreateUser(name, description, this.CreateSaltedPasswordHash(password));

					if (userInfo != null)
					{
						_thisUsers.Add(userInfo.ID, userInfo);
						userObj = new User(userInfo);
					}

					return userObj;
				}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception( String.Format(CommonAppResources.CREATE_USER_FAILED, name), ex);
			}

		}
		
		/// <summary>
		/// user.ID must be in the dictionary, or the lookup throws and is rethrown with
		/// DELETE_USER_FAILED. The entry is removed only if the provider deleted the record.
		/// </summary>
		public void Delete(User user)
		{
			try
			{
				IUserInfo userInfo=_thisUsers[user.ID];
				if (_thisProvider.DeleteUser(userInfo))
				{
					_thisUsers.Remove(user.ID); 
				}
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception( String.Format(CommonAppResources.DELETE_USER_FAILED, user.Name), ex);
			}
		}

		public int Count 
		{
			get 
			{
				try
				{
					return _thisUsers.Count;
				}
				catch(Exception ex)
				{
					// Error
					LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
					throw new Exception( CommonAppResources.GET_USERS_COUNT_FAILED + " " + ex.Message, ex);
				}
			}
		}
 
		
		/// <summary>
		/// The index follows the dictionary's enumeration order, and an out-of-range index is
		/// rethrown with USER_INDEX_FAILED. Each call returns a new User wrapping the shared
		/// record.
		/// </summary>
		public User this[int index]
		{
			get 
			{ 
				User userObj = null;
				try
				{
					if (_thisUsers != null)	
					{
						IUserInfo userInfo = _thisUsers.ElementAt(index).Value;
						userObj = new User(userInfo);			
					}
				}
				catch(Exception ex)
				{
					// Error
					LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
					throw new Exception( CommonAppResources.USER_INDEX_FAILED, ex);
				}

				return userObj;
			
			}
		}
		
		/// <summary>
		/// Case-insensitive linear search by name that returns the first match. It returns null
		/// when nothing matches or no users are loaded.
		/// </summary>
		public User GetUserByName(string name)
		{
			User userObj = null;

			try
			{
				if (_thisUsers != null && _thisUsers.Count > 0)
				{
					for (int i = 0; i < _thisUsers.Count; i++)
					{
						IUserInfo userInfo = _thisUsers.ElementAt(i).Value;
						if (string.Compare(userInfo.Name.ToString(), name, true) == 0)
						{
							userObj = new User(userInfo);
							break;
						}
					}

				}
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception(String.Format(CommonAppResources.GET_USER_FAILED, name), ex);
			}

			return userObj;
		}
					
		/// <summary>
		/// Returns false without writing when oldPwd is wrong. The current stored hash is passed so
		/// the provider replaces the password only if the file holds that same hash; name and
		/// description change either way.
		/// </summary>
		public bool Update(User user,string newName,string description,string oldPwd,string newPwd)
		{
			IUserInfo userInfo=_thisUsers[user.ID];
			if(!user.ValidatePassword(oldPwd))
			{
				return false;
			}
			userInfo = _thisProvider.UpdateUser(userInfo, newName, description, userInfo.HashPassword,CreateSaltedPasswordHash(newPwd));
			if(userInfo!=null)
			{
				_thisUsers[user.ID]=userInfo;
				return true;
			}
			return false;
		}
		
       /// <summary>
       /// Passing null for both password arguments tells the provider to keep the stored password.
       /// </summary>
       public bool Update(User user, string newName, string description)
       {
          IUserInfo userInfo = _thisUsers[user.ID];
          userInfo = _thisProvider.UpdateUser(userInfo, newName, description, null, null);
          if (userInfo != null)
          {
             _thisUsers[user.ID] = userInfo;
             return true;
          }
          return false;
       }

		#endregion
	}
}
