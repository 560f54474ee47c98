#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using System.Text;
using System.Runtime.Serialization;

using Dorrero.InsightII.DataClient.Exceptions;
#endregion

namespace  Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Represent a index in an object element.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Name = {Name}")]
    public sealed class ActuatorIndex : IDeserializationCallback, ICloneable, IIndexDataView
    {
        #region Variable Declarations
        /// <summary>
        /// Object used to hold the index data value.
        /// </summary>
        [NonSerialized]
        private Object _objectValue;

        /// <summary>
        /// Variable to hold the old value of the object value.
        /// </summary>
        [NonSerialized]
        private Object _baselineObjectValue;

        /// <summary>
        /// Variable to hold the raw byte array read from the device.
        /// </summary>
        [NonSerialized]
        private byte[] _rawDataValue;

        /// <summary>
        /// Variable to hold the collection of observers.
        /// </summary>
        [NonSerialized]
        private List<IIndexDataObserver> _subscribedObservers = new List<IIndexDataObserver>();

        /// <summary>
        /// Variable to hold the lock object
        /// </summary>
        private readonly object _syncRoot = new object();
        #endregion

        #region Constructor
        /// <summary>
        /// internal constructor to initialize an instance of the <see cref="ActuatorIndex"/> type.
        /// </summary>
        internal ActuatorIndex()
        {
        }

        /// <summary>
        /// internal constructor to initialize an instance of the <see cref="ActuatorIndex"/> type.
        /// </summary>
        /// <param name="indexName"><see cref="String"/> value specifying the index name.</param>
        /// <param name="id"><see cref="Byte"/> value specifying the index id.</param>
        /// <param name="objectID">UInt16 value specifying the object id.</param>
        /// <param name="length"><see cref="Int32"/> value specifying the index length.</param>
        /// <param name="isDynamic"><see cref="Boolean"/> value specifying whether the index value can change.</param>
        /// <param name="isReadOnly"><see cref="Boolean"/> value specifying whether the index value specifies read only value.</param>
        /// <param name="dataType"><see cref="DataTypeDefinition"/> enum value specifying the index data type.</param>
        internal ActuatorIndex(string indexName, byte id, ushort objectID, int length, bool isDynamic, bool isReadOnly, DataTypeDefinition dataType, byte[] indexValue)
        {
            // Both checks run before any property is assigned, so a rejected call leaves no
            // half-built index behind.
            if(string.IsNullOrEmpty(indexName))
                throw new ArgumentNullException("indexName", "Index name cannot be empty.");

            if(indexValue == null || indexValue.Length == 0)
                throw new ArgumentException("Index value cannot be null.", "indexValue");

            //Populate the values
            Name = indexName;
            ID = id;
            this.ObjectID = objectID;
            Length = length;
            IsDynamic = isDynamic;
            this.IsReadOnly = isReadOnly;
            IndexDataType = dataType;
            _rawDataValue = indexValue;

            // This must come after IndexDataType is set, because the conversion switches on it.
            // For BOOLEAN it also reads BaseDataTypeConstraint, which this constructor never sets.
            // _baselineObjectValue is not set here, so it stays null until SetInternalValue or
            // Synchronize runs.
            UpdateObjectRepresentation();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// <see cref="String"/> value specifying the name of the index.
        /// </summary>
        public string Name
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="Byte"/> value specifying the unique index ID.
        /// </summary>
        public byte ID
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="UInt16"/> value specifying the index Asset ID.
        /// </summary>
        public ushort AssetID
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="UInt16"/> value specifying the index File ID.
        /// </summary>
        public ushort FileID
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="UInt16"/> value specifying the index Object ID.
        /// </summary>
        public ushort ObjectID
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="Int32"/> value specifying the size of the index.
        /// </summary>
        /// <remarks>Usually the size of data type. Can be specified explicitly in ADF for String data forma.</remarks>
        public int Length
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="Boolean"/> value specifying whether the index is dynamic.
        /// </summary>
        /// <remarks>Dynamic index value will periodically change in the device.</remarks>
        public bool IsDynamic
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="DataTypeDefinition"/> enum value specifying the index data type.
        /// </summary>
        public DataTypeDefinition IndexDataType
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="Boolean"/> value specifying whether the index is read only.
        /// </summary>
        /// <remarks>The value for such an index will not be set.</remarks>
        public bool IsReadOnly
        {
            get;
            internal set;
        }

        /// <summary>
        /// <see cref="Object"/> value specifying the current value.
        /// </summary>
        public Object Value
        {
            get
            {
                lock (_syncRoot)
                {
                    return _objectValue;
                }
            }
        }

        /// <summary>
        /// Interface value specifying the base data type constraints associated with the index.
        /// </summary>
        internal IIndexConstraint BaseDataTypeConstraint
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Retrieves the index value as a byte array.
        /// </summary>
        /// <returns>Byte array value of the index.</returns>
        public byte[] GetByteArray()
        {
            lock (_syncRoot)
            {
                return _rawDataValue;
            }
        }

        /// <summary>
        /// Reset the value of the index to the default value.
        /// </summary>
        public void Reset()
        {
            lock(_syncRoot)
            {
                // _baselineObjectValue is only filled by SetInternalValue or Synchronize. Until one of
                // them runs, it is null and this call throws. When the values are equal, nothing
                // is written and no observer is notified.
                if (!_baselineObjectValue.Equals(_objectValue))
                {
                    SetValue(_baselineObjectValue);
                }
            }
        }

        /// <summary>
        /// Update the value of the index in terms with raw data.
        /// </summary>
        /// <param name="rawData">Raw bytes that define the new value.</param>
        public void SetValue(byte[] rawData)
        {
            lock (_syncRoot)
            {
                LogWriter.Write(LogWriter.Level.Debug, "Enter function 'SetValue => RawData '.");
                //Throw if the raw data is null.
                if (rawData == null)
                    throw new ArgumentNullException("rawData", "Index data cannot be null.");

                // The incoming buffer must match the length from the ADF exactly. For example, a
                // SIGNEDINT16 index with Length 2 rejects a 4-byte array.
                if (Length != rawData.Length)
                    throw new InvalidOperationException(string.Format("The data length : {0} is not equal to the length : {1} of the index [Name : {2}, Id : {3}, ObjectId : {4}] as defined in the ADF file.", rawData.Length, Length, Name, ID, ObjectID));

                //Update the value of the index
                _rawDataValue = rawData;

                //Update the internal index value representation.
                UpdateObjectRepresentation();

                //Notify observers about the value change in the device.
                NotifyObservers();
                LogWriter.Write(LogWriter.Level.Debug, "Exit function 'SetValue => RawData '.");
            }
        }

        /// <summary>
        /// Update the value in terms of the data type specified in the ADF file.
        /// </summary>
        /// <param name="data">Updated value for the index.</param>
        public void SetValue(Object data)
        {
            lock (_syncRoot)
            {
                LogWriter.Write(LogWriter.Level.Debug, "Enter function 'SetValue => Object '.");
                //Throw if the data is null.
                if (data == null)
                    throw new ArgumentNullException("data", "Index data cannot be null.");

                //Update the internal data representation.
                _objectValue = data;

                //Update the device representation.
                UpdateByteArrayRepresentation();

                //Notify the subscribers about the value change.
                NotifyObservers();
                LogWriter.Write(LogWriter.Level.Debug, "Exit function 'SetValue => Object '.");
            }
        }

        /// <summary>
        /// Add a subscriber to the index.
        /// </summary>
        /// <param name="observerInterface"><see cref="IIndexDataObserver"/> subscriber to be added.</param>
        /// <remarks>Duplicate entries are not accepted.</remarks>
        public void AddObserver(IIndexDataObserver observerInterface)
        {
            lock (_syncRoot)
            {
                if (observerInterface == null)
                    throw new ArgumentNullException("observerInterface", "Observer interface to be added cannot be null.");

                // Observers are matched with their own Equals. Registering the same observer twice
                // throws instead of being ignored.
                if (!_subscribedObservers.Contains(observerInterface))
                {
                    _subscribedObservers.Add(observerInterface);
                }
                else
                {
                    throw new InvalidOperationException("Cannot register an observer multiple times.");
                }
            }
        }

        /// <summary>
        /// Remove a subscriber from the index.
        /// </summary>
        /// <param name="observerInterface"><see cref="IIndexDataObserver"/> subscriber to be removed.</param>
        public void RemoveObserver(IIndexDataObserver observerInterface)
        {
            lock (_syncRoot)
            {
                if (observerInterface == null)
                    throw new ArgumentNullException("observerInterface", "Observer interface to be removed cannot be null.");

                // Removing an observer that was never added does nothing.
                _subscribedObservers.Remove(observerInterface);
            }
        }

        /// <summary>
        /// Updates the index representation in terms of raw data.
        /// </summary>
        /// <param name="rawData">Index raw data.</param>
        internal void SetInternalValue(byte[] rawData)
        {
            //Throw if the raw data is null.
            if (rawData == null)
                throw new ArgumentNullException("rawData", "Index data cannot be null.");

            // Unlike SetValue, this path takes no lock. It also copies the new value into
            // _baselineObjectValue, so a device read becomes the baseline that Reset returns to.
            if (Length != rawData.Length)
                throw new InvalidOperationException("The data length is not equal to the length of the index as defined in the ADF file.");

            //Update the value of the index
            _rawDataValue = rawData;

            //Update the representation in terms of the data type.
            UpdateObjectRepresentation();

            //Update the temporary storage.
            _baselineObjectValue = _objectValue;

            //Notify observers about the value change in the device.
            NotifyObservers();
        }

        /// <summary>
        /// Update the index value in the to the representation specified in the ADF file.
        /// </summary>
        /// <param name="data">Index value.</param>
        internal void SetInternalValue(Object data)
        {
            if (data == null)
                throw new ArgumentNullException("data", "Index data cannot be null.");
            
            //Update the data to the internal storage.
            _objectValue = data;

            //Update the temporary storage.
            _baselineObjectValue = _objectValue;

            //Update the data to device representation.
            UpdateByteArrayRepresentation();

            //Notify observers about the value change in the device.
            NotifyObservers();
        }

        /// <summary>
        /// Synchronizes the temporary store with the normal store.
        /// </summary>
        internal void Synchronize()
        {
            lock(_syncRoot)
            {
                _baselineObjectValue = _objectValue;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Function to notify the subscribers of change in the index value.
        /// </summary>
        private void NotifyObservers()
        {
            // Observers are called while the lock is held. An observer that calls back into this
            // index from another thread and waits on it can deadlock. One that removes itself
            // during the callback changes the list being iterated, and the foreach throws.
            lock (_syncRoot)
            {
                foreach (IIndexDataObserver observer in _subscribedObservers)
                {
                    observer.OnIndexValueChanged(Name, ID, ObjectID, _objectValue);
                }
            }
        }

        /// <summary>
        /// Function to update the index representation in terms oof raw data.
        /// </summary>
        private void UpdateByteArrayRepresentation()
        {
            switch (IndexDataType)
            {
                case DataTypeDefinition.Boolean:
                    {
                        //Get the relevant constraint
                        IndexBooleanConstraint constraint = BaseDataTypeConstraint as IndexBooleanConstraint;

                        //Convert the value to a raw byte representation.
                        byte[] finalBytes = new byte[1];
                        if (_rawDataValue == null) _rawDataValue = new byte[Length];
                        // ByteIndex is counted from the end of the buffer. With Length 4 and
                        // ByteIndex 0, the byte at position 3 is used.
                        int index = Length - 1 - constraint.ByteIndex;

                        // Only that one byte is rewritten, so the other bits and bytes of the raw
                        // value are kept. BitArray numbers bits from the least significant bit, so
                        // BitIndex 0 is the 0x01 bit.
                        BitArray array = new BitArray(new byte[] { _rawDataValue[index] });
                        array[constraint.BitIndex] = Convert.ToBoolean(_objectValue);
                        array.CopyTo(finalBytes, 0);

                        _rawDataValue[index] = finalBytes[0];
                        Array.Clear(finalBytes, 0, 1);
                        break;
                    }
                case DataTypeDefinition.String:
                    {
                        //Add the padding until the length is reached.
                        string stringValue = (string)_objectValue;
                        // Null characters are added until the string reaches Length. A longer
                        // string is not truncated, so the raw array can come out longer than
                        // Length.
                        while (stringValue.Length < Length)
                        {
                            stringValue += "\0";
                        }

                        _rawDataValue = Encoding.ASCII.GetBytes(stringValue);
                        break;
                    }
                case DataTypeDefinition.HexString:
                    {
                        StringBuilder builder = new StringBuilder((string)_objectValue);
                        builder.Replace("-", "");
                        string stringValue = builder.ToString();

                        // The dashes of the display form are removed first. Padding is counted in
                        // characters here, not in bytes.
                        while (stringValue.Length < Length)
                        {
                            stringValue += "\0";
                        }

                        int length = 0;
                        _rawDataValue = HexEncoding.GetBytes(stringValue, out length);
                        break;
                    }
                case DataTypeDefinition.Byte:
                    {
                        List<byte> byteArray = new List<byte>();
                        // The value is widened to Int16 and only byte 0 is kept. This gives the
                        // two's-complement byte, since BitConverter is little-endian on Windows;
                        // for example, -1 becomes 0xFF.
                        byteArray.Add(BitConverter.GetBytes((Int16)Convert.ToSByte(_objectValue))[0]);
                        _rawDataValue = byteArray.ToArray();
                        break;
                    }
                case DataTypeDefinition.UnSignedByte:
                    {
                        List<byte> byteArray = new List<byte>(new byte[] { Convert.ToByte(_objectValue) });
                        _rawDataValue = byteArray.ToArray();
                        break;
                    }
                case DataTypeDefinition.Short:
                    {
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToInt16(_objectValue));
                        break;
                    }
                case DataTypeDefinition.UnSignedShort:
                    {
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToUInt16(_objectValue));
                        break;
                    }
                case DataTypeDefinition.Integer:
                    {
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToInt32(_objectValue));
                        break;
                    }
                case DataTypeDefinition.UnSignedInteger:
                    {
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToUInt32(_objectValue));
                        break;
                    }
                default:
                    {
                        throw new UnKnownDataTypeException(string.Format("Unknown data type : {0} encountered.", IndexDataType));
                    }
            }
        }

        /// <summary>
        /// Function to update the index representation in the value specified in ADF file.
        /// </summary>
        private void UpdateObjectRepresentation()
        {
            switch (IndexDataType)
            {
                case DataTypeDefinition.String:
                    {
                        string value = Encoding.ASCII.GetString(_rawDataValue);

                        //Trim the value
                        value = value.Trim(new char[] { '\t', '\0', ' ' });

                        _objectValue = value;
                        break;
                    }
                case DataTypeDefinition.Boolean:
                    {
                        //Get the constraint associated with the index.
                        IndexBooleanConstraint constraint = BaseDataTypeConstraint as IndexBooleanConstraint;
                        int index = Length - 1 - constraint.ByteIndex;
                        BitArray array = new BitArray(new byte[] { _rawDataValue[index] });

                        bool res = array[constraint.BitIndex];
                        // The bit is exposed as 0 or 1 in an Int32, not as a bool.
                        // Convert.ToBoolean on the write path accepts either form.
                        _objectValue = Convert.ToInt32(res);
                        break;
                    }
                case DataTypeDefinition.Byte:
                    {
                        _objectValue = (SByte)_rawDataValue[0];
                        break;
                    }
                case DataTypeDefinition.UnSignedByte:
                    {
                        _objectValue = _rawDataValue[0];
                        break;
                    }
                case DataTypeDefinition.Short:
                    {
                        _objectValue = CustomBitConverter.ToInt16(_rawDataValue, 0);
                        break;
                    }
                case DataTypeDefinition.UnSignedShort:
                    {
                        _objectValue = CustomBitConverter.ToUInt16(_rawDataValue, 0);
                        break;
                    }
                case DataTypeDefinition.Integer:
                    {
                        _objectValue = CustomBitConverter.ToInt32(_rawDataValue, 0);
                        break;
                    }
                case DataTypeDefinition.UnSignedInteger:
                    {
                        _objectValue = CustomBitConverter.ToUInt32(_rawDataValue, 0);
                        break;
                    }
                case DataTypeDefinition.HexString:
                    {
                        _objectValue = HexEncoding.ToHexFormatString(_rawDataValue);
                        break;
                    }

                default:
                    {
                        throw new UnKnownDataTypeException(string.Format("Unknown data type : {0} encountered.", IndexDataType));
                    }
            }
        }
        #endregion

        #region Base Class Implementations
        /// <summary>
        /// Function provides the unique identifier for the object.
        /// </summary>
        /// <returns>Unique identifier for the object.</returns>
        public override int GetHashCode()
        {
            // The hash depends only on Name, while Equals is not overridden here.
            return Name.GetHashCode();
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Execute the operation after deserialization.
        /// </summary>
        /// <param name="sender">Object performing the deserialization</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            //Create the list of observers
            _subscribedObservers = new List<IIndexDataObserver>();
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of the index definition of the current object.
        /// </summary>
        /// <returns>Copy of the object without value or observers.</returns>
        public object Clone()
        {
            // The copy has no raw or object value and no observers. Value stays null, and
            // GetByteArray returns null until a value is set through SetInternalValue or SetValue.
            ActuatorIndex copy = new ActuatorIndex();
            copy.Name = Name;
            copy.ID = ID;
            copy.AssetID = AssetID;
            copy.FileID = FileID;
            copy.ObjectID = ObjectID;
            copy.Length = Length;
            copy.IsDynamic = IsDynamic;
            copy.IndexDataType = IndexDataType;
            copy.IsReadOnly = IsReadOnly;
            // The constraint object is shared with the original, not copied.
            copy.BaseDataTypeConstraint = BaseDataTypeConstraint;
            return copy;
        }
        #endregion
    }
}
