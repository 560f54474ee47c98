/*
 * Declares the contract a configuration client exposes for reading, saving and uploading actuator
 * configuration, data-log blocks and dynamic index data. It also declares an equality comparer
 * that matches byte arrays by content, so they can serve as dictionary or set keys, and an enum
 * naming output formats. The interface holds only signatures, so what each call does and the order
 * calls need rest with its implementations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dorrero.InsightII.ConfigurationManager
{
    internal class ByteArrayComparer : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] left, byte[] right)
        {
            // When either side is null the arrays count as equal only if both are null; returning
            // here also keeps the Length checks below from touching a null array.
            if (left == null || right == null)
            {
                return left == right;
            }
            if (left.Length != right.Length)
            {
                return false;
            }
            // Both lengths are known to match here, so one index walks both arrays, and the first
            // differing byte ends the comparison.
            for (int i = 0; i < left.Length; i++)
            {
                if (left[i] != right[i])
                {
                    return false;
                }
            }
            return true;
        }
        public int GetHashCode(byte[] key)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            // The hash is the plain sum of the bytes and ignores their order: {1, 2} and {2, 1}
            // both give 3 and share a bucket, and Equals then tells them apart. Unlike Equals, a
            // null key throws instead of being handled.
            int sum = 0;
            foreach (byte cur in key)
                sum += cur;
            return sum;
        }

    }

    public interface IConfigurationClient
    {

        #region Properties
        Dorrero.InsightII.ConfigurationManager.ConfigDataProvider Configurations
        { get; }
        #endregion

        #region Public Methods

        byte[] GetRawIQ2Configurations(string uniqueIQ2FileId);

        void SaveConfiguration(string acfFileName);

        void SaveConfiguration(string fileName, byte[] rawData, BSTFile bstFile, IQ2FormatterType targetFormat);

        void SaveConfiguration(string acfFileName,
            System.Collections.ObjectModel.ReadOnlyCollection<IndexMetaData> dynamicIndexMetadata,
            Interfaces.ADFMetaData adfMetadata);

        void UploadConfiguration(Dorrero.InsightII.ConfigurationManager.ConfigDataProvider configDataProvider,
            Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnly_Dynamic_File_Object_Index,
            System.Collections.ObjectModel.ReadOnlyCollection<ushort> selectedAssetIDs, Interfaces.ADFMetaData adfMetaData);

        /// <summary>
        /// Uploads the configuration - Doesn't overwrite the language read out from the actuator
        /// </summary>
        /// <param name="configDataProvider"></param>
        void UploadConfiguration(Dorrero.InsightII.ConfigurationManager.ConfigDataProvider configDataProvider);

        void UploadConfigurationAndCalibration(Dorrero.InsightII.ConfigurationManager.ConfigDataProvider configDataProvider);

        void UploadConfigurationAndCalibration(Dorrero.InsightII.ConfigurationManager.ConfigDataProvider configDataProvider,
            Dictionary<ushort, Dictionary<ushort, List<ushort>>> readOnly_Dynamic_File_Object_Index,
            System.Collections.ObjectModel.ReadOnlyCollection<ushort> selectedAssetIDs, Interfaces.ADFMetaData adfMetadata);

        /// <summary>
        /// The index length is an int here, while executeActionCommand below takes its index length
        /// as a single byte.
        /// </summary>
        byte[] GetRawDynamicIndexData(ushort objectID, ushort indexID, int indexLength);

        bool UploadLanguageFileToActuator(ushort objectID, string filePath);

        void Remove();

        #endregion

        ConfigurationHeader GetConfigHeader();

        System.Collections.Generic.List<ushort> GetAvaliableAssetIDs();

        System.Collections.Generic.List<ushort> GetAvaliableAssetIDs(Interfaces.ADFMetaData adfMetaData);

        byte[] GetAvailableDataBlockIDs();

        byte[] GetDataLogBlock(byte blockID);

        byte[] GetFieldData(string fieldID);

        /// <summary>
        /// Unlike the ushort object IDs used elsewhere, the object ID here is a byte array, and
        /// index and length are single bytes, so an index length above 255 cannot be passed.
        /// </summary>
        void executeActionCommand(byte[] objectID, byte indexID, byte indexLength, byte[] indexData);

        DataLoggerDataProvider GetDataLoggerConfig(UInt16 dataLoggerFileID, ushort assetID);

        void UpdateConfiguration(System.Collections.ObjectModel.ReadOnlyCollection<IndexMetaData> indexCollection);

        /// <summary>
        /// Gets the configuration header from the actuator
        /// </summary>
        ConfigurationHeader GetConfigHeaderinBootLoadeMode();
    }

    /// <summary>
    /// Selects the target format for the SaveConfiguration overload that takes raw data and a
    /// BSTFile; NotSpecified leaves the choice open beside the two formatters.
    /// </summary>
    public enum IQ2FormatterType
    {
        Insight1_Formatter,
        Insight2_Formatter,
        NotSpecified
    }
}
