/*
 * Login levels as single-bit flags from 1 to 16, so they combine; User | Administrator is 10. The
 * Description attributes give display names, and there is no zero member.
 */
using System;
using System.ComponentModel;

namespace Dorrero.InsightII.Interfaces
{   
    [Flags]
    public enum LoginLevel
    {
        [Description("Viewer")]
        Viewer = 1,
        [Description("User")]
        User = 2,
        [Description("Service_Engineer")]
        ServiceEngineer = 4,
        [Description("Administrator")]
        Administrator = 8,
        [Description("Dorrero_Engineer")]
        DorreroEngineer = 16
    }
}
