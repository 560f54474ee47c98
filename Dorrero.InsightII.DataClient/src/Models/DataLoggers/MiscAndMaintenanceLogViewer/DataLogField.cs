/*
 * Keeps one data log field in two forms, a raw byte array and a decoded object value, and converts
 * between them according to FieldDataType. Setting either form rebuilds the other through
 * UpdateObjectRepresentation or UpdateByteArrayRepresentation, and the public reads and writes
 * take _syncRoot so that the pair is seen together. The internal setters and Synchronize copy the
 * object value into a baseline, but the public SetValue overloads do not, so after a public
 * SetValue the baseline can differ from Value until Synchronize runs. Boolean fields read and
 * write a single bit that BaseDataTypeConstraint selects, so that constraint must be an
 * IndexBooleanConstraint before any conversion runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Dorrero.InsightII.DataClient.Exceptions;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer
{
    /// <summary>
    /// represents a DataLog field
    /// </summary>
    [Serializable]
    public sealed class DataLogField : ICloneable
    {
        /// <summary>
        /// Value, baseline and raw bytes are not serialized, so a deserialized field holds nulls in
        /// them until one of the setters runs.
        /// </summary>
        [NonSerialized]
        private object _objectValue;
        [NonSerialized]
        private object _baselineObjectValue;
        [NonSerialized]
        private byte[] _rawDataValue;
        /// <summary>
        /// synchronization object for <see cref="DataLogField"/>.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLogField"/> class.
        /// </summary>
        internal DataLogField()
        {
        }

        /// <summary>
        /// Requires a non-empty name and a non-empty raw array. The bytes are stored first and then
        /// decoded into Value, so an unsupported FieldDataType makes construction throw
        /// UnKnownDataTypeException.
        /// </summary>
        internal DataLogField(string dataFieldName, byte id, ushort moduleID, int length, DataTypeDefinition dataType, byte[] DataFieldValue)
        {
            if (string.IsNullOrEmpty(dataFieldName)) throw new ArgumentNullException("dataFieldName", "DataField name cannot be empty.");

            if (DataFieldValue == null || DataFieldValue.Length == 0) throw new ArgumentException("Index value cannot be null.", "indexValue");

            Name = dataFieldName;
            ID = id;
            ModuleID = moduleID;
            Length = length;
            FieldDataType = dataType;
            _rawDataValue = DataFieldValue;
            UpdateObjectRepresentation();
        }

        public string Name { get; internal set; }

        public ushort ID { get; internal set; }

        public ushort ModuleID { get; internal set; }

        public int Length { get; internal set; }

        public DataTypeDefinition FieldDataType { get; internal set; }

        public bool IsReadOnly { get; internal set; }

        public object Value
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
        /// Holds the base data type constraint.
        /// </summary>
        internal IIndexConstraint BaseDataTypeConstraint { get; set; }



        /// <summary>
        /// Returns the stored array itself, not a copy, so writing into it changes the field's
        /// bytes without decoding Value again.
        /// </summary>
        public byte[] GetByteArray()
        {
            lock (_syncRoot)
            {
                return _rawDataValue;
            }
        }

        /// <summary>
        /// Accepts only an array whose length equals Length. For example, 2 bytes for a 4-byte
        /// Integer field throw InvalidOperationException naming the field, its ID and its module
        /// ID, and leave the field unchanged. On success Value is decoded from the new bytes and
        /// the baseline is left as it was.
        /// </summary>
        public void SetValue(byte[] rawData)
        {
            lock (_syncRoot)
            {
                LogWriter.Write(LogWriter.Level.Debug,"Enter function 'SetValue => RawData '.");

                if (rawData == null) throw new ArgumentNullException("rawData", "Index data cannot be null.");

                if (Length != rawData.Length)
                {
                    throw new InvalidOperationException(
                        string.Format(
                            "The data length : {0} is not equal to the length : {1} of the index [Name : {2}, Id : {3}, ObjectId : {4}] as defined in the ADF file.",
                            rawData.Length, Length, Name, ID, ModuleID));
                }
                _rawDataValue = rawData;

                UpdateObjectRepresentation();

                LogWriter.Write(LogWriter.Level.Debug, "Exit function 'SetValue => RawData '.");
            }
        }

        /// <summary>
        /// Stores the object before encoding it. If encoding throws, as Convert.ToInt16 does for
        /// 40000 on a Short field, Value already holds the new object while the raw bytes keep
        /// their old content. The baseline is not updated.
        /// </summary>
        public void SetValue(object data)
        {
            lock (_syncRoot)
            {
                LogWriter.Write(LogWriter.Level.Debug, "Enter function 'SetValue => Object '.");

                if (data == null) throw new ArgumentNullException("data", "Index data cannot be null.");

                _objectValue = data;

                UpdateByteArrayRepresentation();

                LogWriter.Write(LogWriter.Level.Debug, "Exit function 'SetValue => Object '.");
            }
        }

        /// <summary>
        /// Sets the value of this instance without checking any constraints for this data log field. 
        /// This function is only for internal use.
        /// </summary>
        /// <param name="rawData">The raw data.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="rawData">rawData</paramref> is null.</exception>
        internal void SetInternalValue(byte[] rawData)
        {
            if (rawData == null) throw new ArgumentNullException("rawData", "Index data cannot be null.");

            if (Length != rawData.Length) throw new InvalidOperationException("The data length is not equal to the length of the index as defined in the ADF file.");

            _rawDataValue = rawData;

            UpdateObjectRepresentation();

            // The baseline is copied after decoding, so Value and baseline are equal when this
            // returns.
            _baselineObjectValue = _objectValue;

        }

        /// <summary>
        /// Sets the value of this instance without checking any constraints for this data log field. 
        /// This function is only for internal use.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="data">data</paramref> is null.</exception>
        internal void SetInternalValue(object data)
        {
            if (data == null) throw new ArgumentNullException("data", "Index data cannot be null.");

            _objectValue = data;

            // The baseline is set before encoding, so a conversion failure still leaves both Value
            // and baseline on the new object.
            _baselineObjectValue = _objectValue;

            UpdateByteArrayRepresentation();
        }

        /// <summary>
        /// Sets the temporary value to the actual value. This function is only
        /// for internal use.
        /// </summary>
        internal void Synchronize()
        {
            // Copies the current Value into the baseline under the lock and leaves the raw bytes
            // untouched.
            lock (_syncRoot)
            {
                _baselineObjectValue = _objectValue;
            }
        }

        /// <summary>
        /// Encodes _objectValue into _rawDataValue according to FieldDataType. Every case except
        /// Boolean replaces the whole array, while Boolean edits one bit of the existing array.
        /// </summary>
        private void UpdateByteArrayRepresentation()
        {
            switch (FieldDataType)
            {
                case DataTypeDefinition.Boolean:
                    {
                        IndexBooleanConstraint constraint = BaseDataTypeConstraint as IndexBooleanConstraint;
                        byte[] bitByte = new byte[1];
                        if (_rawDataValue == null) _rawDataValue = new byte[Length];
                        // ByteIndex counts from the end of the array. With Length 4, ByteIndex 0
                        // edits index 3 and ByteIndex 3 edits index 0.
                        int byteIndex = Length - 1 - constraint.ByteIndex;
                        BitArray bitVector = new BitArray(new byte[] { _rawDataValue[byteIndex] });
                        // A BitArray built from one byte numbers its bits from the least
                        // significant, so BitIndex 1 is mask 0x02, and 0x05 with that bit set to
                        // true becomes 0x07. Any non-zero numeric value counts as true.
                        bitVector[constraint.BitIndex] = Convert.ToBoolean(_objectValue);
                        bitVector.CopyTo(bitByte, 0);
                        // Only one bit is rewritten in place, so the other bits and bytes are
                        // kept. A missing raw array starts as Length zero bytes.
                        _rawDataValue[byteIndex] = bitByte[0];
                        Array.Clear(bitByte, 0, 1);
                    }
                    break;
                case DataTypeDefinition.String:
                    {
                        string result = (string)_objectValue;
                        // Pads with NUL characters up to Length, so "AB" with Length 4 encodes as
                        // 41 42 00 00. ASCII encoding turns characters outside ASCII into '?'.
                        while (result.Length < Length)
                        {
                            result += "\0";
                        }
                        _rawDataValue = Encoding.ASCII.GetBytes(result);
                    }
                    break;
                case DataTypeDefinition.HexString:
                    {
                        // Dashes are removed before padding, so "0A-1B" becomes "0A1B", which is
                        // then padded with NULs up to Length characters and passed to
                        // HexEncoding.GetBytes.
                        StringBuilder strBuilder = new StringBuilder((string)_objectValue);
                        strBuilder.Replace("-", "");
                        string result = strBuilder.ToString();
                        while (result.Length < Length)
                        {
                            result+="\0";
                        }
                        int bytesRead;
                        _rawDataValue = HexEncoding.GetBytes(result, out bytesRead);
                    }
                    break;
                case DataTypeDefinition.Byte:
                    {
                        // Converts to SByte, which throws outside -128..127, widens to short and
                        // keeps the first byte. On a little-endian machine that is the low byte,
                        // so -1 gives 0xFF and 100 gives 0x64.
                        _rawDataValue = new byte[] { BitConverter.GetBytes((short)Convert.ToSByte(_objectValue))[0] };
                    }
                    break;
                case DataTypeDefinition.UnSignedByte:
                    {
                        // Convert.ToByte throws OverflowException outside 0..255.
                        _rawDataValue = new byte[] { Convert.ToByte(_objectValue) };
                    }
                    break;
                case DataTypeDefinition.Short:
                    {
                        // The numeric cases from Short onward pair with the CustomBitConverter
                        // readers in UpdateObjectRepresentation. Each Convert call throws
                        // OverflowException for values outside its target range.
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToInt16(_objectValue));
                    }
                    break;
                case DataTypeDefinition.UnSignedShort:
                    {
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToUInt16(_objectValue));
                    }
                    break;
                case DataTypeDefinition.Integer:
                    {
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToInt32(_objectValue));
                    }
                    break;
                case DataTypeDefinition.UnSignedInteger:
                    {
                        _rawDataValue = CustomBitConverter.GetBytes(Convert.ToUInt32(_objectValue));
                    }
                    break;
                // Any FieldDataType without a case throws UnKnownDataTypeException, and so does
                // the matching default in the decoder.
                default:
                    throw new UnKnownDataTypeException(string.Format("Unknown data type : {0} encountered.",
                                                                     FieldDataType));
                
            }

        }

        /// <summary>
        /// Decodes _rawDataValue into _objectValue according to FieldDataType. Every case reads
        /// from the start of the array except Boolean, which reads the single byte that the
        /// constraint selects.
        /// </summary>
        private void UpdateObjectRepresentation()
        {
            switch (FieldDataType)
            {
                case DataTypeDefinition.String:
                    {
                        // Trims tabs, NULs and spaces from both ends, which removes the encoder's
                        // NUL padding, so 41 42 00 00 reads back as "AB". Leading and trailing
                        // spaces in the stored text are lost as well.
                        _objectValue = Encoding.ASCII.GetString(_rawDataValue).Trim(new char[]{'\t','\0',' '});
                    }
                    break;
                case DataTypeDefinition.Boolean:
                    {
                        IndexBooleanConstraint constraint = BaseDataTypeConstraint as IndexBooleanConstraint;
                        int byteIndex = Length - 1 - constraint.ByteIndex;
                        BitArray bitVector = new BitArray(new byte[] { _rawDataValue[byteIndex] });
                        // The bit is returned as an Int32 0 or 1 rather than a bool, using the
                        // same byte and bit mapping as the encoder, so 0x07 with BitIndex 1 gives
                        // 1.
                        _objectValue = Convert.ToInt32(bitVector[constraint.BitIndex]);
                    }
                    break;
                // The first raw byte is read as signed, so 0xFF reads back as -1, the inverse of
                // the Byte encoding.
                case DataTypeDefinition.Byte:
                    {
                        //Cast bytes to SByte -128 to 127
                        _objectValue = (SByte)_rawDataValue[0];

                    }
                    break;
                case DataTypeDefinition.UnSignedByte:
                    {
                        //Cast bytes to byte 0 to 255
                        _objectValue = _rawDataValue[0];

                    }
                    break;

                case DataTypeDefinition.Short:
                    {
                        _objectValue = CustomBitConverter.ToInt16(_rawDataValue, 0);
                    }
                    break;
                case DataTypeDefinition.UnSignedShort:
                    {
                        _objectValue = CustomBitConverter.ToUInt16(_rawDataValue, 0);
                    }
                    break;
                case DataTypeDefinition.Integer:
                    {
                        _objectValue = CustomBitConverter.ToInt32(_rawDataValue, 0);
                    }
                    break;
                case DataTypeDefinition.UnSignedInteger:
                    {
                        _objectValue = CustomBitConverter.ToUInt32(_rawDataValue, 0);
                    }
                    break;
                case DataTypeDefinition.HexString:
                    {
                       _objectValue = HexEncoding.ToHexFormatString(_rawDataValue);
                    }
                    break;
                default:
                    throw new UnKnownDataTypeException(string.Format("Unknown data type : {0} encountered.",
                                                                       FieldDataType));
            }
        }
        /// <summary>
        /// Copies only the metadata and the constraint. The clone's Value, baseline and raw bytes
        /// start null, and it shares the same BaseDataTypeConstraint reference.
        /// </summary>
        public object Clone()
        {
            return new DataLogField
            {
                Name = Name,
                ID = ID,
                ModuleID = ModuleID,
                Length = Length,
                FieldDataType = FieldDataType,
                IsReadOnly = IsReadOnly,
                BaseDataTypeConstraint = BaseDataTypeConstraint
            };
        }
    }
}
