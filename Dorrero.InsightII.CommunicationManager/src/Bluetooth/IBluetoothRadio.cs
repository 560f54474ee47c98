namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// IsAdapterConnected finds a radio by counting the instances the factory returns.
    /// </summary>
    public interface IBluetoothRadio
    {
        /// <summary>
        /// Returns the <see cref="ClassOfDevice"/> of the radio.
        /// </summary>
        ClassOfDevice ClassOfDevice { get; }

        /// <summary>
        /// Returns the Manufacturer of the radio.
        /// </summary>
        Manufacturer Manufacturer { get; }

        /// <summary>
        /// Gets or sets the mode of the radio.
        /// </summary>
        RadioMode Mode { get; set; }
    }
}
