/*
 * Looks up message text by name in the CommonAppResources resource manager, optionally for a given
 * culture, and returns a fixed not-found text containing the name when none exists.
 */
using System.Text;
using System.Globalization;

namespace Dorrero.Resources
{
    public class ResourceUtility
    {
        #region Public Functions

        /// <summary>
        /// Returns the Message text based on ID.
        /// </summary>
        public static string GetResource(string name)
        {
            string message = CommonAppResources.ResourceManager.GetString(name);

            // GetString returns null for an unknown name, so callers always get a non-null string.
            if (message == null)
                return "Error Message not found  for Message ID: \t" + name;

            return message;
        }

        public static string GetResource(string name, CultureInfo culture)
        {
            // ResourceManager falls back through parent cultures to the neutral resources before
            // returning null.
            string message = CommonAppResources.ResourceManager.GetString(name, culture);

            if (message == null)
                return "Error Message not found  for Message ID: \t" + name;

            return message;
        }
        #endregion
    }
}
