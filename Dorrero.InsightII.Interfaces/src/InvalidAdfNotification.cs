/*
 * Pairs a file name with the reason it failed. Both are set only in the constructor.
 */
namespace Dorrero.InsightII.Interfaces
{
    public class InvalidAdfNotification
    {
        public InvalidAdfNotification(string adfFileName, string reasonForFailure)
        {
            this.FileName = adfFileName;
            this.Reason = reasonForFailure;
        }

        public string FileName { get; private set; }
        public string Reason { get; private set; }
    }
}
