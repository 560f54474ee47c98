/*
 * Imperial units numbered 0 to 11, with None at 12 for a value that has no unit.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum ImperialUnit
    {
        PoundPerSqInch = 0,
        CM_Inch,
        DegreeFahrenheit,
        Pound,
        GallonPerHour,
        GallonPerMin,
        Foot,
        MET_InchPerSec,
        MM_Inch,
        MM_InchPerSec,
        PoundForce,
        InchPoundForce,
        None,
    }
}
