/*
 * Holds one indexed value for a file and object. The byte-array IDs are turned into ushort by
 * CustomBitConverter, and the value bytes are copied into a buffer owned by this object. The
 * buffer's length is fixed at construction, and the Value setter copies into it instead of
 * replacing it.
 */
using System;
using System.Xml.Serialization;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Schema.ACFSchema;


namespace Dorrero.InsightII.ConfigurationManager
{
    public sealed class IndexMetaData
    {
        #region Fields

        /// <summary>
        /// Its length is set once by a constructor and never changed afterwards.
        /// </summary>
        private byte[] _indexData = null;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Copies value so that later changes to the caller's array do not reach this object. This
        /// overload leaves CalibrationFileID at 0.
        /// </summary>
        public IndexMetaData(byte[] fileID, byte[] objectID, byte id, byte[] value)
        {
            this.FileID = CustomBitConverter.ToUInt16(fileID, 0);
            this.ObjectID = CustomBitConverter.ToUInt16(objectID, 0);
            this.ID = id;
            this._indexData = new byte[value.Length];
            Array.Copy(value, this._indexData, value.Length);

            this.IsUnUsed = false;
        }

        /// <summary>
        /// Same as the other constructor, but also records a calibration file ID.
        /// </summary>
        public IndexMetaData(byte[] fileID, byte[] calFileID, byte[] objectID, byte id, byte[] value)
        {
            this.FileID = CustomBitConverter.ToUInt16(fileID, 0);
            this.CalibrationFileID = CustomBitConverter.ToUInt16(calFileID, 0);
            this.ObjectID = CustomBitConverter.ToUInt16(objectID, 0);
            this.ID = id;
            this._indexData = new byte[value.Length];
            Array.Copy(value, this._indexData, value.Length);

            this.IsUnUsed = false;
        }

        #endregion Methods

        #region Properties

        public byte ID { get; private set; }

        /// <summary>
        /// The getter returns the internal array itself, so writes through it change this object.
        /// The setter copies from the start: a shorter array leaves the trailing bytes unchanged,
        /// and a longer one makes Array.Copy throw ArgumentException.
        /// </summary>
        public byte[] Value { get { return this._indexData; } set { Array.Copy(value, this._indexData, value.Length); } }

        /// <summary>
        /// Both constructors set this to false; only outside code changes it.
        /// </summary>
        public bool IsUnUsed { get; set; }

        public ushort ObjectID { get; private set; }
        public ushort FileID { get; private set; }
        public ushort CalibrationFileID { get; private set; }
        #endregion Properties
    }
}
