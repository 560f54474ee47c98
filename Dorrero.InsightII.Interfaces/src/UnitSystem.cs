/*
 * Unit systems, Metric at 0 and Imperial at 1, the default being Metric.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum UnitSystem {Metric,Imperial}
}
