using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Identifies a data log module that could not be found, by its ID.
    /// </summary>
    [Serializable()]
    public class DataLogModuleNotFoundException : System.Exception
    {
        /// <summary>
        /// No message is given here, so ModuleID carries the whole detail.
        /// </summary>
        public DataLogModuleNotFoundException(int moduleID)
        {
            ModuleID = moduleID;
        }

        public DataLogModuleNotFoundException(string message, int moduleID) : base(message)
        {
            ModuleID = moduleID;
        }

        public DataLogModuleNotFoundException(string message, int moduleID, System.Exception inner) : base(message, inner)
        {
            ModuleID = moduleID;
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected DataLogModuleNotFoundException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            ModuleID = info.GetInt32("ModuleID");
        }

        /// <summary>
        /// ModuleID is written to SerializationInfo, so it survives remoting.
        /// </summary>
        public int ModuleID { get; private set; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ModuleID", ModuleID);
        }
    }
}
