/*
 * Holds plain data carriers for data-log parsing: module and field identifiers in raw and numeric
 * form with their payload bytes, and a header entry whose module ID, start pointer and length stay
 * as raw byte arrays.
 */
using System;
using Dorrero.InsightII.Utilities;


namespace Dorrero.InsightII.ConfigurationManager
{
    internal class ModuleRawDataWrapper
    {
        public UInt16 ModuleID { get; set; }
        public byte[] ModuleIDRawLevel { get; set; }
        public byte[] ModuleRawData { get; set; }
    }

    internal class FieldRawDataWrapper
    {
        public byte[] FieldIDRawLevel { get; set; }
        public UInt16 FieldID { get; set; }
        public byte[] FieldRawData { get; set; }
        public int NoBytes { get; set; }
        public int NoOfRecords { get; set; }
    }

    public struct DataloggerHeaderEntry
    {
        public byte[] ModuleID;
        public byte[] StartPntr;
        public byte[] Length;
    }
}
