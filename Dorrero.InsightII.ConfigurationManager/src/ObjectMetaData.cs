/*
 * Holds the index metadata entries of one object in two forms: a list in insertion order, used for
 * enumeration and the read-only IndexCollection, and a dictionary keyed by the byte index ID, used
 * by the indexer. The constructor reads the object ID as a UInt16 from offset 0 of the given
 * bytes. IsUnUsed starts false and can be set by any caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Collections.ObjectModel;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
  public sealed class ObjectMetaData :IEnumerable<IndexMetaData>
  {
    #region members
    private List<IndexMetaData> _indicesList = new List<IndexMetaData>();
    /// <summary>
    /// Holds one entry per index ID, while the list keeps every entry added.
    /// </summary>
    private Dictionary<byte, IndexMetaData> _indicesMap = new Dictionary<byte, IndexMetaData>();
    #endregion members

    #region constructor
    public ObjectMetaData(byte[] objectID)
    {
        ID = CustomBitConverter.ToUInt16(objectID, 0);
        IsUnUsed = false;
    }
    #endregion constructor

    #region accessors
    public UInt16 ID { get; private set; }
    
    public ReadOnlyCollection<IndexMetaData> IndexCollection 
    {
       get { return _indicesList.AsReadOnly(); }
    }

    public bool IsUnUsed { get; set; }

    public IndexMetaData this[byte indexID]
    {
      get
      {
        LogWriter.Write(LogWriter.Level.DEBUG, "IN: ObjectMetaData - Indexer");
        IndexMetaData indexMetaDataItem = null;
        // An unknown index ID leaves the result null, so callers must check for null rather than
        // expect an exception.
        _indicesMap.TryGetValue(indexID, out indexMetaDataItem);
        LogWriter.Write(LogWriter.Level.DEBUG, "Out: ObjectMetaData - Indexer");
        return indexMetaDataItem;
      }
    }
    #endregion accessors

    #region methods

    internal void AddIndexMetaData(IndexMetaData indexMetaData)
    {
        LogWriter.Write(LogWriter.Level.DEBUG, "IN: ObjectMetaData - AddIndexMetaData");
        _indicesList.Add(indexMetaData);
        // Assigning by key lets a later entry with the same ID replace the earlier one in the map,
        // while both remain in the list and in enumeration.
        _indicesMap[indexMetaData.ID] = indexMetaData;
        LogWriter.Write(LogWriter.Level.DEBUG, "Out: ObjectMetaData - AddIndexMetaData");        
    }

    internal void AddIndexMetaDataRange(ICollection<IndexMetaData> indexMetaDataRange)
    {
        LogWriter.Write(LogWriter.Level.DEBUG, "IN: ObjectMetaData - AddIndexMetaDataRange");        
        _indicesList.AddRange(indexMetaDataRange.ToArray());
        // Rebuilds the whole map from the list; ToDictionary throws when two listed entries share
        // an ID, after the list has already been extended.
        _indicesMap = _indicesList.ToDictionary(pKey => pKey.ID);
        LogWriter.Write(LogWriter.Level.DEBUG, "Out: ObjectMetaData - AddIndexMetaDataRange");        
    }

    #endregion methods

    #region IEnumerable<IndexMetaData> Members

    public IEnumerator<IndexMetaData> GetEnumerator()
    {
        return _indicesList.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Returns the same list enumerator as the generic version, so both enumerate in insertion
    /// order.
    /// </summary>
    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return _indicesList.GetEnumerator();
    }
    #endregion
  }

}
