/*
 * Exception whose Message is exactly the string passed to its constructor.
 */
using System;

namespace Dorrero.InsightII.FirmwareManager
{
	public class FirmwareAuthenticationException : Exception
	{
        public FirmwareAuthenticationException(string strErrorMessage)
        {
            _errMessage = strErrorMessage;
        }
        private string _errMessage;
        /// <summary>
        /// Overrides the base message, which the constructor leaves at its default.
        /// </summary>
        public override string Message {
            get {
                return _errMessage;
            }
        }
    }
}
