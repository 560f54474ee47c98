/*
 * Exception for an invalid firmware file, whose Message returns exactly the constructor's string.
 */
using System;

namespace Dorrero.InsightII.FirmwareManager
{
	public class FirmwareFileInvalidException : Exception
	{
        public FirmwareFileInvalidException(string strErrorMessage)
        {
            _errMessage = strErrorMessage;
        }
        private string _errMessage;
        /// <summary>
        /// Returned in place of the base default message.
        /// </summary>
        public override string Message {
            get {
                return _errMessage;
            }
        }
    }
}
