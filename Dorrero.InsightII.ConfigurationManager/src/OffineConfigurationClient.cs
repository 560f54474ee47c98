using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.IO;

using Dorrero.Resources;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Schema.ACFSchema;
using Dorrero.InsightII.Schema.DLFSchema;
using Dorrero.InsightII.Schema.ADFSchema;

namespace Dorrero.InsightII.ConfigurationManager
{
	/// <summary>
	/// OffineConfigurationClient class that implements IConfigurationClient interface. This class is responsible for retrieving and saving the configuration file
	/// in the offline configuration mode.
	/// </summary>
	/// <exclude />
	internal class OffineConfigurationClient : IConfigurationClient
	{
		#region Fields

		#region Private

		/// <summary>
		/// Configuration file name (file path is considered)
		/// </summary>
		private string _acfFileName = string.Empty;

		/// <summary>
		/// Data logger file name (file path is considered)
		/// </summary>
		private string _dlfFileName = string.Empty;

		/// <summary>
		/// Configuration data in memory
		/// </summary>
		private ActuatorConfigurationData _configurationData;

		/// <summary>
		/// Dictionary to map the configuration data with ConfigDataProvider
		/// </summary>
		private Dictionary<UInt16, Dictionary<UInt16, Dictionary<Byte, Index>>> _indexTraverseMap = new Dictionary<UInt16, Dictionary<UInt16, Dictionary<Byte, Index>>>();

		/// <summary>
		/// ConfigDataProvider object used to get/set the configuration data.
		/// </summary>
		private ConfigDataProvider _configDataProvider;

		/// <summary>
		/// Dictionary to hold the mapping of assetID vs Data Logger Data Provider.
		/// </summary>
		private Dictionary<UInt16, DataLoggerDataProvider> _mapAssetIdToDataLogger;

		#endregion

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the configuration source name
		/// </summary>
		public string ConfigurationSource
		{
			get { return _acfFileName; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// OffineConfigurationClient constructor.
		/// </summary>
		/// <param name="acfFileName">the configuration file name</param>
		internal OffineConfigurationClient(string acfFileName)
		{
			// A null or empty path is rejected here, so later file operations always get a
			// non-empty name; the path itself is not checked for existence until it is read or
			// saved.
			if (string.IsNullOrEmpty(acfFileName))
			{
				throw new ArgumentNullException("acfFileName");
			}
			_acfFileName = acfFileName;
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// This method will construct the data logger file name by searching all the dataloggers
		/// with the same file name except the timestamp field.
		/// The one with the latest timestamp will be selected.
		/// </summary>
		private void CreateDataLoggerFileName()
		{
			// Holds the best candidate so far; it stays null when no data logger file matches, and
			// _dlfFileName then keeps its previous value.
			FileInfo latestinfo = null;
			FileInfo acfInfo = new FileInfo(_acfFileName);
			DirectoryInfo directoryInfo = acfInfo.Directory;

			if (!directoryInfo.Exists)
			{
				String absolutePath = String.Format(CommonAppResources.INVALID_PATH, directoryInfo.FullName);
				throw new DataLogProviderCreationFailedException(string.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, absolutePath));
			}
			// Matches files named as the configuration file's base name, an underscore and a braced timestamp;
			// for "Valve.acf" the pattern is "Valve_{*}.dlf", so "Valve_{638000000000000000}.dlf"
			// matches.
			string searchPattern = string.Format("{0}_{{*}}.dlf", Path.GetFileNameWithoutExtension(acfInfo.Name));

			FileInfo[] filesSearched = directoryInfo.GetFiles(searchPattern);
			// Starting at DateTime.MinValue.Ticks (zero) means any positive timestamp wins the
			// first comparison; a file whose timestamp is zero is never selected.
			long minimumAllowablePreviousTimeStamp = DateTime.MinValue.Ticks;
			foreach (FileInfo dlfFile in filesSearched)
			{
				// The timestamp is the digits between the first '{' and the first '}' in the file
				// name. A name without braces, or with non-numeric text between them, makes
				// Substring or long.Parse throw and aborts the whole search.
				int startIndex = dlfFile.Name.IndexOf('{');
				int closeIndex = dlfFile.Name.IndexOf('}');
				long timeStamp = long.Parse(dlfFile.Name.Substring(startIndex + 1, closeIndex - startIndex - 1));
				// Strictly greater: when two files carry the same timestamp, the one enumerated
				// first is kept.
				if (minimumAllowablePreviousTimeStamp < timeStamp)
				{
					latestinfo = dlfFile;
					minimumAllowablePreviousTimeStamp = timeStamp;
				}
			}
			if (latestinfo != null)
			{
				_dlfFileName = latestinfo.FullName;
			}
		}

		#endregion

		#region IConfigurationClient Members

		/// <summary>
		/// Gets the configurations available in configuration file
		/// </summary>
		public ConfigDataProvider Configurations
		{
			get
			{
				try
				{
					LogWriter.Write(LogWriter.Level.EnterExit, string.Format("IN: OfflineConfigurationClient - GetConfiguration()"));
					// The provider is built once and cached; later calls return the same instance,
					// so edits made through UpdateConfiguration stay visible without reparsing the
					// file.
					if (_configDataProvider != null)
						return _configDataProvider;
					try
					{
						//  Get the raw data from corresponding ACF file.
						_configurationData = ACFDataProvider.GetConfigurationData(_acfFileName);

						// Parse the raw data into required usable object format i.e. ConfigDataProvider.
						ConfigDataProvider configDataProvider = new ConfigDataProvider(); 

						// Retrieving the device type and software version.
						configDataProvider.DeviceType = _configurationData.Header.DeviceTypeCode;
						configDataProvider.SWVersion = _configurationData.Header.SwVersion;

						// Items mixes identified files and unused files; any other item type is
						// skipped without error.
						for (int configDataIndex = 0; configDataIndex < _configurationData.Items.Length; configDataIndex++)
						{
							if (_configurationData.Items[configDataIndex] is ActuatorConfigurationDataFile)
							{
								// Processing the Identified Objects

								ActuatorConfigurationDataFile actuatorConfDataFile = (ActuatorConfigurationDataFile)_configurationData.Items[configDataIndex];
								// _indexTraverseMap mirrors the provider as file ID, then object
								// ID, then index ID, pointing at the schema Index objects so that
								// UpdateConfiguration writes straight into the data that gets
								// saved.
								ConfigFileMetaData fileMetaData = new ConfigFileMetaData(actuatorConfDataFile.FileID, actuatorConfDataFile.CalibrationFileID);

								// A file ID seen again reuses its existing entry, so objects of
								// both entries merge in the map, while the provider still receives
								// a separate ConfigFileMetaData for each.
								if (false == _indexTraverseMap.ContainsKey(fileMetaData.ID))
								{
									_indexTraverseMap[fileMetaData.ID] = new Dictionary<ushort, Dictionary<byte, Index>>();
								}

								// Retrieving the Objects.
								for (int fileObjectIndex = 0; fileObjectIndex < actuatorConfDataFile.Items.Length; fileObjectIndex++)
								{
									if (actuatorConfDataFile.Items[fileObjectIndex] is ActuatorConfigurationDataFileObject)
									{
										ActuatorConfigurationDataFileObject actuatorConfDataFileObject = (ActuatorConfigurationDataFileObject)actuatorConfDataFile.Items[fileObjectIndex];
										ObjectMetaData objectMetaData = new ObjectMetaData(actuatorConfDataFileObject.ObjectID);

										if (false == _indexTraverseMap[fileMetaData.ID].ContainsKey(objectMetaData.ID))
										{
											_indexTraverseMap[fileMetaData.ID][objectMetaData.ID] = new Dictionary<byte, Index>();
										}

										fileMetaData.AddObjectMetaData(objectMetaData);

										// Retrieving the indexes.
										foreach (Index index in actuatorConfDataFileObject.Indices.Items)
										{
											IndexMetaData indexMetaData = new IndexMetaData(actuatorConfDataFile.FileID, actuatorConfDataFileObject.ObjectID, index.IndexID, index.Value);
											objectMetaData.AddIndexMetaData(indexMetaData);

											//Saving Index in map
											_indexTraverseMap[fileMetaData.ID][objectMetaData.ID][indexMetaData.ID] = index;
										}
									}
									else if (actuatorConfDataFile.Items[fileObjectIndex] is UnusedObject)
									{
										UnusedObject adfObject = (UnusedObject)actuatorConfDataFile.Items[fileObjectIndex];
										ObjectMetaData objectMetaData = new ObjectMetaData(adfObject.ObjectID);

										if (false == _indexTraverseMap[fileMetaData.ID].ContainsKey(objectMetaData.ID))
										{
											_indexTraverseMap[fileMetaData.ID][objectMetaData.ID] = new Dictionary<byte, Index>();
										}

										fileMetaData.AddObjectMetaData(objectMetaData);

										// Retrieving the indexes.
										foreach (Index index in adfObject.Indices)
										{
											// Unlike identified objects, this IndexMetaData also
											// carries the calibration file ID.
											IndexMetaData indexMetaData = new IndexMetaData(actuatorConfDataFile.FileID, actuatorConfDataFile.CalibrationFileID, adfObject.ObjectID, index.IndexID, index.Value);
											objectMetaData.AddIndexMetaData(indexMetaData);

											//Saving Index in map
											_indexTraverseMap[fileMetaData.ID][objectMetaData.ID][indexMetaData.ID] = index;
										}
									}
								}

								configDataProvider.AddFileMetaData(fileMetaData);
							}
							else if (_configurationData.Items[configDataIndex] is ActuatorConfigurationDataUnusedFile)
							{
                                // Processing the Unidentified objects
								ActuatorConfigurationDataUnusedFile actuatorConfDataUnidentifiedObjFile = (ActuatorConfigurationDataUnusedFile)(_configurationData.Items[configDataIndex]);

								ConfigFileMetaData fileMetaData = new ConfigFileMetaData(actuatorConfDataUnidentifiedObjFile.FileID, actuatorConfDataUnidentifiedObjFile.CalibrationFileID);

								if (false == _indexTraverseMap.ContainsKey(fileMetaData.ID))
								{
									_indexTraverseMap[fileMetaData.ID] = new Dictionary<ushort, Dictionary<byte, Index>>();
								}

								//retrieves unidentified object
								foreach (UnusedObject adfObject in actuatorConfDataUnidentifiedObjFile.UnidentifiedObject)
								{
									ObjectMetaData objectMetaData = new ObjectMetaData(adfObject.ObjectID);

									if (false == _indexTraverseMap[fileMetaData.ID].ContainsKey(objectMetaData.ID))
									{
										_indexTraverseMap[fileMetaData.ID][objectMetaData.ID] = new Dictionary<byte, Index>();
									}

									fileMetaData.AddObjectMetaData(objectMetaData);

									//retrieves indices
									foreach (Index index in adfObject.Indices)
									{
										IndexMetaData indexMetaData = new IndexMetaData(actuatorConfDataUnidentifiedObjFile.FileID, adfObject.ObjectID, index.IndexID, index.Value);
										objectMetaData.AddIndexMetaData(indexMetaData);

										//Saving Index in map
										_indexTraverseMap[fileMetaData.ID][objectMetaData.ID][indexMetaData.ID] = index;
									}
								}
								configDataProvider.AddFileMetaData(fileMetaData);
							}
						}
						// The assignment caches the provider only after the whole file has been
						// processed; a failure partway leaves it null so the next access retries,
						// though entries already added to _indexTraverseMap remain.
						return _configDataProvider = configDataProvider;
					}
					catch (SchemaValidationFailedException schemaEx)
					{
						LogWriter.Write(LogWriter.Level.Critical, schemaEx.Message);
						// Assumes the schema exception always wraps an inner exception; without
						// one this line throws NullReferenceException instead of the intended
						// wrapped exception.
						LogWriter.Write(LogWriter.Level.Critical, schemaEx.InnerException.Message);
						throw new ConfigProviderCreationFailedException(string.Format(CommonAppResources.CONFIG_CREATION_FAILED, schemaEx.Message), schemaEx);
					}
					catch (Exception ex)
					{
						LogWriter.Write(ex);
						throw new Exception(string.Format(CommonAppResources.CONFIG_CREATION_FAILED, ex.Message), ex);
					}
				}
				finally
				{
					LogWriter.Write(LogWriter.Level.EnterExit, string.Format("Out: OfflineConfigurationClient - GetConfiguration()"));
				}
			}
		}

		/// <summary>
		/// Updates the configuration available in configuration file
		/// </summary>
		/// <param name="indexCollection">readonly collection of index meta data to update</param>
		public void UpdateConfiguration(ReadOnlyCollection<IndexMetaData> indexCollection)
		{
			if (indexCollection == null)
			{
				throw new ArgumentNullException("indexCollection");
			}

			try
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("IN: OfflineConfigurationClient - UpdateConfiguration(...)"));

				foreach (IndexMetaData indexMetaData in indexCollection)
				{
					//Update in this configuration data
					_indexTraverseMap[indexMetaData.FileID][indexMetaData.ObjectID][indexMetaData.ID].Value = indexMetaData.Value;

					//Update in configuration provider
					_configDataProvider[indexMetaData.FileID][indexMetaData.ObjectID][indexMetaData.ID].Value = indexMetaData.Value;
				}

				//Exception encountered later being thrown, in case the file itself does not exist.
				if (File.Exists(_acfFileName))
				{
					ACFDataProvider.SaveConfigurationData(_acfFileName, _configurationData);
				}
				else
				{
					throw new FileNotFoundException(string.Format(CommonAppResources.FILE_NOT_FOUND, _acfFileName));
				}
			}
			catch (UnauthorizedAccessException accessEx)
			{
				LogWriter.Write(LogWriter.Level.Critical, accessEx.Message);
				throw;
			}
			catch (FileNotFoundException)
			{
				throw;
			}

			catch (Exception ex)
			{
				LogWriter.Write(ex);
				throw;
			}
			finally
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("OUT: OfflineConfigurationClient - UpdateConfiguration(...)"));
			}
		}

		/// <summary>
		/// Saves the configuration to specified file
		/// </summary>
		/// <param name="acfFileName">file path where configuration data needs to be saved</param>
		public void SaveConfiguration(string acfFileName)
		{
			if (string.IsNullOrEmpty(acfFileName))
			{
				throw new ArgumentNullException("acfFileName");
			}
			try
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("IN: OffineConfigurationClient - SaveConfiguration()"));

				// Writes the in-memory data, including any updates, to the given path;
				// _acfFileName is not changed, so later updates still go to the original file.
				ACFDataProvider.SaveConfigurationData(acfFileName, _configurationData);
			}
			catch (UnauthorizedAccessException accessEx)
			{
				LogWriter.Write(LogWriter.Level.Critical, accessEx.Message);
				throw;
			}
			catch (Exception ex)
			{
				LogWriter.Write(ex);
				throw;
			}
			finally
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("OUT: OffineConfigurationClient - SaveConfiguration()"));
			}
		}

        /// <summary>
        /// An unimplemented upload method.
        /// </summary>
        /// <param name="configDataProvider"></param>
        /// <param name="readOnly_Dynamic_File_Object_Index"></param>
        /// <param name="selectedAssetIDs"></param>
        /// <param name="adfMetadata"></param>
		public void UploadConfiguration(ConfigDataProvider configDataProvider, 
            Dictionary<UInt16, Dictionary<UInt16, List<UInt16>>> readOnly_Dynamic_File_Object_Index,
			ReadOnlyCollection<UInt16> selectedAssetIDs, ADFMetaData adfMetadata)
		{
			throw new NotImplementedException("Upload functionality is not implemented in Offline mode.");
		}

        /// <summary>
        /// An unimplemented upload method
        /// </summary>
        /// <param name="configDataProvider"></param>
		public void UploadConfiguration(ConfigDataProvider configDataProvider)
		{
			throw new NotImplementedException("Upload functionality is not implemented in Offline mode.");
		}

		/// <summary>
		/// Gets the configuration header from configuration file
		/// </summary>
		/// <returns>Configuration header instance</returns>
		public ConfigurationHeader GetConfigHeader()
		{
			try
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("IN: OffineConfigurationClient - GetConfigHeader()"));

				// Extracts the configuration header from current configuration file.
				Header acfHeader = ACFDataProvider.GetHeaderData(_acfFileName);

				// Converts the header to usable format.
				ConfigurationHeader configurationHeader = new ConfigurationHeader();
				configurationHeader.DeviceType = acfHeader.DeviceTypeCode;
				// The device type and software version are copied into the returned header.
				configurationHeader.SwVersion = acfHeader.SwVersion;

				return configurationHeader ;
			}
			catch (SchemaValidationFailedException schemaEx)
			{
				LogWriter.Write(LogWriter.Level.Critical, schemaEx.Message);
				LogWriter.Write(LogWriter.Level.Critical, schemaEx.InnerException.Message);
				throw;
			}
			catch (Exception ex)
			{
				LogWriter.Write(ex);
				throw new Exception(string.Format(CommonAppResources.CONFIG_HEADER_RETREIVE_FAILED, ex.Message), ex);
			}
			finally
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("OUT: OffineConfigurationClient - GetConfigHeader()"));
			}
		}

        /// <summary>
        /// Get the data logger configuration for a particular assetID.
        /// </summary>
        /// <param name="dataLoggerFileID">Data Logger File ID</param>
        /// <param name="assetID">Asset ID value</param>
        /// <returns>Instance of DataLoggerDataProvider</returns>
		public DataLoggerDataProvider GetDataLoggerConfig(UInt16 dataLoggerFileID, UInt16 assetID)
		{
			try
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("IN: OfflineConfigurationClient - GetDataLoggerConfig()"));
				// The data logger map is built once per client on first call; later calls with any
				// asset ID use it, and a newer data log file written afterwards is not picked up.
				if (_mapAssetIdToDataLogger == null)
				{
					this.CreateDataLoggerFileName();
					// When no matching file was found, _dlfFileName is still empty and File.Exists
					// returns false, which yields the not-present error.
					if (!File.Exists(_dlfFileName))
					{
						throw new DataLogProviderCreationFailedException(CommonAppResources.DLF_FILE_NOT_PRESENT);
					}
					AssetDataLoggers assetDataLoggers = DLFDataProvider.GetDataLoggerData(_dlfFileName);
					_mapAssetIdToDataLogger = new Dictionary<ushort, DataLoggerDataProvider>();
					foreach (AssetDataLoggersDataLogger dataLogger in assetDataLoggers.DataLogger)
					{
						DataLoggerDataProvider dataLoggerProvider = new DataLoggerDataProvider(dataLogger.FileID,
							dataLogger.Header.TickTimeDataLogDownload, dataLogger.Header.MachineTimeDataLogDownload, dataLogger.AssetID);
						dataLoggerProvider.DeviceType = dataLogger.Header.DeviceTypeCode;
						dataLoggerProvider.SWVersion = dataLogger.Header.SwVersion;
						if (dataLogger.DataLoggerModule != null)
						{
							foreach (AssetDataLoggersDataLoggerDataLoggerModule dataLoggerModule in dataLogger.DataLoggerModule)
							{
								Module module = new Module(dataLoggerModule.ID, dataLoggerModule.Version);
								foreach (AssetDataLoggersDataLoggerDataLoggerModuleDataBlock dataLogBlock in dataLoggerModule.DataBlock)
								{
									List<Byte[]> rows = new List<byte[]>();
									// A block with no rows still becomes a DataBlock with an empty
									// list.
									if (dataLogBlock.Row != null)
									{
										foreach (AssetDataLoggersDataLoggerDataLoggerModuleDataBlockRow row in dataLogBlock.Row)
										{
											rows.Add(row.Data);
										}
									}

									DataBlock dataBlock = new DataBlock(
										dataLogBlock.ID,
										rows);
									module.AddDataBlock(dataBlock);
								}

								dataLoggerProvider.AddModule(module);
							}
						}

						// The asset ID bytes are converted from offset 0; two loggers with the
						// same asset ID leave only the last one in the map.
						_mapAssetIdToDataLogger[CustomBitConverter.ToUInt16(dataLogger.AssetID, 0)] = dataLoggerProvider;
					}
				}
				if (!_mapAssetIdToDataLogger.ContainsKey(assetID))
				{
					throw new DataLogProviderCreationFailedException(string.Format(CommonAppResources.ASSET_DATA_LOGGER_NOT_FOUND, assetID));
				}
				return _mapAssetIdToDataLogger[assetID];
			}
			catch (SchemaValidationFailedException schemaEx)
			{
				LogWriter.Write(LogWriter.Level.Critical, schemaEx.Message);
				LogWriter.Write(LogWriter.Level.Critical, schemaEx.InnerException.Message);
				throw new DataLogProviderCreationFailedException(string.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, schemaEx.Message), schemaEx);
			}
			catch (DataLogProviderCreationFailedException)
			{
				// Rethrown as-is so it is not wrapped by the generic handler below.
				throw;
			}
			catch (Exception exp)
			{
				LogWriter.Write(exp);
				throw new Exception(string.Format(CommonAppResources.DATA_LOG_CREATION_FAILED, exp.Message), exp);
			}
			finally
			{
				LogWriter.Write(LogWriter.Level.EnterExit, string.Format("OUT: OfflineConfigurationClient - GetDataLoggerConfig()"));
			}
		}

        /// <summary>
        /// Raw configuration retrieval is not supported in offline mode.
        /// </summary>
        /// <param name="uniqueIQ2FileId">Unused in this instance.</param>
        /// <returns>Always null.</returns>
		public byte[] GetRawIQ2Configurations(string uniqueIQ2FileId)
		{
			//Not used for non bluetooth (almost offline) communication
			return null;
		}

        /// <summary>
        /// It executes an unimplemented action command
        /// </summary>
        /// <param name="objectID"></param>
        /// <param name="indexID"></param>
        /// <param name="indexLength"></param>
        /// <param name="indexData"></param>
		public void executeActionCommand(byte[] objectID, byte indexID, byte indexLength, byte[] indexData)
		{
			throw new NotImplementedException();
		}

        /// <summary>
        /// Dynamic index data can not be read in offline mode.
        /// </summary>
        /// <param name="objectID">Unused in this instance.</param>
        /// <param name="indexID">Unused in this instance.</param>
        /// <param name="indexLength">Unused in this instance.</param>
        /// <returns>Always null.</returns>
		public byte[] GetRawDynamicIndexData(ushort objectID, ushort indexID, int indexLength)
		{
			// In offile mode dynamic data can not be read
			return null;
		}

        /// <summary>
        /// Returns a list of ushort values that represents the IDs of assets that are defined in the specified ADFMetadata file
        /// and have files present in the configuration.
        /// </summary>
        /// <param name="adfMetaData">A valid actuator data definition file.</param>
        /// <returns>A list of ushort assetIDs.</returns>
		public List<ushort> GetAvaliableAssetIDs(ADFMetaData adfMetaData)
		{
			List<ushort> avaliableAssetIDs = new List<ushort>();
			Dictionary<ushort, ushort> fileIdToAssetIdMap = new Dictionary<ushort, ushort>();
			if (adfMetaData != null)
			{
				Actuator adfData = ADFDataProvider.GetADFData(adfMetaData.ADFFileName);

				foreach (ActuatorDataDefinitionAsset adfAsset in adfData.DataDefinition.AssetCollection)
				{
					UInt16 assetID = CustomBitConverter.ToUInt16(adfAsset.ID, 0);
					foreach (ActuatorDataDefinitionAssetFile adfFile in adfAsset.FileCollection)
					{
						UInt16 fileID = CustomBitConverter.ToUInt16(adfFile.ID, 0);
						// The first asset that lists a file ID claims it; later assets listing the
						// same file are ignored.
						if (!fileIdToAssetIdMap.ContainsKey(fileID))
							fileIdToAssetIdMap.Add(fileID, assetID);
					}
				}

				// Reading Configurations here parses the configuration file if it has not been
				// loaded yet, so this can throw creation errors. A null adfMetaData returns an
				// empty list without touching the file.
				foreach (ConfigFileMetaData file in this.Configurations.Files)
				{
					if (fileIdToAssetIdMap.ContainsKey(file.ID))
					{
						ushort assetID = fileIdToAssetIdMap[file.ID];
						// Each asset is added once, in the order its first matching file appears
						// in the configuration.
						if (!avaliableAssetIDs.Contains(assetID))
							avaliableAssetIDs.Add(assetID);
					}
				}
			}

			return avaliableAssetIDs;
		}

        /// <summary>
        /// Returns a list of ushort values that represents the fileIDs of the given assets that are defined in the specified ADFMetadata file.
        /// </summary>
        /// <param name="adfMetaData">A valid ADF meta data object</param>
        /// <param name="assetIDs">Asset IDs whose files are collected</param>
        /// <returns>A list of ushort fileIDs.</returns>
		private List<ushort> GetAvaliableFileIDs(ADFMetaData adfMetaData, ReadOnlyCollection<UInt16> assetIDs) 
		{
			List<ushort> avaliableFileIDs = new List<ushort>();
			if (adfMetaData != null)
			{
				Actuator adfData = ADFDataProvider.GetADFData(adfMetaData.ADFFileName);

				foreach (ActuatorDataDefinitionAsset adfAsset in adfData.DataDefinition.AssetCollection)
				{
					UInt16 assetID = CustomBitConverter.ToUInt16(adfAsset.ID, 0);
					// Getting the assets supported by the actuator
					if (assetIDs.Contains(assetID))
					{
						foreach (ActuatorDataDefinitionAssetFile adfFile in adfAsset.FileCollection)
						{
							// Getting the files supported by the specific asset.
							avaliableFileIDs.Add(CustomBitConverter.ToUInt16(adfFile.ID, 0));
						}
					}
				}
			}

			return avaliableFileIDs;
		}

        /// <summary>
        /// Get a list of valid assetIDs for the configuration.
        /// This method is unimplemented in offline configuration mode.
        /// </summary>
		public List<ushort> GetAvaliableAssetIDs()
		{
			throw new NotImplementedException("GetAvaliableAssetIDs function is not implemented in offliine mode.");
		}

        /// <summary>
        /// Save configuration to a selected config file.
        /// </summary>
        /// <param name="acfFileName"></param>
        /// <param name="dynamicIndexMetadata"></param>
        /// <param name="adfMetaData"></param>
		public void SaveConfiguration(string acfFileName, ReadOnlyCollection<IndexMetaData> dynamicIndexMetadata, ADFMetaData adfMetaData)
		{
			// The dynamic index data and ADF metadata are ignored; only the in-memory
			// configuration is written.
			SaveConfiguration(acfFileName);
		}

        /// <summary>
        /// This method is unimplemented in offline configuration mode.
        /// </summary>
		public ConfigurationHeader GetConfigHeaderinBootLoadeMode()
		{
			throw new NotImplementedException("GetConfigHeaderinBootLoadeMode function is not implemented in offliine mode.");
		}

        /// <summary>
        /// Unimplemented method
        /// </summary>
        /// <param name="objectID"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
		public bool UploadLanguageFileToActuator(UInt16 objectID, string filePath)
		{
			throw new NotImplementedException();
		}

        /// <summary>
        /// Unimplemented method.
        /// </summary>
		public void Remove()
		{
			throw new NotImplementedException();
		}


        /// <summary>
        /// Unimplemented method in offline configuration mode.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="rawConfiguration"></param>
        /// <param name="bstFile"></param>
        /// <param name="targetFormat"></param>
		public void SaveConfiguration(string fileName, byte[] rawConfiguration, BSTFile bstFile, IQ2FormatterType targetFormat)
		{
			throw new NotImplementedException();
		}

        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider)
        {
            throw new NotImplementedException("Upload functionality is not implemented in Offline mode.");
        }

        public void UploadConfigurationAndCalibration(ConfigDataProvider configDataProvider, 
            System.Collections.Generic.Dictionary<ushort, System.Collections.Generic.Dictionary<ushort, 
                System.Collections.Generic.List<ushort>>> readOnly_Dynamic_File_Object_Index, 
                System.Collections.ObjectModel.ReadOnlyCollection<ushort> selectedAssetIDs, 
                Dorrero.InsightII.Interfaces.ADFMetaData adfMetadata)
        {
            throw new NotImplementedException("Upload functionality is not implemented in Offline mode.");
        }

        public byte[] GetAvailableDataBlockIDs()
        {
            throw new NotImplementedException();
        }

        public byte[] GetDataLogBlock(byte blockID)
        {
            throw new NotImplementedException();
        }

        public byte[] GetFieldData(string fieldID)
        {
            throw new NotImplementedException();
        }

		#endregion
	}
}
