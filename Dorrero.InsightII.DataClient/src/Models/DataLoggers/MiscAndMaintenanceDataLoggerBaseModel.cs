using System;
using System.Collections.Generic;
using Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    /// <summary>
    /// Represents the view model for the datalog Misc and maintenance viewer.
    /// </summary>
    [Serializable]
    public class MiscAndMaintenanceDataLoggerBaseModel : DataLoggerBaseModel
    {
        /// <summary>
        /// holds the DataLog field collection
        /// </summary>
        private ICollection<DataLogField> _dataLogFieldCollection;
        /// <summary>
        /// holds the mapped dataLogField collection for faster retrieval
        /// </summary>
        private Dictionary<string, DataLogField> _dataLogFieldsByName;
        /// <summary>
        /// holds the misc and maintenance parameter groups
        /// </summary>
        private MiscAndMaintenanceParameterGroups _paramGroups;
        public MiscAndMaintenanceParameterGroups ParamGroups
        {
            get { return _paramGroups; }
        }

        
        /// <summary>
        /// Set by callers; nothing in this class reads it.
        /// </summary>
        public LoginLevel CurrLoginLevel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MiscAndMaintenanceDataLoggerBaseModel"/> class.
        /// </summary>
        /// <param name="dataLoggerEntry">The data logger entry.</param>
        /// <param name="dataLogFieldCollection">The DataLogFieldCollection.</param>
        internal MiscAndMaintenanceDataLoggerBaseModel(DataLoggerEntry dataLoggerEntry, ICollection<DataLogField> dataLogFieldCollection)
            : base(dataLoggerEntry)
        {
            // The map is keyed by field Name. Dictionary.Add throws ArgumentException on a
            // duplicate name, so every field name must be unique. A null collection throws when it
            // is enumerated.
            _dataLogFieldsByName = new Dictionary<string, DataLogField>();
            _dataLogFieldCollection = dataLogFieldCollection;
            foreach (DataLogField dataLogField in _dataLogFieldCollection)
            {
                _dataLogFieldsByName.Add(dataLogField.Name, dataLogField);
            }
        } 

        /// <summary>
        /// retrieves the datalogField based on the refrenceid 
        /// </summary>
        /// <param name="refID">The name of the data log field.</param>
        /// <returns>The matching data log field.</returns>
        public DataLogField GetDataLogRef(string refID)
        {
            // Throws KeyNotFoundException when no field has this name. The key is the field Name,
            // not its ID.
            return _dataLogFieldsByName[refID];
        }
       
        /// <summary>
        /// Sets the param groups collection.
        /// </summary>
        /// <param name="paramGroups">The param groups.</param>
        public void SetParamGoupsCollection(MiscAndMaintenanceParameterGroups paramGroups)
        {
            // Replaces the whole group set; ParamGroups is null until this is called.
            _paramGroups = paramGroups;
        }

        
    }
}
