/*
 * Settable details of a connection: its mode, a parameter string and a ConnectionResult.
 * IBluetoothAdapter.Connect returns one.
 */
namespace Dorrero.InsightII.Interfaces
{
    public interface IConnectionInfo
    {
        CommunicationMode ConnectionMode
        {
            get;
            set;
        }

        string ConnectionParams
        {
            get;
            set;
        }

        ConnectionResult Result
        {
            get;
            set;
        }
    }
}
