/*
 * Kinds of data log, numbered from Event at 0 through MiscData at 4.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum DataLoggerType
    {
        Event = 0,
        Settings,
        Bluetooth,
        Generic,
        MiscData
    }
}
