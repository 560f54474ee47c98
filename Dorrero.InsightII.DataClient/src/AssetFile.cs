using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// Represents an actuator asset file.
    /// </summary>
    [Serializable]
    public sealed class AssetFile : IEnumerable<ActuatorObject>, IDeserializationCallback
    {
        // List used when asset file is serialized.
        private List<ActuatorObject> _actuatorObjects = new List<ActuatorObject>();

        // Map to find actuator object using object id.
        [NonSerialized]
        private Dictionary<ushort, ActuatorObject> _mapActuatorObjects =
            new Dictionary<ushort, ActuatorObject>();

        /// <summary>
        /// Gets the Calibration File ID of the asset file
        /// </summary>
        public ushort CalibrationFileID { get; internal set; }        
        /// <summary>
        /// Gets the ID of the associated Asset.
        /// </summary>
        public ushort AssetID { get; internal set; }
        /// <summary>
        /// ID of this asset file object (as specified in
        /// the asset file id object).
        /// </summary>
        public ushort ID { get; internal set; }

        /// <summary>
        /// Gets the actuator object contained in this asset file.
        /// </summary>
        /// <param name="objectID">object id of object to be fetched</param>
        /// <returns>Actuator object, if object is found, otherwise null
        /// is returned.</returns>
        public ActuatorObject this[ushort objectID]
        {
            get
            {
                ActuatorObject actuatorObject = null;
                // Returns null for an unknown object ID.
                _mapActuatorObjects.TryGetValue(objectID, out actuatorObject);
                
                return actuatorObject;
            }
        }

        /// <summary>
        /// A read-only wrapper over the live list, so objects added later also appear through a
        /// wrapper taken earlier.
        /// </summary>
        public ReadOnlyCollection<ActuatorObject> ObjectCollection { get { return _actuatorObjects.AsReadOnly(); } }

        #region Constructors

        /// <summary>
        /// Creates a new instance of the AssetFile class.
        /// </summary>
        internal AssetFile()
        { }

        /// <summary>
        /// Adds an object to this asset file.
        /// </summary>
        /// <param name="actuatorObject">Object to add</param>
        internal void AddObject(ActuatorObject actuatorObject)
        {
            // The list keeps every object, including a repeated Id. The map keeps the last one per
            // Id, which is what the indexer returns.
            _actuatorObjects.Add(actuatorObject);
            _mapActuatorObjects[actuatorObject.Id] = actuatorObject;
        }

        // Compute hashcode
        public override int GetHashCode()
        {
            // Hashes by ID while Equals stays reference equality.
            return ID.GetHashCode();
        }

        #endregion

        /// <summary>
        /// The map is not serialized and must be rebuilt from the list, or lookups after
        /// deserialization would find nothing.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            _mapActuatorObjects = new Dictionary<ushort, ActuatorObject>();
            foreach (ActuatorObject actuatorObject in _actuatorObjects)
            {
                _mapActuatorObjects[actuatorObject.Id] = actuatorObject;
            }
        }

        #region IEnumerator<ActuatorObject> Members

        /// <summary>
        /// Unlike Asset, the enumerator is taken without a lock; adding an object during
        /// enumeration invalidates it.
        /// </summary>
        public IEnumerator<ActuatorObject> GetEnumerator()
        {
            return _actuatorObjects.GetEnumerator();
        }

        #endregion

        #region IEnumerator Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _actuatorObjects.GetEnumerator();
        }

        #endregion
    }
}
