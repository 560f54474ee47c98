/*
 * Exposes one shared instance that owns the Users collection and checks a user name and password
 * against it.
 */
namespace Dorrero.InsightII.UserManagement
{
	using System;

	using Dorrero.Resources;
	using Dorrero.InsightII.Interfaces;
	using Dorrero.InsightII.Utilities;


	public class UserManagementService
	{
		#region Constructor

		private UserManagementService()
		{

		}

		private static readonly UserManagementService _instance = new UserManagementService();
	
		#endregion
		
		#region Private Variables

		private Users _thisUsers;

		#endregion
		
		#region Public Methods

		/// <summary>
		/// Must run before Authenticate or Users is used, since until then the collection is null.
		/// Later calls keep the first collection.
		/// </summary>
		public void Initialize ()
		{
			if (_thisUsers == null)
			{
				_thisUsers = new Users();
			}
		}
		
		/// <summary>
		/// Returns false for an unknown name or a wrong password, and the name match is
		/// case-insensitive. Any failure, including a call before Initialize, is logged and
		/// rethrown wrapped with XML_PSWD_VALIDATION_FAILED formatted with the name.
		/// </summary>
		public bool Authenticate(string userName, string password)
		{
			bool  isValid = false;
			
			try
			{
				User userObj = _thisUsers.GetUserByName(userName);

			if(userObj !=null)
			{
                // Is the password correct?
                if(userObj.ValidatePassword(password))
                {
                    // Yes, return value
                    isValid = true;
                }
			}
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception( string.Format(CommonAppResources.XML_PSWD_VALIDATION_FAILED, userName), ex);
			}

			return isValid;
		}

		#endregion //Public Methods
		
		#region Public Properties

		public static UserManagementService Instance
		{
			get { return _instance; }
		}
		
		public Users Users
		{
			get { return _thisUsers; }
		}
		
		#endregion
	}
}
