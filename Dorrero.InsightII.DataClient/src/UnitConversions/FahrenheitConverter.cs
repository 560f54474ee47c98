/*
 * Maps a value onto the Fahrenheit scale with x * 9 / 5 + 32, and Reverse inverts it.
 */
namespace Dorrero.InsightII.DataClient.UnitConversions
{
    using Dorrero.InsightII.Interfaces;

    internal class FahrenheitConverter : IUnitConverter
    {
        public float Convert(float inputValue)
        {
            // Example: 100 gives 212.
            return (((inputValue * 9f) / 5f) + 32f);
        }

        public float Reverse(float convertValue)
        {
            return (((convertValue - 32f) * 5f) / 9f);
        }
    }
}
