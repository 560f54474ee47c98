/*
 * Data types a value can be declared as, numbered from Boolean at 0 to UnSignedLong at 10.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public enum DataTypeDefinition
    {
        Boolean	= 0,
        String,
        Byte,
        UnSignedByte,
        Short,
        UnSignedShort,
        Integer,
        UnSignedInteger,
        HexString,
        Long,
        UnSignedLong
    }
}
