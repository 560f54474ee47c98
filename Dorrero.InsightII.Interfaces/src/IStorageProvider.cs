/*
 * Stores user accounts. It creates a user from a name, a description and a hashed password,
 * deletes or updates one, and lists all users keyed by string.
 */
using System.Collections.Generic;

namespace Dorrero.InsightII.Interfaces
{
    public interface IStorageProvider
    {
        IUserInfo CreateUser(string userName, string description, string hashPwd);
        bool DeleteUser(IUserInfo userInfo);
        Dictionary<string, IUserInfo> GetAllUsers();
        IUserInfo UpdateUser(IUserInfo userInfo, string newName, string newDes, string oldPwd, string newPwd);
    }
}
