/*
 * Declares a formatter contract that writes configuration or data-log files to a path from an
 * IConfigurationClient, and the file-type codes for BST files.
 */
namespace Dorrero.InsightII.ConfigurationManager
{
    public interface IFileFormatter
    {
        bool FormatAndSaveConfigFile(string filePath, IConfigurationClient configClient);
        bool FormatAndSaveDataLogFile(string filePath, IConfigurationClient configClient);
    }

    public enum BSTFileType : int
    {
        UNKNOWN = 0x00,

        MISSION = 0x01,

        DATALOG = 0x02,

        FIRMWARE = 0x03,

        CONFIG = 0x04,

        CUSTOM_MISSION = 0x05,

        IQ2_CONFIG = 0x06,

        IQ2_DATALOG = 0x07,

        LANGUAGE = 0x08,

        NONE = 0x09
    }
}
