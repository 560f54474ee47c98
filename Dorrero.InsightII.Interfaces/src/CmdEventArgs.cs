/*
 * Event data that reports how a command ended, carrying some mix of a CmdResult, an ErrorCode,
 * error text and an exception. Each constructor fills only some of these fields. The rest keep
 * their defaults: null for the text and the exception, and 0 for the enums, which is
 * CmdResult.Success and ErrorCode.OK_ERR_CODE. The values cannot change after construction, and
 * handlers get them through the OnCmdComplete delegate.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public class CmdEventArgs : EventArgs
    {
        public CmdEventArgs(CmdResult cmdResult, ErrorCode resultCode, string errorText)
        {
            this._cmdResult = cmdResult;
            this._resultCode = resultCode;
            this._errorText = errorText;
        }

        /// <summary>
        /// Result stays 0, that is CmdResult.Success, and ErrorCode stays OK_ERR_CODE, so only the
        /// exception and the text mark this as a failure.
        /// </summary>
        public CmdEventArgs(Exception ex, string errorText)
        {
            this._innerException = ex;
            this._errorText = errorText;
        }

        /// <summary>
        /// ErrorCode stays OK_ERR_CODE and errorText stays null here.
        /// </summary>
        public CmdEventArgs(CmdResult cmdResult, Exception ex)
        {
            this._innerException = ex;
            this._cmdResult = cmdResult;
        }

        public CmdEventArgs(CmdResult cmdResult, ErrorCode resultCode)
        {
            this._cmdResult = cmdResult;
            this._resultCode = resultCode;
            this._errorText = null;
        }

        public ErrorCode ErrorCode
        {
            get { return this._resultCode; }
        }
        
        private CmdResult _cmdResult;
        public CmdResult Result
        {
            get { return this._cmdResult; }
        }

        private ErrorCode _resultCode;
           
        private string _errorText;
        public string errorText
        {
	        get { return this._errorText;}         
        }

        private Exception _innerException;
        public Exception innerException
        {
	        get { return this._innerException;}           
        }

    }
}
