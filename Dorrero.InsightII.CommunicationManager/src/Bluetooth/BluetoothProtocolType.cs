using System.Net.Sockets;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// Extensions to ProtocolType, as Shipped with .NET Compact Framework 2.0, does not include Bluetooth classes.
    /// Certain missing Socket class operations can be achieved by passing ProtocolType values not represented in the enumeration
    /// </summary>
    /// <remarks>
    /// The definitions come from Ws2bth.h (Windows SDK 6.0A).
    /// </remarks>
    public static class BluetoothProtocolType
    {
        // BTHPROTO_L2CAP	256	Bluetooth L2CAP protocol.
        public const ProtocolType L2Cap = (ProtocolType)256;


        // BTHPROTO_RFCOMM	3	Bluetooth RFCOMM protocol.
        public const ProtocolType RFComm = ProtocolType.Ggp;

        // BTHPROTO_SDP	1	Bluetooth SDP protocol
        public const ProtocolType Sdp = ProtocolType.Icmp;

    }
}
