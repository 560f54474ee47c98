using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Carries the name of the file that failed schema validation.
    /// </summary>
    [Serializable]
    public class SchemaValidationFailedException : System.Exception
    {
        /// <summary>
        /// No message is passed here, so callers should read FileName for the detail.
        /// </summary>
        public SchemaValidationFailedException(string fileName)
            : base()
        {
            FileName = fileName;
        }

        public SchemaValidationFailedException(string message, string fileName) : base(message)
        {
            FileName = fileName;
        }

        public SchemaValidationFailedException(string message, string fileName, System.Exception inner) : base(message, inner)
        {
            FileName = fileName;
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected SchemaValidationFailedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            FileName = info.GetString("FileName");
        }

        /// <summary>
        /// FileName is a plain auto property and is written into SerializationInfo, so it
        /// survives remoting deserialization.
        /// </summary>
        public string FileName { get; set; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("FileName", FileName);
        }
    }
}
