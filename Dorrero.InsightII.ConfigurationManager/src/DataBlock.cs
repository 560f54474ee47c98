/*
 * Pairs a data block ID, read from offset 0 of its byte array by CustomBitConverter, with its rows
 * of raw bytes.
 */
using System;
using System.Collections.Generic;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class DataBlock
    {
        private List<byte[]> _rowDataList;

        public DataBlock(byte[] dataBlockID, List<byte[]> rowDataList)
        {
            ID = CustomBitConverter.ToUInt16(dataBlockID, 0);
            // The caller's list is stored by reference and returned as-is by RowDataList, so
            // changes made on either side are shared.
            _rowDataList = rowDataList;
        }

        public UInt16 ID { get; private set; }

        public List<byte[]> RowDataList
        {
            get
            {
                return _rowDataList;
            }
        }
    }
}
