/*
 * Bluetooth operations keyed by device name: discover names, connect and get connection info back,
 * or disconnect.
 */
using System;
using System.Collections.Generic;

namespace Dorrero.InsightII.Interfaces
{
    public interface IBluetoothAdapter
    {
        IConnectionInfo Connect(string deviceName);
        ConnectionResult Disconnect(string deviceName);
        List<String> DiscoverDevices();
    }
}
