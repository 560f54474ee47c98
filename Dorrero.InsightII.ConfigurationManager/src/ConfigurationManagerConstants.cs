/*
 * Shared names: a key file name, and the search pattern used when listing encrypted ADF files.
 */
namespace Dorrero.InsightII.ConfigurationManager
{
    static class ConfigurationManagerConstants
    {
        public static readonly string KEY_FILE_NAME = "Crypto.key";
        public static readonly string ADF_FILE_EXTENTION = "*.eadf";
        
    }
}
