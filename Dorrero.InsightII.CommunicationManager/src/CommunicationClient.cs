/*
 * Runs commands against a device through the ICommInterface transport held in _iCommInterface, one
 * command at a time per client. ExecuteCommand locks the client, hands the command its buffer size
 * and drives RunStateMachine, which loops over CmdStates: it builds and writes the request, sleeps
 * and reads the reply, lets the command parse it and passes the resulting MsgStatus to
 * InterpretMsgStatus to choose the next state. InterpretMsgStatus either ends the command through
 * CommandFinished or sends the loop back to send, listen or acknowledge. The loop ends only in
 * Completed or when an exception is rethrown. writeRawData writes bytes outside both the lock and
 * the state machine.
 */
using System;
using System.Threading;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using Dorrero.InsightII.CommunicationManager.Commands;

namespace Dorrero.InsightII.CommunicationManager
{
    /// <summary>
    /// Communication client for all communication with the 
    /// device.  Should be sub-classed to support specific communication transports such
    /// as TCPIP or serial ports.
    /// </summary>
    public abstract class CommunicationClient
    {
        #region Constants
        // This is the max number of intertest events that can occur without a progress 
        // event being processed 
        protected const int MAX_STALL_THRESHOLD = 500;
        #endregion

        #region Protected Data
        /// <summary>
        /// Transport for every write and read in this class. It has to be assigned before
        /// ExecuteCommand or writeRawData runs, because both dereference it directly.
        /// </summary>
        protected ICommInterface _iCommInterface;
        /// <summary>
        /// Set only by a TIMEOUT status in InterpretMsgStatus and cleared by the next ReadyToSend
        /// pass. That pass then writes the bytes already held in writeData again instead of calling
        /// CreateMessage.
        /// </summary>
        private bool boolRetransmit = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Protected, so instances come only from derived transport clients such as
        /// IrDACommunicationClient.
        /// </summary>
        protected CommunicationClient()
        {
        }
        #endregion

        /// <summary>
        /// Defines the buffer size.
        /// </summary>
        public ushort BufferSize
        {
            get { return bufferSize; }
            set
            {
                bufferSize = value;
                // The stored value is always five less than the value assigned: setting 1029 makes
                // the getter return 1024.
                bufferSize -= 5;
            }
        }
        /// <summary>
        /// The default never passes through the setter, so it is not reduced. ExecuteCommand copies
        /// whatever this holds into every command.
        /// </summary>
        ushort bufferSize = 1024;


        /// <summary>
        /// Identifies the communication mode (online or offline) that the 
        /// client is using.
        /// </summary>
        public CommunicationMode CommunicationMode
        {
            // Only stored here. CommunicationManagerSingleton sets it to COM or SOCKET from the
            // COMM_TYPE app setting, and nothing in this class reads it.
            get;
            set;
        }

        #region methods
        /// <summary>
        /// Excutes the specified comand pased in and waits for it to complete.
        /// will synchronous all execute command calls.
        /// </summary>
        /// <param name="command">The Command to be executedon the device</param>
        public MsgStatus ExecuteCommand(CommandBase command)
        {
            MsgStatus eStatus = MsgStatus.Idle;
            // Locking on the instance makes concurrent ExecuteCommand calls on the same client run
            // one after another, so each command's write and read exchange finishes before the
            // next begins. An exception from RunStateMachine still releases the lock and reaches
            // the caller.
            lock (this)
            {
                LogWriter.Write(LogWriter.Level.Verbose, "In: ExecuteCommand");

                command.BufferSize = BufferSize;

                // Returns the last MsgStatus parsed from a reply (ACK_OK after an
                // acknowledgement), or Idle when nothing was parsed, for example after a read
                // failure. AuthenticateActuator compares this value with ACK_OK.
                eStatus = RunStateMachine(command);
            }
            
            return eStatus;
        }


        /// <summary>
        /// Maps a parsed MsgStatus to the next CmdStates. Device replies in the first group finish
        /// the command through CommandFinished with a CmdResult and ErrorCode and return Completed.
        /// Client-side statuses return ReadyToSend, Listening or Acknowledge without finishing the
        /// command. A status not listed keeps the default Init, which the state machine turns into
        /// a fresh ReadyToSend with a newly created message.
        /// </summary>
        private CmdStates InterpretMsgStatus(MsgStatus status, CommandBase command)
        {
            CmdStates nextState = CmdStates.Init;

            switch (status)
            {
                // Idle and ACK_OK both count as success.
                case MsgStatus.Idle:
                case MsgStatus.ACK_OK:
                    command.CommandFinished(CmdResult.Success, ErrorCode.OK_ERR_CODE);
                    nextState = CmdStates.Completed;
                    break;

                // messages to be interpreted from the device
                case MsgStatus.UNABLE_READ:
                    // A read the device could not perform finishes as Incomplete rather than
                    // Error.
                    command.CommandFinished(CmdResult.Incomplete, ErrorCode.UNABLE_TO_READ_ERR_CODE);
                    nextState = CmdStates.Completed;
                    break;
                    
                case MsgStatus.UNSUPPORTED_OBJECT:
                    command.CommandFinished(CmdResult.Error, ErrorCode.UNSUPPORTED_OBJECT_ERR_CODE);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.WRITE_FAILED:
                    command.CommandFinished(CmdResult.Error, ErrorCode.UNABLE_TO_WRITE_ERR_CODE);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.UNSUPPORTED_INDEX:
                    command.CommandFinished(CmdResult.Error, ErrorCode.UNSUPPORTED_INDEX);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.NAK_NOTFUNCTIONWRITABLE:
                    command.CommandFinished(CmdResult.Error, ErrorCode.ObjectNotWritableDuringCommand);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.NAK_CRCERROR:
                    command.CommandFinished(CmdResult.Error, ErrorCode.CRCError);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.NOT_AUTHENTICATED:
                    command.CommandFinished(CmdResult.Error, ErrorCode.NOT_AUTHENTICATED);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.NAK_NORESPONSE:
                    // A missing response is reported as a Timeout result, not as an Error.
                    command.CommandFinished(CmdResult.Timeout, ErrorCode.NoResponse);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.NAK_NOCONNECTION:
                    command.CommandFinished(CmdResult.Error, ErrorCode.NoConnection);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.WRONG_NO_BYTES:
                    command.CommandFinished(CmdResult.Error, ErrorCode.WRONG_NO_BYTES);
                    nextState = CmdStates.Completed;
                    break;
               
                case MsgStatus.UNSUPPORTED_FUNCTION:
                    command.CommandFinished(CmdResult.Error, ErrorCode.UNSUPPORTED_FUNC_ERR_CODE);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.DATA_OUT_BOUNDS:
                    command.CommandFinished(CmdResult.Error, ErrorCode.DATA_OUT_OF_BOUNDS);
                    nextState = CmdStates.Completed;
                    break;

                case MsgStatus.NAK_INDEXOUTOFRANGE:
                    command.CommandFinished(CmdResult.Error, ErrorCode.IndexOutOfRange);
                    nextState = CmdStates.Completed;
                    break;


                // messages to be interpreted from the communication client
                case MsgStatus.TransmitAfterTime:
                // Both statuses go straight back to ReadyToSend without setting boolRetransmit, so
                // a new message is created and sent.
                case MsgStatus.TransmitImmediately:
                    nextState = CmdStates.ReadyToSend;       
                    break;

                case MsgStatus.TIMEOUT:
                    nextState = CmdStates.ReadyToSend;     
                    // Makes the next ReadyToSend pass skip CreateMessage. Example: a request is
                    // sent and the reply parses as TIMEOUT; ReadyToSend clears the flag, writes
                    // the same writeData again, and Listening reads once more.
                    boolRetransmit = true;
                    break;

                case MsgStatus.STALL:
                    // Returns to reading without sending anything. RunStateMachine counts
                    // consecutive STALL replies and gives up at MAX_STALL_THRESHOLD.
                    nextState = CmdStates.Listening;         
                    break;

                case MsgStatus.SEND_ACK:
                    // Lets the command send an acknowledgement next; whatever is read after it is
                    // taken as ACK_OK.
                    nextState = CmdStates.Acknowledge;
                    break;
            }

            return nextState;
        }

        /// <summary>
        /// Drives one command from Init to Completed and returns the last parsed MsgStatus. The
        /// usual path is Init, then ReadyToSend (create and write), then Listening (sleep, read,
        /// parse, interpret), then Completed or another round. A CommunicationFailedException on
        /// write, an uncaught exception from the Acknowledge write, and a repeated bad CRC all
        /// leave the method by throwing instead.
        /// </summary>
        private MsgStatus RunStateMachine(CommandBase command)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: RunStateMachine");
            CmdStates cmdState = CmdStates.Init;
            byte[] bytesDataFromDevice = null;
            byte[] writeData = null;
            int iRecvSize = 0;
            bool boolExit = false;
            int iStallCount = 0;
            int iCRCAttempt = 0;
            // Records the state that ran before the current one. Listening uses it to tell a reply
            // to a request (ReadyToSend) from a read after an acknowledgement (Acknowledge).
            CmdStates LastState = CmdStates.Init;
            //Input command execution  result
            MsgStatus eStatus = MsgStatus.Idle;

            do
            {
                switch (cmdState)
                {
                    case CmdStates.ReadyToSend:
                        LogWriter.Write(LogWriter.Level.Verbose, "In: RunStateMachine : ReadyToSend");

                        if (!boolRetransmit)
                        {
                            // A new message is built on every ordinary pass, including after
                            // TransmitImmediately or an unlisted status. Only a pending retransmit
                            // reuses the earlier bytes.
                            writeData = command.CreateMessage();
                        }
                        else
                        {
                            boolRetransmit = false;
                        }
                        LastState = CmdStates.ReadyToSend;

                        // got some data to send to the comm port ???
                        if (writeData != null)
                        {
                            try
                            {
                                _iCommInterface.WriteData(writeData);
                            }
                            catch (CommunicationFailedException cfe)
                            {
                                // The command is finished with the original exception before it is
                                // rethrown. The throw then leaves the loop and ExecuteCommand.
                                command.CommandFinished(CmdResult.CommunicationFailed, cfe);
                                cmdState = CmdStates.Completed;
                                throw;
                            }
                            catch (Exception)
                            {
                                // Any other write failure ends the command as UNKNOWN_ERROR. The
                                // break leaves the switch, and the next loop pass sees Completed
                                // and exits.
                                command.CommandFinished(CmdResult.Error, ErrorCode.UNKNOWN_ERROR);
                                cmdState = CmdStates.Completed;
                                break;
                            }
                            cmdState = CmdStates.Listening;
                        }
                        else
                        {
                            // With no bytes to send, the machine moves to Acknowledge. The
                            // following read is then treated as coming after an acknowledgement.
                            cmdState = CmdStates.Acknowledge; // queries will behave slightly differently
                        }
                        break;


                        //-------------------------------
                        // closing states of the command 
                        //-------------------------------

                    case CmdStates.Completed:
                        LogWriter.Write(LogWriter.Level.Verbose, "In: RunStateMachine : Completed");
                        
                        // The only normal exit: the do-while tests this flag after each switch
                        // pass.
                        boolExit = true;
                        break;

                        //-------------------------------
                        // messages to the real device 
                        //-------------------------------

                    case CmdStates.Listening:
                        LogWriter.Write(LogWriter.Level.Verbose, "In: RunStateMachine : Listening");

                        // Each Listening pass waits 100 ms before reading. 500 consecutive stalls
                        // therefore take at least 50 seconds in sleeps alone.
                        Thread.Sleep(100);

                        CmdResult eReadDataResult;
                        
                        try
                        {
                            eReadDataResult = _iCommInterface.ReadData(out bytesDataFromDevice, out iRecvSize);

                            // The command is finished with the raw read result at once and the
                            // state set to Completed. When data did arrive, the code below
                            // replaces cmdState, and InterpretMsgStatus may finish the command
                            // again with the device's result.
                            command.CommandFinished(eReadDataResult, ErrorCode.OK_ERR_CODE);
                            cmdState = CmdStates.Completed;
                        }
                        catch (CommunicationFailedException commFaileEx)
                        {
                            LogWriter.Write(LogWriter.Level.Error, commFaileEx.Message);
                            // A transport failure right after an acknowledgement still counts as
                            // success, since the acknowledgement was already written.
                            if (LastState == CmdStates.Acknowledge)
                            {
                                command.CommandFinished(CmdResult.Success, ErrorCode.OK_ERR_CODE);
                                cmdState = CmdStates.Completed;
                                LastState = CmdStates.Listening;
                            }
                            else
                            {
                                // After a request, a transport failure ends the command as
                                // CommunicationFailed with NoResponse, and the exception is not
                                // rethrown.
                                command.CommandFinished(CmdResult.CommunicationFailed, ErrorCode.NoResponse);
                                cmdState = CmdStates.Completed;
                                LastState = CmdStates.Listening;
                            }
                            break;
                        }
                        catch (CommandFailedException cfEx)
                        {
                            LogWriter.Write(cfEx);
                            if (LastState == CmdStates.Acknowledge)
                            {
                                command.CommandFinished(CmdResult.Success, ErrorCode.OK_ERR_CODE);
                                cmdState = CmdStates.Completed;
                                LastState = CmdStates.Listening;
                            }
                            else
                            {
                                // The command takes the result carried by the exception itself.
                                command.CommandFinished(cfEx.CommandResult, cfEx);
                                cmdState = CmdStates.Completed;
                                LastState = CmdStates.Listening;
                            }
                            break;
                        }

                        //Entry to this section means error occured
                        if (eReadDataResult != CmdResult.Success)
                        {
                            if (!(LastState == CmdStates.Acknowledge))
                            {
                                //if it is query, then send back error to interprete status
                                LogWriter.Write(LogWriter.Level.Verbose, CommonAppResources.NO_DATA_RECEIVED);
                                // After a failed read that followed a request, the command is
                                // finished as NoConnection. The state returned here is discarded,
                                // so cmdState stays Completed from above and eStatus is unchanged.
                                InterpretMsgStatus(MsgStatus.NAK_NOCONNECTION, command);
                            }
                        }
                        //Entry to this section means data received
                        else
                        {
                            // Interpret the message in the command
                            if (LastState == CmdStates.Acknowledge)
                            {
                                // A reply after an acknowledgement is taken as ACK_OK without
                                // parsing. InterpretMsgStatus turns that into Success and
                                // Completed.
                                eStatus = MsgStatus.ACK_OK;
                            }
                            else
                            {
                                try
                                {
                                    // The command parses the reply and returns the MsgStatus that
                                    // decides the next state. A successful parse clears the CRC
                                    // retry count.
                                    eStatus = command.MessageReceived(bytesDataFromDevice);
                                    iCRCAttempt = 0;
                                }
                                catch (InvalidCRCException crcex)
                                {
                                    // A bad CRC is retried up to 3 times; the 4th consecutive
                                    // failure is thrown out of the loop.
                                    if (iCRCAttempt < 3)
                                    {
                                        iCRCAttempt++;
                                        // LastState is still the state that sent the request, so the
                                        // retry builds and sends it again.
                                        cmdState = LastState;
                                        // This break skips the LastState update at the end of the
                                        // case, so LastState stays unchanged. After a STALL round
                                        // LastState is Listening, so the retry only reads again
                                        // without resending.
                                        break;
                                    }
                                    else
                                    {
                                        // Rethrowing ends the loop and ExecuteCommand without
                                        // calling CommandFinished.
                                        throw crcex;
                                    }
                                }
                                // Only consecutive STALL replies count towards a stall; any
                                // other status resets the count.
                                if (eStatus == MsgStatus.STALL)
                                {
                                    iStallCount++;
                                }
                                else
                                {
                                    iStallCount = 0;
                                }
                            }

                            // Handle the stall condition
                            if (iStallCount < MAX_STALL_THRESHOLD)
                            {
                                cmdState = InterpretMsgStatus(eStatus, command);
                            }
                            else
                            {
                                // Example: 499 consecutive STALL replies still go through
                                // InterpretMsgStatus and back to Listening. The 500th reaches the
                                // threshold and ends the command as Timeout with TOO_MANY_STALL.
                                // Reads after an acknowledgement neither raise nor reset the
                                // count.
                                command.CommandFinished(CmdResult.Timeout, ErrorCode.TOO_MANY_STALL);
                                cmdState = CmdStates.Completed;
                            }
                        }
                        // Reached after every Listening pass that did not break early, so the next
                        // pass knows it follows a read.
                        LastState = CmdStates.Listening;
                        break;

                        //-------------------------------
                        // client wait interval
                        //-------------------------------
                    case CmdStates.Waiting:
                        LogWriter.Write(LogWriter.Level.Verbose, "In: RunStateMachine : Waiting");

                        // Waiting does not pause. It passes straight to ReadyToSend, which builds
                        // and sends a message.
                        cmdState = CmdStates.ReadyToSend;
                        LastState = CmdStates.Waiting;
                        break;

                        //-------------------------------
                        // First State of the state machine. 
                        //-------------------------------
                    case CmdStates.Init:
                        LogWriter.Write(LogWriter.Level.Verbose, "In: RunStateMachine : Init");

                        // Init only moves on to ReadyToSend. It also handles the Init that
                        // InterpretMsgStatus returns for an unlisted status.
                        cmdState = CmdStates.ReadyToSend;
                        LastState = CmdStates.Init;
                        break;

                        //-------------------------------
                        // Acknowledge state of the state machine. 
                        //-------------------------------

                    case CmdStates.Acknowledge:
                        LogWriter.Write(LogWriter.Level.Verbose, "In: RunStateMachine : ReadyToSend");

                        // Unlike in ReadyToSend, a write failure here is not caught and propagates
                        // out of ExecuteCommand.
                        writeData = command.SendAcknowlegement();

                        // got some data to send to the comm port ???
                        if (writeData != null)
                        {
                            _iCommInterface.WriteData(writeData);
                            cmdState = CmdStates.Listening;
                        }
                        else
                        {
                            // Both branches listen next, so the machine reads even when there is
                            // no acknowledgement to write. LastState below marks that read as
                            // following an acknowledgement.
                            cmdState = CmdStates.Listening;
                        }

                        LastState = CmdStates.Acknowledge;

                        break;
                }
            }
            while (boolExit == false);

            LogWriter.Write(LogWriter.Level.Verbose, "Out: RunStateMachine");
            // eStatus keeps its Idle start value unless a reply was received and parsed during
            // this run.
            return eStatus;
        }
        #endregion

        #region raw data methods

        /// <summary>
        /// Writes bytes straight to the transport, bypassing the lock and the state machine, and
        /// reads nothing back. A null array counts as success and writes nothing. Any exception,
        /// including CommunicationFailedException, yields false.
        /// </summary>
        public bool writeRawData(byte[] bytesToWrite)
        {
            if (bytesToWrite != null)
            {
                try
                {
                    _iCommInterface.WriteData(bytesToWrite);
                    return true;
                }
                catch (CommunicationFailedException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
