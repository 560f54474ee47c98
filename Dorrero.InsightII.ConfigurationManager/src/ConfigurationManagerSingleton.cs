/*
 * Serves as the single process-wide entry point that loads the encrypted definition files from the
 * ADF store and hands out configuration clients. The first GetADFsList call runs Initialize, which
 * decrypts each .eadf file into a temporary file, validates it and keeps the paths that pass. A
 * file that fails decryption or schema validation becomes a notification instead.
 * PopulateDefinedMissions runs the same decrypt-then-validate step on the mission file before
 * loading it into DefinedMissions. The BST getters read from BSTConfigurationHandlerSingleton and
 * wrap most failures in a general Exception, keeping the original as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Schema.ADFSchema;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Schema.MDFSchema;
using Dorrero.Resources;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// The ConfigurationManager class acts as the Configuration Manager Point of Contact (POC)
    /// interface for the Configuration Manager subsystem.
    /// </summary>
    public class ConfigurationManagerSingleton
    {
        /// <summary>
        /// Created once when the type is initialized, so every caller shares the same cached lists.
        /// </summary>
        private static readonly ConfigurationManagerSingleton _instance = new ConfigurationManagerSingleton();

        public static ConfigurationManagerSingleton Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Null until Initialize finishes. It holds paths of decrypted temporary files, not the
        /// original .eadf paths. If Initialize throws, it stays null, so the next GetADFsList call
        /// scans the store again.
        /// </summary>
        private ReadOnlyCollection<string> _adfCollection;
        private List<TemporaryFile> _listAppLevelTempFiles = new List<TemporaryFile>();
        /// <summary>
        /// Filled by Initialize and exposed read-only through GetADFsList's out parameter.
        /// </summary>
        private List<InvalidAdfNotification> _listInvalidADFNotifications = new List<InvalidAdfNotification>();

        private ConfigurationManagerSingleton()
        {
        }

        /// <summary>
        /// Decryption and validation errors are logged and rethrown unchanged. PopulateMissions
        /// runs only after both steps succeed, and it reads the decrypted temporary copy rather
        /// than the encrypted file.
        /// </summary>
        public void PopulateDefinedMissions()
        {
            LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - PopulateDefinedMissions()");
            string mdfDirectoryPath = GlobalConstants.ADF_STORE_PATH;
            if (!Directory.Exists(mdfDirectoryPath))
            {
                throw new ADFStoreNotFoundException(string.Format(AppResources.ADF_STORE_NOT_FOUND, mdfDirectoryPath));
            }

            // The mission file name is fixed and is looked up inside the ADF store directory.
            string definedMissionFilePath = Path.Combine(mdfDirectoryPath, "Missions.emsf");
            if (!File.Exists(definedMissionFilePath))
            {
                throw new MissionDescriptionFileNotFoundException(CommonAppResources.DEFINED_MISSION_FILE_NOT_FOUND);
            }

            TemporaryFile tempFile = null;
            try
            {
                tempFile = CryptoGrapher.DecryptFile(definedMissionFilePath);
                //MDF validation
                MDFDataProvider.ValidateMDF(tempFile.FilePath);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw;
            }

            DefinedMissions.Instance.PopulateMissions(tempFile.FilePath);
            LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - PopulateDefinedMissions()");
        }


        private void Initialize()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - Initialize()");
                string adfDirectory = GlobalConstants.ADF_STORE_PATH;
                if (!Directory.Exists(adfDirectory))
                {
                    throw new ADFStoreNotFoundException(string.Format(AppResources.ADF_STORE_NOT_FOUND, adfDirectory));
                }

                List<string> listAdfs = new List<string>();
                // Directory.GetFiles with a pattern searches only the top level of the directory.
                string[] adfFileNames = Directory.GetFiles(adfDirectory, ConfigurationManagerConstants.ADF_FILE_EXTENTION);

                foreach (string adfFileName in adfFileNames)
                {
                    // Keeps only names ending in .eadf, compared case-insensitively under the
                    // current culture.
                    if(!adfFileName.EndsWith(".eadf", StringComparison.CurrentCultureIgnoreCase))
                        continue;
                    TemporaryFile tempFile = null;
                    try
                    {
                        tempFile = CryptoGrapher.DecryptFile(adfFileName);

                        //ADF validation
                        ADFDataProvider.ValidateADF(tempFile.FilePath);
                    }
                    catch (Dorrero.InsightII.Interfaces.FileDecryptionFailedException expFileDecFailed)
                    {
                        // A file that cannot be decrypted is recorded with the exception message
                        // and skipped, so the scan goes on to the remaining files.
                        LogWriter.Write(expFileDecFailed);
                        InvalidAdfNotification invalidFileNotification = new InvalidAdfNotification(adfFileName, expFileDecFailed.Message);
                        _listInvalidADFNotifications.Add(invalidFileNotification);
                        continue;
                    }
                    catch (SchemaValidationFailedException exp)
                    {
                        // The notification shown for this file takes its text from the inner
                        // exception.
                        LogWriter.Write(LogWriter.Level.Errors, exp.Message);
                        LogWriter.Write(LogWriter.Level.Errors, exp.InnerException.Message);
                        //This ADF is invalid and the same summary should be displayed to the user.
                        InvalidAdfNotification invalidFileNotification = new InvalidAdfNotification(adfFileName, exp.InnerException.Message);
                        _listInvalidADFNotifications.Add(invalidFileNotification);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure aborts the whole scan. _adfCollection is not assigned,
                        // so no partial list is kept.
                        LogWriter.Write(ex);
                        throw;
                    }

                    listAdfs.Add(tempFile.FilePath);
                }
                _adfCollection = new ReadOnlyCollection<string>(listAdfs);
            }
            catch (Exception)
            {
                LogWriter.Write(LogWriter.Level.Errors, "Exception: ConfigurationManager - Initialize()");
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigurationManager - Initialize()");
            }
        }

        /// <summary>
        /// Lazily runs Initialize on the first call, and again after a failed run, and propagates
        /// its errors. The out parameter is a live read-only view, so notifications added later
        /// show through it.
        /// </summary>
        public ReadOnlyCollection<string> GetADFsList(out ReadOnlyCollection<InvalidAdfNotification> invalidADFsIfExisting)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - GetADFsList()");
                if (_adfCollection == null)
                {
                    Initialize();
                }
                invalidADFsIfExisting = _listInvalidADFNotifications.AsReadOnly();
                return _adfCollection;
            }
            catch (ADFStoreNotFoundException)
            {
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigurationManager - GetADFsList()");
            }
        }

        public IConfigurationClient GetOfflineConfigurationsClient(string acfName)
        {
            // Checked before the try block, so the ArgumentNullException reaches the caller
            // unwrapped.
            if(string.IsNullOrEmpty(acfName))
                throw new ArgumentNullException("acfName");

            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - GetOfflineConfigurationsClient()");
                return new OffineConfigurationClient(acfName);
            }
            catch (Exception exp)
            {
                LogWriter.Write(LogWriter.Level.Errors, exp.Message);
                // Any failure while constructing the client is wrapped in a general Exception
                // whose message names acfName.
                throw new Exception(string.Format("Offline Configurations associated with {0} can't be retrieved", acfName), exp);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigurationManager - GetOfflineConfigurationsClient()");
            }
        }

        public IConfigurationClient GetBSTFileConfigClient(BSTFileInfo bstFileInfo)
        {
            // A null bstFileInfo raises NullReferenceException here.
            return bstFileInfo.ConfigClient;
        }

        public IConfigurationClient GetOnlineConfigurationsClient()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - GetOnlineConfigurationsClient()");
                // There is no catch block, so construction failures propagate unwrapped; only the
                // exit is logged.
                return new OnlineConfigurationClient();
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigurationManager - GetOnlineConfigurationsClient()");
            }
        }

        public ReadOnlyCollection<BSTConfigMetaData> GetBSTConfigurationList()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - GetBSTConfigurationList()");
                return BSTConfigurationHandlerSingleton.Instance.BSTConfigMetaDataList;
            }
            catch (CommandFailedException)
            {
                // CommandFailedException passes through unchanged, while every other failure is
                // wrapped in a general Exception.
                throw;
            }
            catch(Exception exp)
            {
                LogWriter.Write(LogWriter.Level.Errors, exp.Message);
                throw new Exception("Configurations list from BST can't be retrieved", exp);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "OUT: ConfigurationManager - GetBSTConfigurationList()");
            }
        }

        public ReadOnlyCollection<MissionOperation> GetBSTMissionOperationList()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - GetBSTMissionOperationList()");
                // Unlike GetBSTConfigurationList, every failure here is wrapped in a general
                // Exception, CommandFailedException included.
                return BSTConfigurationHandlerSingleton.Instance.BSTMissionOperations;
            }
            catch (Exception exp)
            {
                LogWriter.Write(LogWriter.Level.Errors, exp.Message);
                throw new Exception("Misiion operation list from BST can't be retrieved", exp);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigurationManager - GetBSTMissionOperationList()");
            }
        }

        public OnlineBSTDetails GetOnlineBTSTDetails()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN: ConfigurationManager - GetOnlineBTSTDetails()");
                // Failures are wrapped with a message taken from the shared resources.
                return BSTConfigurationHandlerSingleton.Instance.BTSTDetails;
            }
            catch (Exception exp)
            {
                LogWriter.Write(LogWriter.Level.Errors, exp.Message);
                throw new Exception(CommonAppResources.RETRIEVE_BST_DETAILS_FAILED, exp);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "Out: ConfigurationManager - GetBSTMissionOperationList()");
            }
        }

        /// <summary>
        /// Finalizer that disposes each application-level temporary file. Failures are swallowed so
        /// that the remaining files are still disposed.
        /// </summary>
        ~ConfigurationManagerSingleton()
        {
            foreach (TemporaryFile tempFile in _listAppLevelTempFiles)
            {
                try
                {
                    tempFile.Dispose();
                }
                catch(Exception)
                {
                }
            }
        }
    }
}
