/*
 * An exception for a data logger field that was not found, identified by a field ID and a module
 * ID. Every constructor sets both IDs. Serialization writes them under "FieldID" and "ModuleID"
 * and reads them back with GetInt32, so a missing key makes deserialization throw.
 */
using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    [Serializable()]
    public class DataLoggerFieldNotFoundException : System.Exception
    {
        /// <summary>
        /// This constructor passes no message, so the base Exception supplies its default message.
        /// </summary>
        public DataLoggerFieldNotFoundException(int fieldID, int moduleID)
        {
            FieldID = fieldID;
            ModuleID = moduleID;
        }

        public DataLoggerFieldNotFoundException(string message, int fieldID, int moduleID) : base(message)
        {
            FieldID = fieldID;
            ModuleID = moduleID;
        }

        public DataLoggerFieldNotFoundException(string message, int fieldID, int moduleID, System.Exception inner) : base(message, inner)
        {
            FieldID = fieldID;
            ModuleID = moduleID;
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected DataLoggerFieldNotFoundException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The lookup is by name, so the order here need not match the order of the AddValue
            // calls, but the names must match exactly.
            FieldID = info.GetInt32("FieldID");
            ModuleID = info.GetInt32("ModuleID");
        }

        /// <summary>
        /// FieldID and ModuleID are serialized, so both survive remoting deserialization.
        /// </summary>
        public int FieldID { get; private set; }
        public int ModuleID { get; private set; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // The base call writes the message and inner exception before the two IDs are added.
            base.GetObjectData(info, context);
            info.AddValue("FieldID", FieldID);
            info.AddValue("ModuleID", ModuleID);
        }
    }
}
