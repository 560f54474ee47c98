/*
 * A view of one index that is fed raw bytes and identified by index and object ID.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public interface IIndexDataView
    {
        void SetValue(byte[] rawData);
        bool IsDynamic { get;}
        byte ID { get; }
        UInt16 ObjectID { get; }
    };
}
