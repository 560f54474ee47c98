/*
 * Carries the inputs of a data log query to event handlers: a model creation mode, its string
 * parameters and a data logger file ID, all fixed at construction, plus a provider that can be
 * assigned afterwards.
 */
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.Interfaces;
using System;

namespace Dorrero.InsightII.DataClient.EventArguments
{
    public class DataLogQueryEventArgs : EventArgs
    {
        public DataLogQueryEventArgs(ModelCreationMode creationMode, string[] creationParams, int dataLoggerFileID)
        {
            ConfigModelCreationMode = creationMode;
            ConfigCreationParams = creationParams;
            DataLoggerFileID = dataLoggerFileID;
        }

        public string[] ConfigCreationParams { get; private set; }
        public ModelCreationMode ConfigModelCreationMode { get; private set; }
        public int DataLoggerFileID { get; private set; }
        public  DataLoggerDataProvider DataLogInfoProvider { get; set; }
        /// <summary>
        /// One shared instance with mode None, null parameters and ID 0; a provider assigned to it
        /// is seen by every holder.
        /// </summary>
        public static readonly DataLogQueryEventArgs Empty = new DataLogQueryEventArgs(ModelCreationMode.None, null, 0);
    }
}
