using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    /// <summary>
    /// Represents the view model for the datalog event viewer.
    /// </summary>
    /// <remarks>This class is thread safe.</remarks>
    [Serializable]
    public class EventDataLoggerBaseModel : DataLoggerBaseModel, IEnumerable<EventParameterGroup>
    {

        #region Internal Storage

        /// <summary>
        /// holds the collection of <see cref="EventParameterGroup"/> collections in this data logger.
        /// </summary>
        readonly List<EventParameterGroup> _eventParameterGroups = new List<EventParameterGroup>();

        /// <summary>
        /// Holds an internal list of <see cref="DigitalEvent"/> objects.
        /// </summary>
        private readonly List<DigitalEvent> _digitalEvents = new List<DigitalEvent>();

        /// <summary>
        /// Holds an internal list of <see cref="AnalogEvent"/> objects.
        /// </summary>
        private readonly List<AnalogEvent> _analogEvents = new List<AnalogEvent>();

        /// <summary>
        /// Holds the synchronization object for <see cref="EventDataLoggerBaseModel"/>.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// specifies if IncorrectTimestampBitIndex is valid or not
        /// </summary>
        bool _isIncorrectTimestampBitIndexSpecified;
        /// <summary>
        /// holds the value of IncorrectTimestampBitIndex
        /// </summary>
        short _incorrectTimestampBitIndex = -1;

        /// <summary>
        /// specifies if IncorrectTimestampFieldID is valid or not
        /// </summary>
        bool _isIncorrectTimestampFieldIDSpecified;
        /// <summary>
        /// holds the value of IncorrectTimestampFieldID
        /// </summary>
        short _incorrectTimestampFieldID = -1;

        #endregion Internal Storage

        /// <summary>
        /// Builds the event view from the parsed datalog. The group, digital and analog collections
        /// are copied into new lists, so later changes to the caller's collections do not show
        /// here. The field ref ID array is kept as the same instance that was passed in.
        /// </summary>
        internal EventDataLoggerBaseModel(DataLoggerEntry dataLoggerEntry, ICollection<EventParameterGroup> eventParameterGroups, ICollection<DigitalEvent> digitalEvents, ICollection<AnalogEvent> analogEvents, bool isIncorrectTimeStampBitIndexSpecified, Int16 incorrectTimeStampBitIndex, bool isIncorrectTimeStampFieldIDSpecified, ushort incorrectTimeStampFieldID,ushort[] availableDigitalFieldRefIDs)
            : base(dataLoggerEntry)
        {
            _eventParameterGroups = new List<EventParameterGroup>(eventParameterGroups);
            _digitalEvents = new List<DigitalEvent>(digitalEvents);
            _analogEvents = new List<AnalogEvent>(analogEvents);
            _incorrectTimestampBitIndex = incorrectTimeStampBitIndex;
            _isIncorrectTimestampBitIndexSpecified = isIncorrectTimeStampBitIndexSpecified;
            _isIncorrectTimestampFieldIDSpecified = isIncorrectTimeStampFieldIDSpecified;
            // Stored as short, so a ushort above 32767 reads back negative from
            // IncorrectTimestampFieldID: for example, 40000 becomes -25536.
            _incorrectTimestampFieldID = (short)incorrectTimeStampFieldID;
            _availableDigitalFieldRefIDs = availableDigitalFieldRefIDs;
        }

        /// <summary>
        /// Meaningful only when IsIncorrectTimestampBitIndexSpecified is true. The -1 initializer
        /// is always replaced by the constructor argument.
        /// </summary>
        public Int16 IncorrectTimestampBitIndex
        {
            get { return _incorrectTimestampBitIndex; }
        }

        public bool IsIncorrectTimestampBitIndexSpecified
        {
            get { return _isIncorrectTimestampBitIndexSpecified; }
        }

        public bool IsIncorrectTimestampFieldIDSpecified
        {
            get { return _isIncorrectTimestampFieldIDSpecified; }
        }

        /// <summary>
        /// Read together with IsIncorrectTimestampFieldIDSpecified; the -1 initializer is always
        /// replaced by the constructor argument.
        /// </summary>
        public short IncorrectTimestampFieldID
        {
            get { return _incorrectTimestampFieldID; }
        }

        /// <summary>
        /// Gets the defined digital events in this datalog.
        /// </summary>
        /// <value>The defined digital events in this datalog.</value>
        public ReadOnlyCollection<DigitalEvent> DefinedDigitalEvents
        {
            get
            {
                // AsReadOnly wraps the live list rather than copying it. Callers cannot add or
                // remove events through the wrapper.
                return _digitalEvents.AsReadOnly();
            }
        }


        /// <summary>
        /// Gets the defined analog events in this datalog.
        /// </summary>
        ///<value>The defined analog events in this datalog.</value>
        public ReadOnlyCollection<AnalogEvent> DefinedAnalogEvents
        {
            get
            {
                // AsReadOnly wraps the live list rather than copying it. Callers cannot add or
                // remove events through the wrapper.
                return _analogEvents.AsReadOnly();
            }
        }

        readonly ushort[] _availableDigitalFieldRefIDs;
        public ushort[] AvailableDigitalFieldRefIDs
        {
            // Returns the array given to the constructor, so a write to an element is seen by
            // every reader.
            get { return _availableDigitalFieldRefIDs; }
        }

       
        #region IEnumerable<EventParameterGroup> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        /// <remarks>This method is thread safe.</remarks>
        public IEnumerator<EventParameterGroup> GetEnumerator()
        {
            // The lock covers only creating the enumerator; the iteration itself runs outside it.
            lock (_syncRoot)
            {
                // The List enumerator is a struct; returning it boxes it into the interface type.
                return _eventParameterGroups.GetEnumerator();
            }
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        /// <remarks>This method is thread safe.</remarks>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (_syncRoot)
            {
                // Hands out the same list enumerator as the generic overload, and the lock again
                // covers creation only.
                return _eventParameterGroups.GetEnumerator();
            }
        }
        #endregion
    }
}
