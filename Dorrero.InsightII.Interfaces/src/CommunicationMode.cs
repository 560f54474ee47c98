/*
 * Connection modes. NONE is 0, so it is the default value.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum CommunicationMode
    {
        NONE = 0,
        COM,
        SOCKET
    }
}
