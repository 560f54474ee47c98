/*
 * Checks the application users shipped in UserDigest.xml through the UserManagementService
 * singleton. The checks are that there are five users, that each one authenticates with its
 * password, and that each user name maps back to a LoginLevel through the enum-description
 * converter. The service is initialized each time before it is used.
 */
using System;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UserManagement;
using Dorrero.InsightII.Utilities;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    /// <summary>
    /// The application users shipped in UserDigest.xml, read through UserManagementService as the
    /// program reads them.
    /// </summary>
    public class UserManagementTests
    {
        /// <summary>
        /// One row per shipped user, as name then password; the number of rows must equal the
        /// service's user count.
        /// </summary>
        private static readonly string[,] ShippedUsers =
        {
            { "Viewer", "viewer123" },
            { "User", "user123" },
            { "Service_Engineer", "service_engineer123" },
            { "Administrator", "administrator123" },
            { "Dorrero_Engineer", "dorrero_engineer123" },
        };

        private static UserManagementService Service()
        {
            UserManagementService.Instance.Initialize();
            return UserManagementService.Instance;
        }

        [Fact]
        public void EveryLoginLevelHasAUserThatAuthenticatesWithItsPassword()
        {
            UserManagementService service = Service();

            Assert.Equal(ShippedUsers.GetLength(0), service.Users.Count);
            for (int i = 0; i < ShippedUsers.GetLength(0); i++)
            {
                // The user name is passed as the assertion message, so a failure shows which user
                // was refused.
                Assert.True(service.Authenticate(ShippedUsers[i, 0], ShippedUsers[i, 1]), ShippedUsers[i, 0]);
            }
            // The login form turns each user name back into a LoginLevel.
            for (int i = 0; i < service.Users.Count; i++)
            {
                // Round trip: the description is mapped to the enum member name, that name is
                // parsed, and the parsed level's description must give back exactly the same user
                // name.
                string name = EnumDescConverter.GetEnumName(typeof(LoginLevel), service.Users[i].Name);
                LoginLevel level = (LoginLevel)Enum.Parse(typeof(LoginLevel), name);
                Assert.Equal(service.Users[i].Name, EnumDescConverter.GetEnumDescription(level));
            }
        }

        [Fact]
        public void WrongPasswordOrUnknownUserIsRefused()
        {
            UserManagementService service = Service();

            // These are refused: another user's password, the right password with different letter
            // case, and an unknown user name.
            Assert.False(service.Authenticate("Administrator", "viewer123"));
            Assert.False(service.Authenticate("Administrator", "Administrator123"));
            Assert.False(service.Authenticate("Nobody", "viewer123"));
            // User names are matched without regard to case; passwords are not.
            Assert.True(service.Authenticate("administrator", "administrator123"));
        }
    }
}
