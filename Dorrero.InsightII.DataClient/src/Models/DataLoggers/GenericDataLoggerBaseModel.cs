/*
 * Pairs a data logger entry, which goes to the base class, with a DataLogView that the constructor
 * stores and an internal setter can later replace.
 */
using System;
using Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers
{
    [Serializable]
    public sealed class GenericDataLoggerBaseModel : DataLoggerBaseModel
    {
        internal GenericDataLoggerBaseModel(DataLoggerEntry dataLoggerEntry, DataLogView dataLogViewModel)
            : base(dataLoggerEntry)
        {
            ViewModel = dataLogViewModel;
        }

         public DataLogView ViewModel { get; internal set; }
      
    }
}
