/*
 * Lists the two kinds of axis data provider: field based and incremental.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum AxisDataProviderType
    {
        FieldBased,
        Incremental
    }
}
