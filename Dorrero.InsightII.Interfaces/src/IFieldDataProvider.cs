/*
 * Supplies raw byte arrays for a module and block, or all of a module's blocks keyed by block ID,
 * plus the device tick and machine times.
 */
using System;
using System.Collections.Generic;

namespace Dorrero.InsightII.Interfaces
{
    public interface IFieldDataProvider
    {
        List<byte[]> GetFieldData(UInt16 moduleID, UInt16 blockID);
        Dictionary<UInt16, List<byte[]>> GetFieldDataDictionary(UInt16 moduleID);
        UInt32 DeviceTickTime { get; }
        DateTime MachineTime { get; }
    }
}
