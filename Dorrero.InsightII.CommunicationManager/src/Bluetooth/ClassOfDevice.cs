/*
 * Wraps a raw Bluetooth class-of-device value, exposing it masked as DeviceClass values or as
 * plain numbers.
 */
using System;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
    public class ClassOfDevice
    {
        private uint cod;

        public ClassOfDevice(uint cod)
        {
            this.cod = cod;
        }

        /// <summary>
        /// Example: 0x010C gives Device LaptopComputer and MajorDevice Computer (0x0100).
        /// </summary>
        public DeviceClass Device { get { return ((DeviceClass)(this.cod & 0x1FFC)); } }
        public DeviceClass MajorDevice { get { return ((DeviceClass)(this.cod & 0x1F00)); } }
        public uint Value { get { return (this.cod); } }
        public Int32 ValueAsInt32 { get { return ((Int32)(this.cod)); } }

        public override Int32 GetHashCode() { return (Convert.ToInt32(this.cod)); }

    }
}
