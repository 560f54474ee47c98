/*
 * An exception for a failed command that can carry a CmdResult, an ErrorCode, or both. Each
 * constructor sets at most one of the two, and the other keeps its default of 0 (Success or
 * OK_ERR_CODE). GetObjectData writes both values under the names "CommandResult" and "Error", and
 * the protected constructor reads them back under the same names, so they survive serialization.
 */
using System;
using System.Linq;

namespace Dorrero.InsightII.Interfaces
{
    [Serializable()]
    public class CommandFailedException : System.Exception
    {
        public CmdResult CommandResult { get; private set; }
        public ErrorCode Error { get; private set; }

        public CommandFailedException() : base()
        {
        }

        public CommandFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Error is left at OK_ERR_CODE, so only CommandResult describes the failure.
        /// </summary>
        public CommandFailedException(string message, CmdResult cmdResult) : base(message)
        {
            this.CommandResult = cmdResult;
        }

        public CommandFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// CommandResult is left at 0, CmdResult.Success, even though this marks a failure.
        /// </summary>
        public CommandFailedException(string message, ErrorCode errorCode) : base(message)
        {
            this.Error = errorCode;
        }
     

        public CommandFailedException(string message, CmdResult cmdResult,  System.Exception inner) : base(message, inner)
        {
            this.CommandResult = cmdResult;
        }


        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected CommandFailedException(System.Runtime.Serialization.SerializationInfo info,
           System.Runtime.Serialization.StreamingContext context)
           : base(info, context)
        {
            // These key names must match the ones in GetObjectData, because
            // SerializationInfo.GetValue throws SerializationException for a name it lacks.
            CommandResult = (CmdResult)info.GetValue("CommandResult", typeof(CmdResult));
            Error = (ErrorCode)info.GetValue("Error", typeof(ErrorCode));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // The base call comes first, so the message and inner exception are stored along with
            // the two extra values.
            base.GetObjectData(info, context);
            info.AddValue("CommandResult", CommandResult);
            info.AddValue("Error", Error);
        }
    }
}
