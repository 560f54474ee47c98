namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    /// <summary>
    /// Windows definition
    /// Corresponds to the BLUETOOTH_FIND_RADIO_PARAMS structure 
    /// </summary>
    /// <remarks>
    /// The BLUETOOTH_FIND_RADIO_PARAMS structure is used to provide input search parameters to the BluetoothFindFirstRadio function.
    /// </remarks>
    public struct BLUETOOTH_FIND_RADIO_PARAMS
    {
        /// <summary>
        /// Set this to the structure size in bytes before use; one int makes it four.
        /// </summary>
        public int intSize; //DWORD 	dwSize; 	The size of this structure, in bytes.
    }
}
