/*
 * Counters for a firmware upload: messages handled, bytes done and total bytes. All three can be
 * set after construction. The class is the argument type of OnCmdProgress and is also carried
 * inside FirmwareUpdateProgressEventArgs.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public class FwUpdateDialogProgressState : EventArgs
    {
        /// <summary>
        /// The parameter order is message count, bytes, then total, which differs from the order
        /// the properties are declared in.
        /// </summary>
        public FwUpdateDialogProgressState(int msgCount, int bytesCount, int totalBytesCount)
        {
            this._msgCount = msgCount;
            this._bytesCount = bytesCount;
            this._totalBytesCount = totalBytesCount;
        }

        private Int32 _bytesCount;
        public Int32 Bytes
        {
            get { return this._bytesCount; }
            set { this._bytesCount = value; }
        }

        /// <summary>
        /// No percentage is computed here. For example, 512 of 2048 bytes is 25%, and a caller
        /// dividing by TotalBytes must handle 0.
        /// </summary>
        private Int32 _totalBytesCount;
        public Int32 TotalBytes
        {
            get { return this._totalBytesCount; }
            set { this._totalBytesCount = value; }
        }

        private Int32 _msgCount;
        public Int32 MsgCount
        {
            get { return this._msgCount; }
            set { this._msgCount = value; }
        }
    }
}
