/*
 * Outcome of a connect or disconnect. FAILED is 0, so a default value reads as failure.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum ConnectionResult
    {
        FAILED = 0,
        SUCCESS,
    }
}
