/*
 * Looks up localized strings in one embedded resource set of this assembly, using a single
 * resource manager built once on first use.
 */
using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Dorrero.InsightII.ActuatorResources
{
    public class CulturSpecificUtility
    {
        private static ResourceManager resourceManager;
        // static global vriables

        static CulturSpecificUtility()
        {
            // The base name must match the embedded resource's full name, or lookups fail.
            resourceManager = new ResourceManager
                    (
                        "Dorrero.InsightII.ActuatorResources.ActuatorResources",
                        System.Reflection.Assembly.GetExecutingAssembly()
                    );
        }

        /// <summary>
        /// Resolves against the current UI culture.
        /// </summary>
        public static string GetResource(string name)
        {
            return resourceManager.GetString(
                 name
            );
        }
        public static string GetResource(string name, CultureInfo culture)
        {
            return resourceManager.GetString(
                 name, culture
            );
        }
    }
}
