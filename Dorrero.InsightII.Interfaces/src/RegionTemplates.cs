/*
 * A class with no members. It has no access modifier, so it is internal to this assembly.
 */
namespace Dorrero.InsightII.Interfaces
{
    class RegionTemplates
    {
    }
}
