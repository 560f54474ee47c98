/*
 * Exception whose Message is the constructor's string, stored unchanged in _errMessage.
 */
using System;

namespace Dorrero.InsightII.FirmwareManager
{
	public class FirmwareKnobException : Exception
	{
        public FirmwareKnobException(string strErrorMessage)
        {
            _errMessage = strErrorMessage;
        }
        private string _errMessage;
        /// <summary>
        /// A null argument comes back here as null.
        /// </summary>
        public override string Message {
            get {
                return _errMessage;
            }
        }
    }
}
