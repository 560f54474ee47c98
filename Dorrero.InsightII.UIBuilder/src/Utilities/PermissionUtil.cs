using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.UIBuilder.Utilities
{
    /// <summary>
    /// Class that owns the logic to compute the view and edit permissions
    ///  given parameter permission state and the current view login level
    /// </summary>
    internal static class PermissionUtil
    {
        /// <summary>
        /// IsEditElement - Are parameters present in this node editable
        /// </summary>
        /// <param name="editPermission">parameter's edit permission</param>
        /// <param name="currentLoginLevelForTheView">current login level</param>
        /// <returns>It is editable if true or false otherwise</returns>
        public static bool IsEditElement(LoginLevel editPermission, LoginLevel currentLoginLevelForTheView)
        {
            // Relies on LoginLevel values being in ascending order of privilege. A level equal to
            // the required one grants edit.
            return (currentLoginLevelForTheView >= editPermission);
        }

        /// <summary>
        /// IsVisibleElement - Are parameters present in this node visible
        /// </summary>
        /// <param name="viewPermission">parameter's view permission</param>
        /// <param name="currentLoginLevelForTheView">current login level</param>
        /// <returns>It is visible if true or false otherwise</returns>
        public static bool IsVisibleElement(LoginLevel viewPermission, LoginLevel currentLoginLevelForTheView)
        {
            // Same ordering rule as for editing. A parameter can therefore be visible but not
            // editable when its edit level is higher than its view level.
            return (currentLoginLevelForTheView >= viewPermission);
        }
    }
}
