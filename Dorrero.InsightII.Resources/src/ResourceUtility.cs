/*
 * Looks up strings by key in the AppResources resource manager, for the current UI culture or a
 * given culture, and returns a fallback message naming the key when the lookup yields null.
 */
using System;
using System.Text;

namespace Dorrero.InsightII.Resources
{
    public class ResourceUtility
    {
        public static string GetResource(string name)
        {
            String resource = AppResources.ResourceManager.GetString(name);
            // A missing key yields the fallback text with a tab before the key, so callers get a
            // non-null string.
            if (resource == null)
            {
                return "Error Message not found  for Message ID: " + "\t" + name;
            }
            return resource;
        }

        public static string GetResource(string name, System.Globalization.CultureInfo culture)
        {
            String resource = AppResources.ResourceManager.GetString(name,culture);
            if (resource == null)
            {
                return "Error Message not found  for Message ID: " + "\t" + name;
            }
            return resource;
        }

    }
}
