/*
 * Runs a background thread that, while started, sends a heartbeat read on each cycle and reads
 * every dynamic index of the current parameter view, then waits the poll interval. Start creates a
 * fresh per-poll cache and opens a gate; Stop closes the gate. The poll thread, SetCurrentView and
 * Dispose share one lock, so a view change or disposal never lands in the middle of a poll.
 * Heartbeat completion results drive a connection flag, and changes in it are reported through
 * OnConnectionStatusUpdated on a pool thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Dorrero.InsightII.SubscriptionManager
{
    /// <summary>
    /// The two states reported through OnConnectionStatusUpdated.
    /// </summary>
    public enum ConnectionStatus
    {
        Connected,
        Disconnected
    }

    /// <summary>
    /// Carries one ConnectionStatus, fixed at construction and read-only outside this class.
    /// </summary>
    public class ConnectionStatusEventArgs : EventArgs
    {
        public ConnectionStatusEventArgs(ConnectionStatus connStatus)
        {
            Status = connStatus;
        }

        public ConnectionStatus Status { get; private set; }
    }

    /// <summary>
    /// Manages the subscription of dynamic index views when the engineer is online.
    /// Polls the dynamic indexes of the current view
    /// Sends a heartbeat on every poll
    /// Provides an event for the online status changed.
    /// </summary>
    public class SubscriptionMngr:IDisposable
    {
        #region members

        /// <summary>
        /// Milliseconds the poll thread sleeps after each cycle; the constructor only accepts
        /// values above zero.
        /// </summary>
        private int _pollInterval;
        private Thread _pollWorkerThread;
        private bool _isDisposing;
        private bool _isDisposed;
        /// <summary>
        /// Written only by the heartbeat completion handler, which compares against it so that
        /// Connected is raised only after a Timeout.
        /// </summary>
        private bool _isConnectionAlive = true;
        private IParameterDataView _currentView;
        /// <summary>
        /// Gate for the poll thread: Start sets it, Stop resets it, PollData blocks on it and
        /// IsStopped checks it.
        /// </summary>
        private ManualResetEvent _manualResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Cache keyed by object ID, then index ID, holding the bytes read in the current poll; it
        /// stays null until Start and is cleared at the start of each poll.
        /// </summary>
        private Dictionary<UInt16, Dictionary<byte, byte[]>> _objectID_IndexID_Data;

        /// <summary>
        /// Guards _currentView and the cache across the poll thread, SetCurrentView and Dispose.
        /// </summary>
        private readonly object _syncRoot = new object();


        #endregion

        #region ctor

        /// <summary>
        /// Uses a poll interval of 1000 ms.
        /// </summary>
        public SubscriptionMngr():this(1000)
        {
        }
        
        public SubscriptionMngr(int pollInterval)
        {
            if (pollInterval <= 0)
            {
                throw new InvalidOperationException("Poll interval for subscription has to be greater than zero.");
            }

            _pollInterval = pollInterval;
            // The thread starts at once but blocks at the gate until Start is called; as a
            // background thread it does not keep the process alive.
            _pollWorkerThread = new Thread(this.PollData);
            _pollWorkerThread.Name = "Sub_Mngr_Thread";
            _pollWorkerThread.Priority = ThreadPriority.Normal;
            _pollWorkerThread.IsBackground = true;
            _pollWorkerThread.Start();
        }
 
        #endregion

        #region events

        public event EventHandler<ConnectionStatusEventArgs> OnConnectionStatusUpdated;
        
        #endregion

        #region publics

        public bool IsStopped()
        {
            // Waits up to 100 ms for the gate and returns true if it stays closed, so a call on a
            // stopped manager takes about 100 ms.
            return !_manualResetEvent.WaitOne(100, false);
        }

        public void SetCurrentView(IParameterDataView parameterDataView)
        {
            // Under the lock, a new view takes effect between polls, never partway through one.
            lock (_syncRoot)
            {
                if (parameterDataView == null)
                {
                    throw new ArgumentNullException("parameterDataView");
                }

                if (_isDisposed)
                {
                    throw new ObjectDisposedException("SubscriptionMngr");
                }

                if (_currentView != null)
                {
                    _currentView = parameterDataView;
                }
                else
                {
                    _currentView = parameterDataView;
                }
            }
        }

        public void Stop()
        {
            // The poll thread finishes its current cycle and sleep, then blocks at the next
            // WaitOne.
            _manualResetEvent.Reset();
        }

        public void Start()
        {
            // Each Start begins with an empty cache, made before the poll thread is released.
            _objectID_IndexID_Data = new Dictionary<ushort, Dictionary<byte, byte[]>>();
            _manualResetEvent.Set();
        }

        #endregion

        #region privates

        private void PollData()
        {
            // The dispose flags are checked only once per cycle, after the sleep.
            while (!_isDisposing && !_isDisposed)
            {   
                _manualResetEvent.WaitOne();

                lock (_syncRoot)
                {
                    if (_currentView != null)
                    {
                        // Cleared on every poll, so cached bytes are only reused among index views
                        // within a single poll.
                        _objectID_IndexID_Data.Clear();
            
                        //Send heartbeat command to RCT                   
                        CreateAndExecuteHeartBeatCommand();
      
                        ReadOnlyCollection<IIndexDataView> dynamicIndexViews = _currentView.GetDynamicIndexViews();
                     
                        // With no dynamic indexes, the cycle sends only the heartbeat.
                        if (dynamicIndexViews.Count > 0)
                        {
                            foreach (IIndexDataView indexDataview in dynamicIndexViews)
                            {
                                CreateAndExecuteIndexCommand(indexDataview);
                            }
                        }
                    }
                    else
                    {
                        CreateAndExecuteHeartBeatCommand();
                    }
                }
                // Sleeping outside the lock lets SetCurrentView and Dispose get in between polls;
                // one cycle lasts the command time plus the interval, e.g. 1000 ms plus the reads.
                Thread.Sleep(_pollInterval);
             }
        }

        /// <summary>
        /// Every exception is logged and swallowed so the poll thread keeps running; link status is
        /// judged in the completion handler, not here.
        /// </summary>
        private void CreateAndExecuteHeartBeatCommand()
        {
            try
            {
                //Create ReadIndex command instance
                ReadIndex readIndex = new ReadIndex(GlobalConstants.BT_CONNECTION_OBJECT_ID, 0x00, 0x02);
                // The handler unsubscribes itself when the command completes.
                readIndex.OnCmdCompleteEventHandler += new OnCmdComplete(HeartBeatCommand_OnCmdCompleteEventHandler);

                //Execute Command
                CommunicationManagerSingleton.Instance.CommunicationClient.ExecuteCommand(readIndex);  

            }
            catch (CommandCreationFailedException cfEx)
            {
                LogWriter.Write(LogWriter.Level.ERROR, cfEx.Message);
                LogWriter.Write(cfEx);
            }
            catch (CommandFailedException cfEx)
            {
                LogWriter.Write(LogWriter.Level.ERROR, cfEx.Message);
                LogWriter.Write(cfEx);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
            }
           
        }

        private void CreateAndExecuteIndexCommand(IIndexDataView indexDataview)
        {
            try
            {
                byte[] readBytes;

                // If two views in one poll share an object ID and index ID, the first triggers a
                // read and the second gets a fresh copy of the cached bytes with no second
                // command.
                if (_objectID_IndexID_Data.ContainsKey(indexDataview.ObjectID) && _objectID_IndexID_Data[indexDataview.ObjectID].ContainsKey(indexDataview.ID))
                {
                    readBytes = new byte[_objectID_IndexID_Data[indexDataview.ObjectID][indexDataview.ID].Length];
                    Array.Copy(_objectID_IndexID_Data[indexDataview.ObjectID][indexDataview.ID], readBytes, _objectID_IndexID_Data[indexDataview.ObjectID][indexDataview.ID].Length );
                }
                else
                {
                    //Create ReadIndex command instance
                    ReadIndex readIndex = new ReadIndex(CustomBitConverter.GetBytes(indexDataview.ObjectID), indexDataview.ID, 0x00);
                    readIndex.OnCmdCompleteEventHandler += new OnCmdComplete(ReadIndexCommand_OnCmdCompleteEventHandler);
                    
                    //Execute Command
                    CommunicationManagerSingleton.Instance.CommunicationClient.ExecuteCommand(readIndex); 

                    // Copies IndexData as it stands once ExecuteCommand returns.
                    readBytes = new byte[readIndex.IndexData.Length];
                    Array.Copy(readIndex.IndexData, readBytes, readIndex.IndexData.Length);
                    // Stores the bytes, creating the inner dictionary for an object ID seen for
                    // the first time in this poll.
                    if (_objectID_IndexID_Data.ContainsKey(indexDataview.ObjectID))
                    {
                        if (_objectID_IndexID_Data[indexDataview.ObjectID].ContainsKey(indexDataview.ID))
                        {
                            _objectID_IndexID_Data[indexDataview.ObjectID][indexDataview.ID] = readBytes;
                        }
                        else
                        {
                            _objectID_IndexID_Data[indexDataview.ObjectID].Add(indexDataview.ID, readBytes);
                        }
                    }
                    else
                    {
                        _objectID_IndexID_Data.Add(indexDataview.ObjectID, new Dictionary<byte, byte[]>());
                        _objectID_IndexID_Data[indexDataview.ObjectID].Add(indexDataview.ID, readBytes);
                    }
                }

                //Update Index View with value
                try
                {
                    // A rejected value is only logged as a warning; any other exception reaches
                    // the outer catches, and in either case the loop goes on to the next index
                    // view.
                    indexDataview.SetValue(readBytes);
                }
                catch (InvalidOperationException ioEx)
                {
                    LogWriter.Write(LogWriter.Level.WARNING, ioEx.Message);
                }
               

            }
            catch (CommandCreationFailedException cfEx)
            {
                LogWriter.Write(LogWriter.Level.ERROR, cfEx.Message);
                LogWriter.Write(cfEx);
            }
            catch (CommandFailedException cfEx)
            {
                LogWriter.Write(LogWriter.Level.ERROR, cfEx.Message);
                LogWriter.Write(cfEx);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
            }
        }

        /// <summary>
        /// Detaches itself from the completed command and logs the result and error code at DEBUG
        /// level.
        /// </summary>
        void ReadIndexCommand_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            ((CommandBase)sender).OnCmdCompleteEventHandler -= new OnCmdComplete(ReadIndexCommand_OnCmdCompleteEventHandler);
            string sMessage = String.Format("Subscription Command Completed. Result:{0}, ErrorCode:{1}",e.Result.ToString(), e.ErrorCode.ToString() );
            LogWriter.Write(LogWriter.Level.DEBUG, sMessage);
        }

         void HeartBeatCommand_OnCmdCompleteEventHandler(object sender, CmdEventArgs e)
        {
            ((CommandBase)sender).OnCmdCompleteEventHandler -= new OnCmdComplete(HeartBeatCommand_OnCmdCompleteEventHandler);
            string sMessage = String.Format("Heartbeat Command Completed. Result:{0}, ErrorCode:{1}", e.Result.ToString(), e.ErrorCode.ToString());
            LogWriter.Write(LogWriter.Level.DEBUG, sMessage);
   
            // A heartbeat that gets no answer (Timeout) marks the link as down and raises
            // Disconnected on every such heartbeat. Any other result, including Success, raises
            // Connected only when the link was down before. Because the flag starts as true, the
            // first successful heartbeat raises nothing.
            switch (e.Result)
            {
                // Success and every result other than Timeout share this branch.
                case CmdResult.Success:
                default:
                    {
                        if (!_isConnectionAlive)
                        {
                            _isConnectionAlive = true;
                            if (this.OnConnectionStatusUpdated != null)
	                		{
                                // Handlers run asynchronously on a pool thread, not on the poll
                                // thread: one task calls each subscriber in turn.
                                EventHandler<ConnectionStatusEventArgs> handler = this.OnConnectionStatusUpdated;
                                System.Threading.Tasks.Task.Run(() => handler(this, new ConnectionStatusEventArgs(ConnectionStatus.Connected)));
	                		}
         
                        }
                    }
                    break;

                // Raises Disconnected on each timed-out heartbeat, even when the link was already
                // marked down.
                case CmdResult.Timeout:
                    {
                        _isConnectionAlive = false;
                        if (this.OnConnectionStatusUpdated != null)
                        {
                            EventHandler<ConnectionStatusEventArgs> handler = this.OnConnectionStatusUpdated;
                            System.Threading.Tasks.Task.Run(() => handler(this, new ConnectionStatusEventArgs(ConnectionStatus.Disconnected)));
                        }
                    }
                    break;
            }
        }
        
        
        
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Locks on the instance as well as on _syncRoot.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual void Dispose(bool isDispose)
        {
            lock (_syncRoot)
            {
                // Dispose(false) does nothing.
                if (isDispose)
                {
                    _isDisposing = true;
                    if (_pollWorkerThread.IsAlive)
                    {
                        _pollWorkerThread.Abort();
                    }
                    // _isDisposed is set only after the thread is stopped and the gate is closed,
                    // so SetCurrentView throws from then on.
                    _manualResetEvent.Close();
                    _isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Calls Dispose(), which runs the Dispose(true) path.
        /// </summary>
        ~SubscriptionMngr()
        {
            Dispose();
        }
        #endregion
    }
}
