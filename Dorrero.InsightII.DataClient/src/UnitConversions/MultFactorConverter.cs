/*
 * Scales a float by ConversionFactor in Convert and divides it back out in Reverse.
 */
namespace Dorrero.InsightII.DataClient.UnitConversions
{
    using Dorrero.InsightII.Interfaces;

    internal class MultFactorConverter : IUnitConverter
    {
        public float ConversionFactor
        {
            get;
            internal set;
        }

        public float Convert(float inputValue)
        {
            return (ConversionFactor * inputValue);
        }

        public float Reverse(float convertValue)
        {
            // Example: factor 4 turns 10 into 2.5; a zero factor gives an infinite or NaN result.
            return ((1f / ConversionFactor) * convertValue);
        }
    }
}
