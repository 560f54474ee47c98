/*
 * Plain holder for a device type byte and a software version number.
 */
namespace Dorrero.InsightII.ConfigurationManager
{
    public class ConfigurationHeader
    {
        public byte DeviceType;
        public uint SwVersion;
    }
}
