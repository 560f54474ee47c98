/*
 * Update targets: a single Parameter at 0 or a ParameterGroup at 1.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum TargetType
    {
        Parameter = 0,
        ParameterGroup
    }
}
