/*
 * Holds compile-time constants: five location values, four of them 3 and one 2, and three data
 * length limits, the byte one at its maximum of 255.
 */
namespace Dorrero.InsightII.CommunicationManager
{
    public class Constants
    {
        public const int BLOCK_LOCATION = 3;
        public const byte DATA_LENGTH = 255;
        public const int DATA_LENGTH_FIRMWARE = 2048;
        public const int DATA_LENGTH_WRITE_OBJECT = 300;
        public const int FUNCTION_CODE_LOCATION = 2;
        public const int INDEX_LOCATION = 3;
        public const int RELATED_FUNCTION_LOCATION = 3;
        public const int SCALE_LOCATION = 3;
    }
}
