/*
 * Four node levels, Level_1 at 0 through Level_4 at 3.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum NodeLevel {Level_1=0,Level_2,Level_3,Level_4}
}
