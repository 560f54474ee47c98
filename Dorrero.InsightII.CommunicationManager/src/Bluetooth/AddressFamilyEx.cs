using System.Net.Sockets;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// Extensions to AddressFamily, as Shipped with .NET Compact Framework 2.0, does not include Bluetooth and IrDA classes.
    /// Certain missing Socket class operations can be done by passing AddressFamily values not represented in the enumeration
    /// </summary>
    /// <remarks>
    /// The definitions come from Ws2bth.h (Windows SDK 6.0A).
    /// </remarks>
    public static class AddressFamilyEx
    {
        // AF_BTH	32	 	Bluetooth
        public const AddressFamily Bluetooth = (AddressFamily)32;

        // AF_IRDA (=AF_ATM)	23	 	Infrared Data Association
        public const AddressFamily IrdA = AddressFamily.Atm;
    }
}
