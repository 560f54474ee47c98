/*
 * Wraps one stored user record and checks a typed password against its salted hash. The stored
 * string is split into a hash and a trailing salt. The password plus that salt is hashed with MD5
 * and compared with the stored hash.
 */
namespace Dorrero.InsightII.UserManagement
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Security.Cryptography;
	using Dorrero.Resources;
	using Dorrero.InsightII.Interfaces;
	using Dorrero.InsightII.Utilities;

	public class User
	{
		#region Private Variables

		private IUserInfo _thisUserInfo;

		#endregion

		#region Constructor

		internal User(IUserInfo userInfo)
		{
			_thisUserInfo = userInfo;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns false on a mismatch. Any exception from the check, such as a stored hash shorter
		/// than 24 characters, is logged and rethrown wrapped with PSWD_VALIDATION_FAILED.
		/// </summary>
		public bool ValidatePassword(string password)
		{
            bool    isValid = false;

            try
            {
                // Is the password correct?
                if (ValidatePasswordForUserDigest(password, _thisUserInfo.HashPassword))
                {
                    // Yes, authenticated OK
                    isValid = true;
                }
            }
            catch(Exception ex)
            {
                // Error
            	LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
            	throw new Exception(CommonAppResources.PSWD_VALIDATION_FAILED, ex);
			}

			// Return to caller
			return isValid;
		}
		
		#endregion

		#region Private  Methods

		/// <summary>
		/// Users.CreateSaltedPasswordHash stores hash followed by salt. The salt is 16 bytes in
		/// Base64, so it is always 24 characters: the last 24 characters are the salt and the rest
		/// is the hash.
		/// </summary>
		private bool ValidatePasswordForUserDigest(string password, string saltedHash)
		{
			// Get the salt from the end of the stored hash (24 character Base64 version)
			string    salt = saltedHash.Substring(saltedHash.Length - 24);
			string    storedHash = saltedHash.Substring(0, saltedHash.Length - 24);

			// Add this salt to the password
			string    saltedPassword = password + salt;

			// Hash using MD5
			MD5CryptoServiceProvider    md5 = new MD5CryptoServiceProvider();
			string    newSaltedHash = EncryptDecrypt.ByteArrayToString(md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(saltedPassword)));

			// Compare to stored hash
			return (storedHash.CompareTo(newSaltedHash) == 0);
		}		
		
		#endregion

		#region Public Properties

		public string ID
		{
			get { return _thisUserInfo.ID;}
		}

		public string Name
		{
			get { return _thisUserInfo.Name;}
			// Writes through to the IUserInfo shared with the Users dictionary but saves nothing
			// to the file; XMLStorageProvider looks records up by this name.
			set{_thisUserInfo.Name = value;}
		}

		public string Description
		{
			get { return _thisUserInfo.Description;}
		}
		#endregion
	}
}
