/*
 * Holds descriptive data about one device: values copied from ADF metadata and constructor
 * arguments, plus a serial number and valve tag that are read from their ActuatorIndex objects on
 * every access rather than stored. SubscribeIndexData attaches a private observer to each index
 * that is present. When either index changes, its observer raises its own event, and this class
 * forwards that event as OnDeviceInfoRefreshed with itself as sender. Until SubscribeIndexData is
 * called, OnDeviceInfoRefreshed is never raised.
 */
using System;
using System.Linq;

using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models
{
    /// <summary>
    /// Device Info instances are used to hold the _exact same instance of the serial number and valve tag indexes_ for easy retrieval.
    /// However, -do not- expose the above indexes to the user as GetIndex() which can intercept the operations on these indexes from the framework side
    /// </summary>
    [Serializable]
    public class DeviceInfo
    {
        /// <summary>
        /// Either index may be null; SerialNumber, ValveTag and SubscribeIndexData then skip it.
        /// </summary>
        ActuatorIndex _serialNoIndex;
        ActuatorIndex _valveTagIndex;

        /// <summary>
        /// Set only by SubscribeIndexData; held as fields so this instance keeps references to the
        /// observer objects.
        /// </summary>
        SerialNumberIndexObserver _serialNumberObserver = null;
        ValveTagIndexObserver _valveTagObserver = null;

        /// <summary>
        /// Raised, with this instance as sender, when the serial number or valve tag index changes
        /// after SubscribeIndexData has run.
        /// </summary>
        public event EventHandler OnDeviceInfoRefreshed = null;

        /// <summary>
        /// Leaves both indexes null, so SerialNumber and ValveTag return empty strings and
        /// SubscribeIndexData registers nothing.
        /// </summary>
        internal DeviceInfo()
        { }

        #region Constructor Region

        /// <summary>
        /// NOTE: It is left on us to change the logic processing order within the framework
        /// to accommodate DeviceTypeDesc support. 
        /// </summary>
        /// <param name="adfMetaData"></param>
        /// <param name="deviceTypeDesc"></param>
        /// <param name="helpPath"></param>
        /// <param name="serialNoIndex"></param>
        /// <param name="valveTagIndex"></param>
        /// <param name="deviceTypeCode"></param>
        /// <param name="deviceSoftwareVersion"></param>
        /// <param name="usTotalMainLanguageSlots"></param>
        /// <param name="usTotalAuxLanguageSlots"></param>
        internal DeviceInfo(ADFMetaData adfMetaData, string deviceTypeDesc, string helpPath, ActuatorIndex serialNoIndex, ActuatorIndex valveTagIndex,
            byte deviceTypeCode, int deviceSoftwareVersion, ushort usTotalMainLanguageSlots, ushort usTotalAuxLanguageSlots)
        {
            // adfMetaData must not be null, because the type, logo path and image path are read
            // from it. FirmwareIdentifier is not set here and stays null until it is assigned.
            this.DeviceTypeDesc = deviceTypeDesc;
            this.DeviceType = adfMetaData.ActuatorType;
            this.ProductLogoPath = adfMetaData.ActuatorLogoPath;
            this.ProductImagePath = adfMetaData.ActuatorImagePath;
            this.HelpPath = helpPath;

            this.DeviceTypeCode = deviceTypeCode;
            this.DeviceSoftwareVersion = deviceSoftwareVersion;

            // Stores the index objects themselves, not their current values, so SerialNumber and
            // ValveTag reflect later changes to the indexes.
            _serialNoIndex = serialNoIndex;
            _valveTagIndex = valveTagIndex;
            this.TotalMainLanguageSlots = usTotalMainLanguageSlots;
            this.TotalAuxLanguageSlots = usTotalAuxLanguageSlots;
        }

        #endregion Constructor Region

        #region Public Properties Region

        public int DeviceSoftwareVersion
        {
            get;
            internal set;
        }

        public byte DeviceTypeCode
        {
            get;
            internal set;
        }

        public string DeviceTypeDesc
        {
            get;
            internal set;
        }

        public string HelpPath
        {
            get;
            internal set;
        }

        public string ProductImagePath
        {
            get;
            internal set;
        }

        public string ProductLogoPath
        {
            get;
            internal set;
        }

        public string DeviceType
        {
            get;
            internal set;
        }

        public string SerialNumber
        {
            get
            {
                // Starts empty so that a missing index yields an empty string; the final ?? also
                // turns a null conversion result into an empty string.
                string result = string.Empty;

                if (_serialNoIndex != null)
                {
                    // Reads the index value on each call; for example, a numeric value of 1234 is
                    // returned as "1234".
                    result = Convert.ToString(_serialNoIndex.Value);
                }

                return result ?? string.Empty;
            }
        }

        public string ValveTag
        {
            get
            {
                string result = string.Empty;

                if (_valveTagIndex != null)
                {
                    result = Convert.ToString(_valveTagIndex.Value);
                }

                return result ?? string.Empty;
            }
        }

        public string FirmwareIdentifier
        {
            get;
            internal set;
        }

        public ushort TotalMainLanguageSlots
        {
            get;
            internal set;
        }

        public ushort TotalAuxLanguageSlots
        {
            get;
            internal set;
        }

        #endregion Public Properties Region

        #region Internal Methods Region

        /// <summary>
        /// Each call creates new observers and registers them with the indexes, replacing the
        /// observers held in the fields.
        /// </summary>
        internal void SubscribeIndexData()
        {
            if (_serialNoIndex != null)
            {
                _serialNumberObserver = new SerialNumberIndexObserver(_serialNoIndex);
                // Links the observer's event to the handler that raises OnDeviceInfoRefreshed.
                _serialNumberObserver.OnSerialNumberRefreshed += new EventHandler(SerialNumberObserver_OnSerialNumberRefreshed);
            }

            if (_valveTagIndex != null)
            {
                _valveTagObserver = new ValveTagIndexObserver(_valveTagIndex);
                _valveTagObserver.OnValveTagRefreshed += new EventHandler(ValveTagObserver_OnValveTagRefreshed);
            }
        }

        #endregion

        #region Private Observer Implementations
        [Serializable]
        private class SerialNumberIndexObserver : IIndexDataObserver
        {
            /// <summary>
            /// The event's backing field is not serialized, so a deserialized observer has no
            /// subscribers until its event is wired again.
            /// </summary>
            [field: NonSerialized]
            public event EventHandler OnSerialNumberRefreshed;

            public SerialNumberIndexObserver(ActuatorIndex serialNumberIndex)
            {
                // Registering in the constructor means the observer receives changes as soon as it
                // is created.
                serialNumberIndex.AddObserver(this);
            }

            #region IIndexDataObserver Members

            /// <summary>
            /// All arguments are ignored; any change to the index simply triggers the refresh
            /// event.
            /// </summary>
            public void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
            {
                if (OnSerialNumberRefreshed != null)
                {
                    OnSerialNumberRefreshed(this, EventArgs.Empty);
                }
            }

            #endregion
        }

        /// <summary>
        /// Both handlers raise the event with this DeviceInfo as sender instead of the observer, so
        /// subscribers cannot tell which index changed.
        /// </summary>
        private void ValveTagObserver_OnValveTagRefreshed(object sender, EventArgs e)
        {
            if (OnDeviceInfoRefreshed != null)
            {
                OnDeviceInfoRefreshed(this, EventArgs.Empty);
            }
        }

        private void SerialNumberObserver_OnSerialNumberRefreshed(object sender, EventArgs e)
        {
            if (OnDeviceInfoRefreshed != null)
            {
                OnDeviceInfoRefreshed(this, EventArgs.Empty);
            }
        }

        [Serializable]
        private class ValveTagIndexObserver : IIndexDataObserver
        {
            [field: NonSerialized]
            public event EventHandler OnValveTagRefreshed;

            public ValveTagIndexObserver(ActuatorIndex valveTagIndex)
            {
                valveTagIndex.AddObserver(this);
            }

            #region IIndexDataObserver Members

            public void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
            {
                if (OnValveTagRefreshed != null)
                {
                    OnValveTagRefreshed(this, EventArgs.Empty);
                }
            }

            #endregion
        }

        #endregion
    }
}
