/*
 * Holds one operation's ordered list of mission commands together with its ID, comment, fatality,
 * permission and expected file type, and serializes the operation by joining each command's bytes.
 * SerialNumber, Password, ActuatorTypes, OperationName and MissionIdentityName all read the first
 * command cast to StartOperation. So at least one command must have been added through AddCommand
 * before they are read, and that first command must be a StartOperation. Equality is decided by
 * MissionIdentityName alone. Clone makes a deep copy by a binary serialization round trip, which
 * the Serializable attribute allows.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    [Serializable]
    public class MissionOperation: ICloneable, IEquatable<MissionOperation>
    {
        #region members

        /// <summary>
        /// Stays null until the first AddCommand call creates it, so GetBytes and the first-command
        /// accessors throw until a command is added.
        /// </summary>
        private List<MissionCommand> _missionCommands;
        private UInt16 _operationID;
        /// <summary>
        /// Holds the result of the most recent GetBytes call and is overwritten on each call.
        /// </summary>
        private byte[] _missionOperation;
        private string _operationComment = string.Empty;
        private string _operationDisplayName = string.Empty;
        private bool _expectsFile;
        private BSTFileType _fileType;
        private MissionExecutionPermission _permission = MissionExecutionPermission.READONLY;
        private string _serialNumber = string.Empty;
        private string _password = string.Empty;
        private byte[] _actuatorTypes;
        private MissionFatality _fatality;
        private MissionExecutionPermission _missionExecutionPermission;

        #endregion members

        #region constructor
        public MissionOperation(UInt16 operationID, string strOperationComment, MissionFatality missionOperationFatality,
                                MissionExecutionPermission missionExecutionPermission, BSTFileType bstFileType, string operationDisplayName)
        {
            _operationID = operationID;
            _operationComment = strOperationComment;
            _fatality = missionOperationFatality;
            _missionExecutionPermission = missionExecutionPermission;
            _fileType = bstFileType;
            // NONE means no file is expected and any other type means one is; both IsFileExpected
            // and FileType have setters, so the two can later be changed independently.
            if(_fileType == BSTFileType.NONE)
            {
                _expectsFile = false;
            }
            else
            {
                _expectsFile = true;
            }
            _operationDisplayName = operationDisplayName;
        }
        #endregion constructor

        #region accessors

        public UInt16 OperationID
        {
            get { return _operationID; }
        }
      
        public string SerialNumber
        {
            // If the first command is not a StartOperation, the as-cast yields null and reading
            // SerialNumber throws.
            get { return (_missionCommands[0] as Dorrero.InsightII.ConfigurationManager.MissionCommands.StartOperation).SerialNumber; }
        }

        public string MissionTypeName
        {
            get { return _operationComment; }
        }
       
        public string OperationName
        {
            get 
            {
                // With no list at all only the comment is returned; with commands the result is
                // the comment, a space, then the untrimmed serial number, e.g. "Upload" and "123"
                // give "Upload 123".
                if (_missionCommands != null)
                {
                    return _operationComment+" "+(_missionCommands[0] as Dorrero.InsightII.ConfigurationManager.MissionCommands.StartOperation).SerialNumber; // returning OperationName+SerialNumber
                }
                else
                {
                    return _operationComment; // returning Commands is null. 
                }
            }
        }
        
        public string OperationDispalyName
        {
            get { return _operationDisplayName; }
        }

        public string MissionIdentityName
        {
            get 
            {
                // ActuatorTypes also reads the first command; its bytes, as converted by
                // CustomBitConverter, are appended straight after the trimmed serial number with
                // no separator.
                if (ActuatorTypes!=null)
                {
                    return _operationComment +" "+ (_missionCommands[0] as Dorrero.InsightII.ConfigurationManager.MissionCommands.StartOperation).SerialNumber.Trim() + CustomBitConverter.ToString(ActuatorTypes);
                }
                else
                {
                    return _operationComment + " " + (_missionCommands[0] as Dorrero.InsightII.ConfigurationManager.MissionCommands.StartOperation).SerialNumber.Trim();
                }
            }
        }

        public string Password
        {
            get { return (_missionCommands[0] as Dorrero.InsightII.ConfigurationManager.MissionCommands.StartOperation).Password; }
        }
            
        public List<MissionCommand> Commands
        {
            get { return _missionCommands; }
        }

        public bool IsFileExpected
        {
            get {return _expectsFile;}
            set { _expectsFile = value; } 
        }

        public byte[] ActuatorTypes
        { 
            get { return(_missionCommands[0] as Dorrero.InsightII.ConfigurationManager.MissionCommands.StartOperation).ActuatorTypes;}
        }

        public BSTFileType FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        public MissionExecutionPermission Permission
        {
            get { return _missionExecutionPermission; }
        }

        public MissionFatality Fatality
        {
            get { return _fatality; }
        }

        #endregion

        #region methods
                   
        /// <summary>
        /// Commands keep insertion order, which is the order GetBytes writes them in; the same
        /// command may be added more than once.
        /// </summary>
        public void AddCommand(MissionCommand missionCommand)
        {
            if (_missionCommands == null)
            {
                _missionCommands = new List<MissionCommand>();
            }
            _missionCommands.Add(missionCommand);
        }

        /// <summary>
        /// List.Remove drops only the first equal occurrence and silently does nothing if the
        /// command is absent or no list exists yet.
        /// </summary>
        public void RemoveCommand(MissionCommand missionCommand)
        {
            if (_missionCommands !=null)
            {
                _missionCommands.Remove(missionCommand);
            }
        }

        /// <summary>
        /// BinaryWriter.Write(byte[]) writes raw bytes with no length prefix, so the result is a
        /// plain concatenation of the commands' bytes with no count or separators.
        /// </summary>
        public byte[] GetBytes()
        {
            var missionOperation = new MemoryStream();
            var operationBinWriter = new BinaryWriter(missionOperation);

            foreach (var missionCommand in _missionCommands)
            {
                operationBinWriter.Write(missionCommand.GetBytes());
            }

            _missionOperation = missionOperation.ToArray();

            operationBinWriter.Close();
            missionOperation.Close();

            return _missionOperation;
        }

        #endregion methods
  
        #region ICloneable Members

        /// <summary>
        /// Every object reachable from this one, including each MissionCommand, must be
        /// serializable, otherwise Serialize throws.
        /// </summary>
        public object Clone()
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
            // Rewinds the stream so Deserialize reads from the start of what was just written.
            stream.Position = 0;

            object cloneObject = formatter.Deserialize(stream);
            stream.Close();

            return cloneObject;
        }

        #endregion

        #region IEquatable<MissionOperation> Members

            /// <summary>
            /// ID, permission, fatality and file type are ignored, so two operations with the same
            /// comment, serial number and actuator types count as equal; a null other throws.
            /// </summary>
            public bool Equals(MissionOperation other)
            {
                if (other.MissionIdentityName.Trim() == this.MissionIdentityName.Trim())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

        #endregion
    }
}
