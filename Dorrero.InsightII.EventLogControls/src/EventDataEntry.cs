using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.EventLogControls
{
    /// <summary>
    /// Value type, so copies are independent. Equality covers only part of the data (see operator
    /// ==).
    /// </summary>
    [Serializable]
    public struct EventDataEntry
    {
        private Double _analogField1;
        private Double _analogField2;
        private Double _analogField3;

        private Double _analogField4;
        private Double _analogField5;
        private Double _analogField6;
        
        private Int32 _zeroBasedTickValue;
        private UInt64 _eventData;

        /// <summary>
        /// Field IDs are kept as Int16 with -1 meaning unused. The unchecked cast turns IDs above
        /// 32767 negative (40000 becomes -25536), and FieldID_eventData drops every ID not above 0.
        /// </summary>
        private Int16 _fieldID1;
        private Int16 _fieldID2;
        private Int16 _fieldID3;

        private UInt64 _fieldID1_eventData;
        private UInt64 _fieldID2_eventData;
        private UInt64 _fieldID3_eventData;

        private UInt32 _tickValue;
        private DateTime _timeStamp;
        private Boolean _isValidTimeStamp;

        /// <summary>
        /// Default value: zero data, time stamp DateTime.MinValue and IsValidTimeStamp false.
        /// </summary>
        public static readonly EventDataEntry Empty;

        /// <summary>
        /// fieldID_eventData must not be null. Only the first two pairs in the dictionary's
        /// enumeration order are stored, and the third slot stays unused.
        /// </summary>
        public EventDataEntry(Int32 zeroBasedtickValue, DateTime timeStamp, UInt32 tickValue, UInt64 eventData, 
            Dictionary<UInt16, UInt64> fieldID_eventData, Double analogField1, Double analogField2, Double analogField3,
            Double analogField4, Double analogField5, Double analogField6)
        {
            _zeroBasedTickValue = zeroBasedtickValue;
            _timeStamp = timeStamp;
            _eventData = eventData;

            _analogField1 = analogField1;
            _analogField2 = analogField2;
            _analogField3 = analogField3;

            _analogField4 = analogField4;
            _analogField5 = analogField5;
            _analogField6 = analogField6;
            
            _tickValue = tickValue;
            // Entries built here always count as valid. Only Empty and default instances start out
            // invalid.
            _isValidTimeStamp = true;

            _fieldID1 = -1;
            _fieldID2 = -1;
            _fieldID1_eventData = 0;
            _fieldID2_eventData = 0;
            _fieldID3 = -1;
            _fieldID3_eventData = 0;
            
            //if we've more than 2 digital event-fields, they'll get ignored...
            if (fieldID_eventData.Count > 0)
            {
                Int16 counter = 0;
                foreach (System.Collections.Generic.KeyValuePair<UInt16, UInt64> fieldID_eventDataEntry in fieldID_eventData)
                {
                    if (counter == 0)
                    {
                        _fieldID1 = (Int16)fieldID_eventDataEntry.Key;
                        _fieldID1_eventData = fieldID_eventDataEntry.Value;
                    }
                    else if (counter == 1)
                    {
                        _fieldID2 = (Int16)fieldID_eventDataEntry.Key; 
                        _fieldID2_eventData = fieldID_eventDataEntry.Value;
                    }

                    counter++;
                }
            }
        }

        public Boolean IsEmpty
        {
            // Uses ==, so any entry whose compared fields all match Empty counts as empty,
            // whatever its other values.
            get { return (this == EventDataEntry.Empty); }
        }
        public Double AnalogField1
        {
            get { return _analogField1; }
            set { _analogField1 = value; }
        }

        public Double AnalogField2
        {
            get { return _analogField2; }
            set { _analogField2 = value; }
        }

        public Double AnalogField3
        {
            get { return _analogField3; }
            set { _analogField3 = value; }
        }

        public Double AnalogField4
        {
            get { return _analogField4; }
            set { _analogField4 = value; }
        }

        public Double AnalogField5
        {
            get { return _analogField5; }
            set { _analogField5 = value; }
        }

        public Double AnalogField6
        {
            get { return _analogField6; }
            set { _analogField6 = value; }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        public Int32 ZeroBasedTickValue
        {
            get { return _zeroBasedTickValue; }
            set { _zeroBasedTickValue = value; }
        }

        public UInt32 TickValue
        {
            get { return _tickValue; }
            set { _tickValue = value; }
        }

        public UInt64 EventData
        {
            get { return _eventData; }
            set { _eventData = value; }
        }

        public Boolean IsValidTimeStamp
        {
            get { return _isValidTimeStamp; }
            set { _isValidTimeStamp = value; }
        }

        /// <summary>
        /// Builds a new dictionary on each read, so changing it does not change the entry. Distinct
        /// keys stay distinct after the casts, so Add cannot meet a duplicate.
        /// </summary>
        public Dictionary<UInt16, UInt64> FieldID_eventData
        {
            get
            {
                Dictionary<UInt16, UInt64> retVal = new Dictionary<ushort, ulong>();
                if (_fieldID1 > 0)
                {
                    retVal.Add((UInt16)_fieldID1, _fieldID1_eventData);
                }
                if (_fieldID2 > 0)
                {
                    retVal.Add((UInt16)_fieldID2, _fieldID2_eventData);
                }
                if (_fieldID3 > 0)
                {
                    retVal.Add((UInt16)_fieldID3, _fieldID3_eventData);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Converts the entire event-data (with all-3 field-IDs) to a bit-array struct-collection.
        /// </summary>
        /// <returns>Collection of DigitalEventBit structs.</returns>
        public System.Collections.Generic.ICollection<DigitalEventBit> ToBitCollection()
        {
            List<DigitalEventBit> retVal = new List<DigitalEventBit>();
            
            foreach (KeyValuePair<UInt16, UInt64> kvp in this.FieldID_eventData)
            {
                Byte[] bytes = CustomBitConverter.GetBytes(kvp.Value);
                // All bit helpers reverse the bytes the same way, so their positions agree.
                // BitArray takes bit i from bit i%8 (least significant first) of byte i/8. For
                // example, position 10 is bit 2 of reversed byte 1.
                Array.Reverse(bytes);

                BitArray bitArray = new BitArray(bytes);

                for (Int32 i = 0; i < 64; i++)
                {
                    retVal.Add(new DigitalEventBit() { ZeroBasedBitPosition = i, BitStatus = bitArray[i], FieldID = kvp.Key});
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get bits of the overall event-data that are high and defined for field-id 7 (which is most commonly used).
        /// </summary>
        /// <param name="onlyDefInADF">Bool indicating to check for bits defined in the active digitals file.</param>
        /// <param name="eventLogMetaData">Reference to the meta-data-file object.</param>
        /// <returns>Returns list of bits in high-state.</returns>
        public List<Int32> GetHighStateBits(Boolean onlyDefInADF, EventLogMetaData eventLogMetaData)
        {
            List<Int32> bits = new List<Int32>();

            Byte[] bytes = CustomBitConverter.GetBytes(_eventData);
            Array.Reverse(bytes);

            BitArray bitArray = new BitArray(bytes);

            for (Int32 i = 0; i < 64; i++)
            {
                if (bitArray[i] && eventLogMetaData.FieldID_BitIDMap[7].ContainsKey(i))
                    bits.Add(i);
            }

            return bits;
        }

        /// <summary>
        /// Get bits that are high for the given field-id of the event-data.
        /// </summary>
        /// <param name="onlyDefInADF">Bool indicating to check for bits defined in the active digitals file.</param>
        /// <param name="eventLogMetaData">Reference to the meta-data-file object.</param>
        /// <param name="fieldID">(Mandatory) field-id to be checked.</param>
        /// <returns>Returns list of bits in high-state for associated field-id.</returns>
        public List<Int32> GetHighStateBits(Boolean onlyDefInADF, EventLogMetaData eventLogMetaData, UInt16 fieldID)
        {
            List<Int32> bits = new List<Int32>();

            if (this.FieldID_eventData.ContainsKey(fieldID))
            {
                Byte[] bytes = CustomBitConverter.GetBytes(this.FieldID_eventData[fieldID]);
                Array.Reverse(bytes);

                BitArray bitArray = new BitArray(bytes);

                for (Int32 i = 0; i < 64; i++)
                {
                    if (bitArray[i] && eventLogMetaData.FieldID_BitIDMap[fieldID].ContainsKey(i))
                        bits.Add(i);
                }
            }

            return bits;
        }

        /// <summary>
        /// Get bits that are low for the given field-id of the event-data.
        /// </summary>
        /// <param name="onlyDefInADF">Bool indicating to check for bits defined in the active digitals file.</param>
        /// <param name="eventLogMetaData">Reference to the meta-data-file object.</param>
        /// <param name="fieldID">(Mandatory) field-id to be checked.</param>
        /// <returns>Returns list of bits in low-state for associated field-id.</returns>
        public List<Int32> GetLowStateBits(Boolean onlyDefInADF, EventLogMetaData eventLogMetaData, UInt16 fieldID)
        {
            List<Int32> bits = new List<Int32>();

            if (this.FieldID_eventData.ContainsKey(fieldID))
            {
                Byte[] bytes = CustomBitConverter.GetBytes(this.FieldID_eventData[fieldID]);
                Array.Reverse(bytes);

                BitArray bitArray = new BitArray(bytes);

                for (Int32 i = 0; i < 64; i++)
                {
                    if (!bitArray[i] && eventLogMetaData.FieldID_BitIDMap[fieldID].ContainsKey(i))   //event-data for a base or variant field might have twice the event-data-bits-setting
                                                                                       //therefore we do the below double-check to ignore such bits, which otherwsie
                                                                                       //get reported as a change in state.
                        bits.Add(i);
                }
            }

            return bits;
        }

        /// <summary>
        /// Get bits that have changed for the given field-id of the event-data.
        /// </summary>
        /// <param name="fieldID">Field-id to be checked.</param>
        /// <param name="prevDataEntry">Reference to the previous event-data entry for comparison.</param>
        /// <param name="eventLogModel">Reference to the EventLogModel of the associated Datalogger.</param>
        /// <returns>Returns list of bits that have changed for the given field-id.</returns>
        public List<Int32> GetChangedStateBits(UInt16 fieldID, EventDataEntry prevDataEntry, EventDataLoggerBaseModel eventLogModel)
        {
            List<Int32> bits = new List<Int32>();
            // Comparing the raw 64-bit values first skips the bit walk when nothing changed.
            if (prevDataEntry.GetEventData(fieldID) != this.GetEventData(fieldID))
            {
                System.Collections.BitArray currArray = this.GetBitArray(fieldID);
                System.Collections.BitArray prevArray = prevDataEntry.GetBitArray(fieldID);
                // Bounded by both arrays, so a length mismatch cannot index past either one.
                for (Int32 bit = 0; bit < currArray.Length && bit < prevArray.Length; bit++)
                {
                    if (currArray[bit] != prevArray[bit] && 
                        eventLogModel.DefinedDigitalEvents.Any(de => de.FieldID == fieldID && de.BitPosition == bit))
                        {
                            bits.Add(bit);
                        }
                }
            }
            return bits;
        }

        /// <summary>
        /// A missing field and a field with all bits low both return 0.
        /// </summary>
        public ulong GetEventData(UInt16 fieldID)
        {
            if (this.FieldID_eventData.ContainsKey(fieldID))
            {
                return this.FieldID_eventData[fieldID];
            }
            return 0;
        }

        /// <summary>
        /// Returns the bit array of the event-data for the given field-id.
        /// </summary>
        /// <param name="fieldID">Field-id whose event-data is converted.</param>
        /// <returns>Bit array of the field's event-data.</returns>
        public System.Collections.BitArray GetBitArray(UInt16 fieldID)
        {
            Byte[] bytes = CustomBitConverter.GetBytes(this.GetEventData(fieldID));
            Array.Reverse(bytes);

            BitArray retVal = new BitArray(bytes);

            return retVal;
        }

        /// <summary>
        /// bitIndex must be below the array's length, or the BitArray indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public bool GetBitValue(UInt16 fieldID, Int32 bitIndex)
        {
            Byte[] bytes = CustomBitConverter.GetBytes(this.GetEventData(fieldID));
            Array.Reverse(bytes);

            BitArray bitArray = new BitArray(bytes);

            return bitArray[bitIndex];
        }

        /// <summary>
        /// Ignores AnalogField4-6, TickValue, IsValidTimeStamp and per-field data. Double
        /// comparison makes a NaN analog value unequal even to itself.
        /// </summary>
        public static Boolean operator ==(EventDataEntry a, EventDataEntry b)
        {
            // If event time, event data and all 3 analog value are is equal return true
            return ((a.AnalogField1 == b.AnalogField1) && (a.AnalogField2 == b.AnalogField2) && (a.AnalogField3 == b.AnalogField3) &&
                    (a.ZeroBasedTickValue == b.ZeroBasedTickValue) && (a.EventData == b.EventData) && (a.TimeStamp == b.TimeStamp));
        }

        public static Boolean operator !=(EventDataEntry a, EventDataEntry b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (obj is EventDataEntry)
            {
                EventDataEntry eventEntry = (EventDataEntry)obj;

                return (this == eventEntry);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Both inputs are compared by ==, so equal entries hash alike. Any new hash input must
            // also be compared there.
            return (this.TimeStamp.GetHashCode() ^ this.EventData.GetHashCode());
        }

        public override String ToString()
        {
            return String.Format("Event entry struct for tick {0}", this.ZeroBasedTickValue);
        }
    }
}
