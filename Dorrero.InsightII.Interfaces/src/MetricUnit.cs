/*
 * Metric units numbered 0 to 11, with None at 12 for a value that has no unit.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum MetricUnit
    {
        Millimetre = 0,
        Centimetre,
        Meter,
        DegreeCelsius,
        NewtonMeter,
        Newton,
        Kilogram,
        Bar,
        LitrePerHour,
        LitrePerMinute,
        MillimetrePerSecond,
        MeterPerSecond,
        None,
    }
}
