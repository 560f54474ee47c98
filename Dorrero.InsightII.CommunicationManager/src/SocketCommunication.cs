/*
 * Implements ICommInterface over an IBluetoothClient and a stored BluetoothEndPoint. Writes go
 * straight to the client's NetworkStream, and any write failure becomes a
 * CommunicationFailedException. Reads assemble one whole packet: FetchCPPacket asks GetResponse
 * for a three-byte header, takes the payload length from its last two bytes and asks again for
 * that many bytes. GetResponse polls the stream with sleeps until enough bytes arrive, the client
 * disconnects or the retries run out. ReadData turns socket errors into
 * CommunicationFailedException, which CommunicationClient catches while listening and rethrows
 * while writing.
 */
using System;
using System.Net.Sockets;
using Dorrero.InsightII.CommunicationManager.Bluetooth;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.CommunicationManager
{
    /// <summary>
    /// This class is the communication implementation
    /// for the Bluetooth socket interface.
    /// </summary>
    class SocketCommunication : ICommInterface
    {
        private IBluetoothClient _bluetoothClient;
        private BluetoothEndPoint _bluetoothEndPoint;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="remoteEP"></param>
        public SocketCommunication(BluetoothEndPoint remoteEP, 
                                   IBluetoothClient bluetoothClient)
        {
            _bluetoothEndPoint = remoteEP;
            _bluetoothClient = bluetoothClient;
        }

        #region ICommInterface Members

        /// <summary>
        /// Overridden method of the base class. Called to connect
        /// to Client Socket.
        /// </summary>
        public void Connect()
        {
            _bluetoothClient.Connect(_bluetoothEndPoint);
        }

        /// <summary>
        /// Returns the connected state of the socket.
        /// </summary>
        public bool Connected
        {
            get
            {
                return _bluetoothClient.Connected;
            }
        }

        /// <summary>
        /// Called to disconnect the client socket.
        /// </summary>
        public void Disconnect()
        {
            _bluetoothClient.Dispose();
        }

        /// <summary>
        /// Read data from client interface
        /// </summary>
        /// <param name="iReadDataSize">
        /// This parameter in Out parameter which represents
        /// the size of the read data array.
        /// </param>
        /// <returns>Array of bytes</returns>
        public CmdResult ReadData(out byte[] readDataArray, 
                                  out int numberOfBytesRead)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: SocketComm: ReadData");
            try
            {
                // A timeout or disconnection comes back as a status, not an exception. In that
                // case readDataArray is a three-byte zero array, so numberOfBytesRead is 3
                // although no packet was read.
                CmdResult eStatus = 
                    FetchCPPacket(out readDataArray);

                CommunicationLogger.LogReceivedMessage(readDataArray);
                numberOfBytesRead = readDataArray.Length;

                LogWriter.Write(LogWriter.Level.Verbose, 
                    "Out: SocketComm: ReadData");
                
                return eStatus;
            }
            catch (CommunicationFailedException)
            {
                // Already the type CommunicationClient handles, so it passes through unchanged.
                throw;
            }
            catch (System.IO.IOException ioex)
            {
                LogWriter.Write(LogWriter.Level.Error, 
                                "GetResponse - IOException" + ioex.Message);
                if (ioex.InnerException is SocketException)
                {
                    SocketException se = (SocketException)ioex.InnerException;
                    // An IOException wrapping a socket error other than native code 10035 is
                    // reported as a broken connection. Code 10035, and IOExceptions without an
                    // inner SocketException, are rethrown as they are.
                    if (!se.NativeErrorCode.Equals(10035))
                    {
                        throw new CommunicationFailedException("Connection with device is broken", se);
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (SocketException se)
            {
                LogWriter.Write(LogWriter.Level.Error,
                                "GetResponse - SocketException" + se.Message);
                // The same 10035 rule applies to a SocketException thrown directly.
                if (!se.NativeErrorCode.Equals(10035))
                {
                    throw new CommunicationFailedException("Connection with device is broken", se);
                }
                else
                {
                    throw se;
                }
            }
            catch (Exception e)
            {
                LogWriter.Write(e);
                readDataArray = null;
                numberOfBytesRead = 0;
                throw;
            }

        }

        /// <summary>
        /// Write data to client interface.
        /// </summary>
        public bool WriteData(byte[] writeDataArray)
        {
            try
            {
                NetworkStream s = _bluetoothClient.GetStream();
                CommunicationLogger.LogSentMessage(writeDataArray);
                s.Write(writeDataArray, 0, writeDataArray.GetLength(0));
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.Error, 
                    "ICommInterface.WriteData - " + ex.Message);
                // Wrapping every failure lets CommunicationClient's ReadyToSend finish the command
                // as CommunicationFailed and rethrow.
                throw new CommunicationFailedException("Bluetooth connection has been lost.", ex);
            }
        }

        #region Packet and message decipherment methods
        
        /// <summary>
        /// Called to fetch the complete CP message from data received.
        /// <remarks>
        /// Returns the failure check result to the calling function i.e.
        /// ReadData.
        /// </remarks>
        /// </summary>
        /// <param name="bytesCPMessage"></param>
        /// <returns></returns>
        private CmdResult FetchCPPacket(out byte[] bytesCPMessage)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: SocketComm: FetchCPPacket");

            // read back the TP header
            byte[] bytesRecdHeader = new byte[3];
            CmdResult iFailureStatus = GetResponse(ref bytesRecdHeader, 3);
            if (iFailureStatus != CmdResult.Success)
            {
                // On failure the caller receives a three-byte zero array together with the failure
                // status.
                bytesCPMessage = new byte[3];
                return iFailureStatus;
            }

            // work out how much data is coming from the device - based on receive data size
            byte[] byteRecvSize = new byte[2];
            Array.Copy(bytesRecdHeader, 1, byteRecvSize, 0, 2);
            Array.Reverse(byteRecvSize);

            // The length arrives high byte first, so reversing it before BitConverter.ToUInt16
            // reads it correctly on a little-endian host. Example: header bytes x, 0x00, 0x05 give
            // 5, so 5 more bytes are read and the packet is 8 bytes long.
            int iRecvSize = BitConverter.ToUInt16(byteRecvSize, 0);
            byte[] bytesRecdData = new byte[iRecvSize];

            // wait for the rest of the packet to arrive
            iFailureStatus = GetResponse(ref bytesRecdData, iRecvSize);
            if (iFailureStatus != CmdResult.Success)
            {
                bytesCPMessage = new byte[3];
                return iFailureStatus;
            }
            // The result is the header followed by the payload, iRecvSize + 3 bytes in total.
            bytesCPMessage = new byte[iRecvSize + 3];
            Array.Copy(bytesRecdHeader, 0, bytesCPMessage, 0, 3);
            Array.Copy(bytesRecdData, 0, bytesCPMessage, 3, iRecvSize);

            LogWriter.Write(LogWriter.Level.Verbose, "Out: SocketComm: FetchCPPacket");
            return CmdResult.Success;

        }


        /// <summary>
        /// Read data from the Bluetooth socket
        /// </summary>
        private CmdResult GetResponse(ref byte[] buffer, int iSizeToRead)
        {
            // Polls the stream until iSizeToRead bytes have been placed in buffer, returning
            // Success, Timeout or BluetoothDisconnected. The stream object stays locked for the
            // whole wait, so readers locking the same stream do not interleave.
            NetworkStream networkStream = _bluetoothClient.GetStream();
            CmdResult response = CmdResult.Error;
            lock (networkStream)
            {
                int read = 0;
                int index = 0;
                int count = 0;

                System.Threading.Thread.Sleep(20);
                do
                {
                    if (!_bluetoothClient.Connected)
                    {
                        // A dropped connection is checked before the timeout on every pass and
                        // returns at once; returning releases the lock.
                        return CmdResult.BluetoothDisconnected;
                    }

                    // count rises only on passes that leave bytes outstanding, and each such pass
                    // sleeps 100 ms. Timeout therefore comes after 31 such passes, roughly 3.1
                    // seconds plus the initial 20 ms.
                    if (count > 30)
                    {
                        response = CmdResult.Timeout;
                        break;
                    }

                    read = 0;
                    if (networkStream.DataAvailable)
                    {
                        // iSizeToRead shrinks by each read, so index plus the remaining count
                        // always equals the requested size. Example: a request for 10 that gets 4
                        // leaves index 4 and asks for 6 next.
                        read = networkStream.Read(buffer, index, iSizeToRead);
                        index += read;
                    }

                    if (read > 0)
                    {
                        response = CmdResult.Incomplete;
                    }
                    
                    if (iSizeToRead - read > 0)
                    {
                        iSizeToRead -= read;
                        System.Threading.Thread.Sleep(100);
                        count++;
                    }
                    else 
                    {
                        // A request for zero bytes, such as a zero length field, succeeds on the
                        // first pass without reading.
                        response = CmdResult.Success;
                    }
                }
                while (response != CmdResult.Success);
            }
            return response;
        }

        #endregion

        #endregion
    }

}
