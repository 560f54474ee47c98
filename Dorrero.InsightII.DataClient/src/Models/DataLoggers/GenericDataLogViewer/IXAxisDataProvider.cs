/*
 * Declares a contract through which an implementer reports its x-axis data provider type.
 */
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.Models.DataLoggers.GenericDataLogViewer
{
    public interface IXAxisDataProvider
    {
        AxisDataProviderType DataProviderType { get; }
    }
}
