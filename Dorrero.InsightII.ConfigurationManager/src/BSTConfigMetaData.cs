/*
 * Keeps a device type and a list of BST file entries for it, and gives callers a read-only view of
 * that list. Entries are added and removed only from within the assembly, and removing one also
 * calls Remove on its ConfigClient.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class BSTConfigMetaData
    {
        byte _deviceType;
        public byte DeviceType
        {
            get { return _deviceType; }
        }

        List<BSTFileInfo> _availableFileList = new List<Dorrero.InsightII.ConfigurationManager.BSTFileInfo>();

        public BSTConfigMetaData(byte byteDeviceType)
        {
            _deviceType = byteDeviceType;
        }

        public ReadOnlyCollection<BSTFileInfo> FileInfoList
        {
            get
            {
                // The view wraps the live list, so later adds and removes show through it.
                return _availableFileList.AsReadOnly();
            }
        }

        internal void AddBSTFileInfo(BSTFileInfo bstFileInfo)
		{
			LogWriter.Write(LogWriter.Level.Verbose, "IN: BSTConfigMetaData - AddBSTFileInfo");

            _availableFileList.Add(bstFileInfo);
		
			LogWriter.Write(LogWriter.Level.Verbose, "Out: BSTConfigMetaData - AddBSTFileInfo");
		}

        internal void RemoveBSTFileInfo(BSTFileInfo bstFileInfo)
        {
            // If this call throws, the entry is not removed from the list.
            bstFileInfo.ConfigClient.Remove();

            // Removes only the first matching entry, and does nothing if the entry is absent.
            _availableFileList.Remove(bstFileInfo);
        }
    }
}
