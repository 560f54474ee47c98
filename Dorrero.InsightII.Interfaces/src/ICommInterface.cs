/*
 * A byte-level link: connect, disconnect, write a byte array, and read bytes back with a count and
 * a CmdResult.
 */
namespace Dorrero.InsightII.Interfaces
{
    public interface ICommInterface
    {
        bool Connected {get;}
        void Connect();
        void Disconnect();
        CmdResult ReadData(out byte[] readDataArray, out int numberOfBytesRead);
        bool WriteData(byte[] writeDataArray);
    };
}
