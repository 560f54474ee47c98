/*
 * Builds and serves the set of mission operations described by a mission definition file.
 * PopulateMissions reads the file through MDFDataProvider and turns each operation into a
 * MissionOperation whose command list starts with a StartOperation, followed by that operation's
 * own commands. The results are kept in a single list. The shared Instance, the indexer, Missions,
 * GetMissionOperation and GetMissionOperations all read that list, so they give null or an empty
 * list until PopulateMissions has run on the same object. Once the list holds operations, later
 * calls to PopulateMissions return without reading anything.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Schema.ACFSchema;
using Dorrero.InsightII.Schema.MDFSchema;

namespace Dorrero.InsightII.ConfigurationManager
{
    public class DefinedMissions
    {
        /// <summary>
        /// Operations in file order. Only PopulateMissions fills this list, and Missions hands it
        /// out directly, so a caller that changes the returned list changes this one.
        /// </summary>
        List<MissionOperation> _definedMissions;

        /// <summary>
        /// Lazily created shared object: the first read creates it with the public constructor, and
        /// every later read returns that same object. Code that constructs its own DefinedMissions
        /// gets a separate, empty list.
        /// </summary>
        public static DefinedMissions Instance 
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new DefinedMissions();
                }

                return _instance;
            }
        
        }

        public DefinedMissions()
        {
            _definedMissions = new List<MissionOperation>();
        }

        /// <summary>
        /// Allows an MissionOperation object to be fetched from the collection of Defined Missions, by using OperationName as an indexer.
        /// Format: DefinedMissions.Instance[OperationName]
        /// </summary>
        /// <param name="operationName">The name of the operation</param>
        /// <returns>An MissionOperation object</returns>
        public MissionOperation this[string operationName]
    {
        get
        {
            // Linear scan that returns the first operation whose name matches after both sides are
            // trimmed, so " Calibrate " finds "Calibrate". The comparison is case-sensitive, and
            // null comes back when nothing matches.
            foreach (MissionOperation missionOp in _definedMissions)
            {
                if (operationName.Trim() == missionOp.OperationName.Trim())
                {
                    return missionOp;
                }
            }
            return null;
        }
    }

        /// <summary>
        /// Returns the live list rather than a copy.
        /// </summary>
        public List<MissionOperation> Missions { get { return _definedMissions; } }

        public void PopulateMissions(string missionFilePath)
        {
            LogWriter.Write(LogWriter.Level.DEBUG, "IN: DefinedMissions - PopulateDefinedMissions()");
            // A non-empty list means the file was already loaded, and returning here stops a
            // second call from adding every operation again. A file that yields no operations
            // leaves the list empty, so a later call reads the file again.
            if (null != _definedMissions && _definedMissions.Count > 0 )
            {
                return;
            }
            //Lets validate our MDF, if its not valid it will cause us an exception!
            if (File.Exists(missionFilePath))
            {
                // Validation is skipped when the path does not exist, but GetBSTData below is
                // still called with the same path.
                MDFDataProvider.ValidateMDF(missionFilePath);
            }

            MissionCommand cmd;
            // Lets populate our Operations
            BSTMissionOperations BSTOperations = MDFDataProvider.GetBSTData(missionFilePath);
            // Each source operation becomes at most one MissionOperation, added to the list in the
            // order read.
            foreach(BSTMissionOperation operation in BSTOperations.MissionOperations)
            {
                MissionFatality fatality;
                // The boolean flag maps onto the two-value MissionFatality, which is then passed
                // into every command built for this operation.
                if (operation.IsFatal)
                {
                    fatality = MissionFatality.FATAL;
                }
                else
                {
                    fatality = MissionFatality.NON_FATAL;
                }

                MissionOperation missOp = null;
                // Permission and file type are converted by enum name, so each schema value needs
                // a member of the same name in MissionExecutionPermission and BSTFileType.
                // Otherwise Enum.Parse throws ArgumentException and population stops. Without a
                // specified file type the operation gets BSTFileType.NONE.
                if (true == operation.ExpectedFileTypeSpecified)
                {
                    missOp = new MissionOperation(operation.OperationID,
                                                      operation.OperationShortDescription,
                                                      fatality,
                                                      (MissionExecutionPermission)Enum.Parse(typeof(MissionExecutionPermission), operation.MissionExecutionPermission.ToString()),
                                                      (BSTFileType)Enum.Parse(typeof(BSTFileType), operation.ExpectedFileType.ToString()),
                                                      operation.OperationDescription);
                }
                else
                {
                    missOp = new MissionOperation(operation.OperationID,
                                                      operation.OperationShortDescription,
                                                      fatality,
                                                      (MissionExecutionPermission)Enum.Parse(typeof(MissionExecutionPermission), operation.MissionExecutionPermission.ToString()),
                                                      BSTFileType.NONE,
                                                      operation.OperationDescription);
                }
                // Inherently every mission has a StartOperation command. (Required for correct state).
                cmd = new MissionCommands.StartOperation(operation.OperationID, operation.OperationShortDescription, null, null, string.Empty, missOp.Fatality, missOp.Permission);
                // The StartOperation is added through AddCommand before any other command, so it
                // stays first; the commands below are appended to Commands after it.
                missOp.AddCommand(cmd);

                // Each schema command is converted according to the concrete type of its
                // CommandDetails.Item. Object IDs arrive as byte arrays and CustomBitConverter
                // turns them into ushort from offset 0.
                foreach (BSTMissionOperationMission_Command mission_command in operation.MissionCommands)
                {
                   // Reset so that a type not matched below leaves cmd null instead of reusing the
                   // previous command.
                   cmd = null;
                   mission_command.CommandDetails.Item.GetType();
                   
                    if (mission_command.CommandDetails.Item is BSTMissionOperationMission_CommandCommandDetailsCMD_ReadFileDoubleIndirect)
                    {
                            BSTMissionOperationMission_CommandCommandDetailsCMD_ReadFileDoubleIndirect commandDetails = ((BSTMissionOperationMission_CommandCommandDetailsCMD_ReadFileDoubleIndirect)(mission_command.CommandDetails.Item));
                            cmd = new MissionCommands.ReadFileDoubleIndirect(missOp.Fatality, CustomBitConverter.ToUInt16(commandDetails.ObjectId, 0), commandDetails.PrimaryIndex, commandDetails.SecondaryIndex, (BSTFileType)Enum.Parse(typeof(BSTFileType), commandDetails.FileType.ToString()));
                    }
                   else if (mission_command.CommandDetails.Item is BSTMissionOperationMission_CommandCommandDetailsCMD_UpdateFirmware)
                    {
                            BSTMissionOperationMission_CommandCommandDetailsCMD_UpdateFirmware commandDetails = ((BSTMissionOperationMission_CommandCommandDetailsCMD_UpdateFirmware)(mission_command.CommandDetails.Item));
                            byte isForceReconnect;

                            // The flag is passed on as a single byte: 0x01 when set, 0x00
                            // otherwise.
                            isForceReconnect = commandDetails.ForceReconnect_FLAG == true ? (byte)0x01 : (byte)0x00;

                            // Zeros and an empty string fill the UpdateFirmware arguments that the
                            // schema does not supply here.
                            cmd = new MissionCommands.UpdateFirmware(missOp.Fatality, 0, CustomBitConverter.ToUInt16(commandDetails.Asset_ID, 0), CustomBitConverter.ToUInt16(commandDetails.FirmwareAsset_ID, 0), 0, string.Empty, isForceReconnect);
                    }
                    else if (mission_command.CommandDetails.Item is BSTMissionOperationMission_CommandCommandDetailsCMD_Wait)
                    {
                        cmd = new MissionCommands.Wait(((BSTMissionOperationMission_CommandCommandDetailsCMD_Wait)(mission_command.CommandDetails.Item)).Delay);
                    }
                    else if (mission_command.CommandDetails.Item is BSTMissionOperationMission_CommandCommandDetailsCMD_WriteFileToObjectID)
                    {
                            BSTMissionOperationMission_CommandCommandDetailsCMD_WriteFileToObjectID commandDetails = ((BSTMissionOperationMission_CommandCommandDetailsCMD_WriteFileToObjectID)(mission_command.CommandDetails.Item));
                            // Only the object ID comes from the schema; the two remaining
                            // arguments are zero.
                            cmd = new MissionCommands.WriteFileToObjectID(missOp.Fatality, CustomBitConverter.ToUInt16(commandDetails.ObjectID, 0), 0,0);
                    }
                   else  if (mission_command.CommandDetails.Item is BSTMissionOperationMission_CommandCommandDetailsCMD_WriteValueToIndex)
                    {
                        BSTMissionOperationMission_CommandCommandDetailsCMD_WriteValueToIndex commandDetails = ((BSTMissionOperationMission_CommandCommandDetailsCMD_WriteValueToIndex)(mission_command.CommandDetails.Item));
                        cmd = new MissionCommands.WriteValueToIndex(missOp.Fatality, CustomBitConverter.ToUInt16(commandDetails.ObjectID, 0), commandDetails.IndexID, commandDetails.IndexData);
                    }
                    // A command of any other type discards the whole operation, including its
                    // StartOperation, and stops reading its remaining commands. The outer loop
                    // then moves on to the next operation.
                    if (cmd != null)
                    {
                        missOp.Commands.Add(cmd);
                    }
                    else
                    {
                        missOp = null;
                        break;
                    }
                }
                if (missOp != null)
                {
                    _definedMissions.Add(missOp);
                }
            }
            LogWriter.Write(LogWriter.Level.DEBUG, "OUT: DefinedMissions - PopulateDefinedMissions()");
        }
        
        /// <summary>
        /// Linear search by numeric ID that returns the first match. It returns null when there is
        /// no match or the list has not been loaded.
        /// </summary>
        public MissionOperation GetMissionOperation(ushort operationID)
        {
            MissionOperation mission = null;
            // Make sure that the mission name has been populated.
            if (_definedMissions != null)
            {
                foreach (MissionOperation missOp in _definedMissions)
                {
                    if (missOp.OperationID == operationID)
                    {
                        mission = missOp;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            return mission;
        }


        /// <summary>
        /// Collects, in list order, the operations that expect a file of the given type into a new
        /// list. Operations without an expected file are skipped even when their FileType equals
        /// the argument, and an empty list comes back when nothing matches.
        /// </summary>
        public List<MissionOperation> GetMissionOperations(BSTFileType fileType)
        {
            List<MissionOperation> missions = new List<MissionOperation>();
            foreach(MissionOperation missOp in _definedMissions)
            {
                if(missOp.IsFileExpected==true)
                {
                    if(missOp.FileType == fileType )
                    {
                        missions.Add(missOp);
                    }
                }
            }
            return missions;
        }
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static DefinedMissions _instance;
    }
}
