using System;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// The outcome of a worker form's operation: its result, or null and the error text.
    /// </summary>
    public class AsyncOperationEventArgs : EventArgs
    {
        public AsyncOperationEventArgs(object result, string errorString)
        {
            Result = result;
            ErrorString = errorString;
        }

        public object Result { get; private set; }

        public string ErrorString { get; private set; }
    }
}
