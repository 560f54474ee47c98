/*
 * Collects mission operations in the order they are added and joins their serialized bytes into
 * one mission file buffer.
 */
using System.Collections.Generic;
using System.IO;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class MissionFile
    {
        /// <summary>
        /// Created by the first AddOperation call. GetBytes loops over it, so calling GetBytes
        /// before any operation is added throws NullReferenceException.
        /// </summary>
        private List<MissionOperation> _missionOperations;

        private ushort _missionFileID;
        private byte[] _missionFile = null;

        public MissionFile(ushort missionFileID)
        {
            _missionFileID = missionFileID;
        }

        public void AddOperation(MissionOperation missionOperation)
        {
            if (_missionOperations == null)
            {
                _missionOperations = new List<MissionOperation>();
            }
            _missionOperations.Add(missionOperation);
        }

        public void RemoveCommand(MissionOperation missionOperation)
        {
            if (_missionOperations != null)
            {
                // List.Remove drops only the first equal entry and does nothing if the operation
                // is not present.
                _missionOperations.Remove(missionOperation);
            }
        }

        public byte[] GetBytes()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            foreach (MissionOperation operation in _missionOperations)
            {
                writer.Write(operation.GetBytes());
            }

            // The result is also kept in _missionFile and is replaced on each call.
            _missionFile = stream.ToArray();

            writer.Close();
            stream.Close();

            return _missionFile;
        }
    }
}
