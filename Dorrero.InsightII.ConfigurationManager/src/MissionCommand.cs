/*
 * Base for mission commands serialized as a frame: a 2-byte length that counts the body plus the
 * CRC, then the body, then a Modbus CRC16.
 */
using System;
using System.IO;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;


namespace Dorrero.InsightII.ConfigurationManager
{
    [Serializable]
    public abstract class MissionCommand
    {
        protected byte[] _missionCommand; //This is the composite array which contains operation code, data/les, mission fatality and CRC
        protected byte _opCode;
        protected ushort _length;
        protected MissionFatality _missionFatality;
        protected ushort _crc;

        public virtual byte[] GetBytes()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            // The +2 counts the trailing CRC. Example: a 5-byte body gives a length field of 7.
            writer.Write(CustomBitConverter.GetBytes((ushort)(_missionCommand.Length + 2)));

            writer.Write(_missionCommand);

            // At this point the stream holds only the prefix and the body, so the CRC covers both
            // but not itself.
            writer.Write(GetChecksumBytes(stream.ToArray()));

            byte[] returnArray = stream.ToArray();

            writer.Close();
            stream.Close();

            return returnArray;
        }

        private byte[] GetChecksumBytes(byte[] writeDataArray)
        {
            Dorrero.InsightII.CommunicationManager.Commands.CRC_Modbus TheCRC = new CommunicationManager.Commands.CRC_Modbus();
            return CustomBitConverter.GetBytes((UInt16)TheCRC.CRC16(writeDataArray, writeDataArray.Length)); 
        }
    }
}
