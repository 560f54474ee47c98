/*
 * Keeps one module's data blocks in two forms: a list in insertion order, used for enumeration and
 * the read-only view, and a dictionary keyed by block ID, used by the indexer. The constructor
 * reads the module ID and version as UInt16 values from offset 0 of the given byte arrays. Blocks
 * can be added only through the internal add methods, which update both structures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorrero.InsightII.Utilities;
using System.Collections.ObjectModel;
using System.Collections;

namespace Dorrero.InsightII.ConfigurationManager
{
  public class Module :IEnumerable<DataBlock>
  {
    #region members
    /// <summary>
    /// Keeps every block added, including repeats of an ID.
    /// </summary>
    private List<DataBlock> _dataBlocksList = new List<DataBlock>();
    /// <summary>
    /// Holds one block per ID, so it can hold fewer entries than the list.
    /// </summary>
    private Dictionary<UInt16, DataBlock> _dataBlocksMap = new Dictionary<ushort, DataBlock>();

    #endregion members
    
    #region constructor
    public Module(byte[] moduleID, byte[] moduleVersion)
    {
      ID = CustomBitConverter.ToUInt16(moduleID, 0);
      ModuleVersion = CustomBitConverter.ToUInt16(moduleVersion, 0);
    }
    #endregion constructor

    #region accessors

    public UInt16 ID { get; private set; }

    public UInt16 ModuleVersion { get; private set; }

    public ReadOnlyCollection<DataBlock> DataBlocks
    {
      get
      {
        LogWriter.Write(LogWriter.Level.DEBUG, "Module - DataBlocks");
        return _dataBlocksList.AsReadOnly();
      }
    }

    public DataBlock this[UInt16 dataBlockID]
    {
      get 
      {
        LogWriter.Write(LogWriter.Level.DEBUG, "IN: Module - Indexer");
        DataBlock dataBlock = null; 
        // An unknown ID leaves dataBlock null, so the indexer returns null rather than throwing.
        _dataBlocksMap.TryGetValue(dataBlockID, out dataBlock);
        LogWriter.Write(LogWriter.Level.DEBUG, "Out: Module - Indexer");
        return dataBlock;
      }
    }
    #endregion accessors

    #region methods
  
    internal void AddDataBlock(DataBlock dataBlock)
    {
        LogWriter.Write(LogWriter.Level.DEBUG, "IN: Module - AddDataBlock");
        _dataBlocksList.Add(dataBlock);
        // Assigning by key lets a later block with the same ID replace the earlier one in the map,
        // while both stay in the list.
        _dataBlocksMap[dataBlock.ID] = dataBlock;
        LogWriter.Write(LogWriter.Level.DEBUG, "Out: Module - AddDataBlock");
    }

    internal void AddDataBlocksRange(ICollection<DataBlock> dataBlocksRange)
    {
        LogWriter.Write(LogWriter.Level.DEBUG, "IN: Module - AddDataBlocksRange");
        _dataBlocksList.AddRange(dataBlocksRange.ToArray());
        // Rebuilds the map from the whole list; ToDictionary throws if any two listed blocks share
        // an ID, and by then the list has already been extended.
        _dataBlocksMap = _dataBlocksList.ToDictionary(pKey => pKey.ID);
        LogWriter.Write(LogWriter.Level.DEBUG, "Out: Module - AddDataBlocksRange");
    }
   
    #endregion methods

    #region IEnumerable<DataBlock> Members

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return _dataBlocksList.GetEnumerator();
    }

    public IEnumerator<DataBlock> GetEnumerator()
    {
        return _dataBlocksList.GetEnumerator();
    }

    #endregion
  }
}
