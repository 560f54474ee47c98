/*
 * Holds one user's id, name, description and salted password hash as the IUserInfo built by
 * XMLStorageProvider. Members are reachable only through the interface, and only Name can change
 * after construction.
 */
namespace Dorrero.InsightII.UserManagement
{
	using Dorrero.InsightII.Interfaces;

	internal class UserInfo : IUserInfo
	{
		#region Private Variables

		private string thisID;
		private string thisName;
		private string thisDescription;
		private string thisHashPassword;

		#endregion
		
		#region Constructor

		internal UserInfo(string id, string name, string description, string hashPassword)
		{
			thisID = id;
			thisName = name;
			thisDescription = description;
			thisHashPassword = hashPassword;		
		}

		#endregion

		#region IUserInfo Members

		string IUserInfo.ID
		{
			get { return thisID; }
		}

		string IUserInfo.Name
		{
			get { return thisName; }
			set
			{
				thisName = value;
			}
		}
		
		string IUserInfo.Description
		{
			get { return thisDescription; }
		}
		
		string IUserInfo.HashPassword
		{
			get { return thisHashPassword; }
		}

		#endregion
	}
}
