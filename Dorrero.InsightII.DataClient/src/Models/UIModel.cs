/*
 * Holds the root configuration node, a header name for the data logger section collection, and the
 * data logger sections. The sections are kept both in a list and in a map keyed by section ID.
 * Only the list is serialized; the deserialization callback rebuilds the map, so lookups by ID
 * work again after a clone.
 */
using Dorrero.InsightII.ConfigurationManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;

namespace Dorrero.InsightII.DataClient.Models
{
    /// <summary>
    /// Represents a container for all the view/rendering specific information 
    /// for all the defined datalog regions in an actuator.
    /// </summary>
    [Serializable]
    public class UIModel : IDeserializationCallback
    {
        #region Instance data.

        private ConfigurationLevel1Node _configRootNode;

        /// <summary>
        /// Serialized and in constructor order; GetDefinedDataLoggerSections returns it wrapped as
        /// read-only.
        /// </summary>
        private List<DataLoggerSection> _listDataLoggerSections = new List<DataLoggerSection>();
        /// <summary>
        /// Field initializers do not run during binary deserialization, so this map stays null
        /// until OnDeserialization creates it.
        /// </summary>
        [NonSerialized]
        private Dictionary<String, DataLoggerSection> _mapDataLoggerSections = new Dictionary<String, DataLoggerSection>();
        private String _dataLoggerSectionCollectionHeaderName = "Data logger sections";

        #endregion

        #region Constructor.

        internal UIModel(ConfigurationLevel1Node configHeadNode, String dataLoggerSectionCollectionHeaderName, ICollection<DataLoggerSection> dataLoggerSections)
        {
            _configRootNode = configHeadNode;
            _dataLoggerSectionCollectionHeaderName = dataLoggerSectionCollectionHeaderName;
            // Copies the caller's collection, so later changes to that collection do not affect
            // this model.
            _listDataLoggerSections = new List<DataLoggerSection>(dataLoggerSections);

            foreach (DataLoggerSection dataLoggerSectionModel in _listDataLoggerSections)
            {
                // A repeated section ID replaces the earlier map entry, while both sections stay
                // in the list.
                _mapDataLoggerSections[dataLoggerSectionModel.ID] = dataLoggerSectionModel;
            }
        }
        #endregion

        #region Operations.

        public ConfigurationLevel1Node GetConfigurationNode()
        {
            return _configRootNode;
        }

        public String DataLoggersSectionHeader { get { return _dataLoggerSectionCollectionHeaderName; } }

        /// <summary>
        /// Returns a read-only list of datalog region information
        /// describing the user interface.
        /// </summary>
        /// <returns></returns>
        public ReadOnlyCollection<DataLoggerSection> GetDefinedDataLoggerSections()
        {
            return _listDataLoggerSections.AsReadOnly();
        }

        /// <summary>
        /// Returns the data logger section, given an unique section ID,
        /// e.g., "Section 1".
        /// </summary>
        /// <param name="dataLoggerSectionID"> 
        /// Must not be an empty string. 
        /// Must not be <c>null</c>.
        /// </param>
        /// <returns></returns>
        public DataLoggerSection GetDataLoggerSection(String dataLoggerSectionID)
        {
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Diag, "Entering UIModel=>GetDataLoggerSection(..).");
            DataLoggerSection modelFound = null;
            // Returns null for an unknown ID; a null ID makes the dictionary lookup throw
            // ArgumentNullException.
            _mapDataLoggerSections.TryGetValue(dataLoggerSectionID, out modelFound);
            Dorrero.InsightII.Utilities.LogWriter.Write(Dorrero.InsightII.Utilities.LogWriter.Level.Diag, "Exit UIModel=>GetDataLoggerSection(..).");
            return modelFound;
        }

        #endregion

        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Rebuilt from the serialized list in the same way as the constructor builds it.
            _mapDataLoggerSections = new Dictionary<string, DataLoggerSection>();
            foreach (DataLoggerSection model in _listDataLoggerSections)
            {
                _mapDataLoggerSections[model.ID] = model;
            }
        }

        #endregion
    }
}
