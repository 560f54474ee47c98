/*
 * Callback for a change to a named index value, with its IDs and the new value.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    public interface IIndexDataObserver
    {
        void OnIndexValueChanged(string indexName, byte indexID, UInt16 objectID, object newValue);
    }
}
