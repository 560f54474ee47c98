/*
 * Serializes a BST file header into a byte array, using a BinaryWriter over a MemoryStream.
 * GetBytes reads only usIdentifier, byteNumActuatorTypes, arrDeviceTypes, bytePacketType and
 * uiDataLength, and does not read the remaining public fields. Fixed constant bytes and zero
 * padding surround the five values it reads.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    class BSTFileHeader
    {
        public ushort usIdentifier; //2bytes

        public byte byteNumActuatorTypes;

        public byte[] arrDeviceTypes = null;//N bytes

        public byte byteDirection; //Direction

        public uint uiBTSTFileWriteTimestamp;//Timestamp of BTST File Write

        public uint uiMainBoardConnectionTimestamp;//Timestamp of Main Board Connection

        public byte bytePacketType; //Packet Type

        public uint uiDataLength; //Length

        public byte byteSoftwareVersionLength; //Software Version

        public byte byteSoftwareVersion;

        public byte byteActuatorSerialNumLength; //Serial Num

        public string ActuatorSerialNum = string.Empty;

        public uint uiBTSTConnectionTimestamp;

        public uint uiBTSTMissionStartTimestamp;

        public ushort usActuatorIndexID = 0xFFFF;

        public ushort usActuatorFileID;

        public string swVersion = string.Empty;

        /// <summary>
        /// The bytes are written in this order: 0x00 0x02, the encoded identifier, 0x01, the
        /// actuator type count, a device type block, three zero bytes, 0x01, the packet type, 0x00,
        /// 0x04, the encoded data length, then eight zero bytes.
        /// </summary>
        public byte[] GetBytes()
        {
            MemoryStream outputStream = new MemoryStream();
            BinaryWriter output = new BinaryWriter(outputStream);

            output.Write((byte)0x00);
            output.Write((byte)0x02);

            output.Write(CustomBitConverter.GetBytes(usIdentifier));
            output.Write((byte)0x01);
            output.Write(byteNumActuatorTypes);
            // A zero count writes a single 0x00 in place of the block. Otherwise the block is a
            // length byte taken from arrDeviceTypes.Length, followed by the array, so
            // arrDeviceTypes must be non-null whenever the count is nonzero. Example: count 2 with
            // {3, 5} writes 02 03 05.
            if (byteNumActuatorTypes == 0x00)
            {
                output.Write((byte)0x00);
            }
            else
            {
                // The cast keeps only the low byte, so an array longer than 255 entries writes a
                // length that does not match the bytes that follow.
                output.Write((byte)arrDeviceTypes.Length);

                output.Write(arrDeviceTypes);
            }
            output.Write((byte)0x00);
            output.Write((byte)0x00);
            output.Write((byte)0x00);

            output.Write((byte)0x01);
            output.Write(bytePacketType);
            output.Write((byte)0x00);

            output.Write((byte)0x04);
            output.Write(CustomBitConverter.GetBytes(uiDataLength));
            // BinaryWriter writes a uint as four bytes and a ushort as two, so these four writes
            // add eight zero bytes.
            output.Write((uint)0);
            output.Write((ushort)0);
            output.Write((byte)0x00);
            output.Write((byte)0x00);

            // ToArray copies the written bytes into a new array before the writer and stream are
            // closed.
            var headerBytes = outputStream.ToArray();
            output.Close();
            outputStream.Close();

            return headerBytes;
        }
    }
}
