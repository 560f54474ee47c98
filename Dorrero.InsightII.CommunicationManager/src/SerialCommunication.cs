using System;
using System.IO.Ports;
using System.Threading;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.CommunicationManager
{
    // <summary>
    // This is a concrete class which abstracts the communication via
    // Serial.
    // </summary>
    public class SerialCommunication : ICommInterface
    {
        #region @Private declarations

        private string _portName;
        private SerialPort _serialPort;
        private int _baudrate;
        private Parity _parity;
        private int _characterSize;
        private StopBits _stopBits;
        private AutoResetEvent _eventRead;
        private bool _boolIsConnected;
        /// <summary>
        /// Timeouts are in milliseconds for SerialPort, so reads and writes give up after 10
        /// seconds.
        /// </summary>
        private int _readTimeOut = 10000;
        private int _writeTimeOut = 10000;
        private int _readBufferSize = 4096;
        private int _writeBufferSize = 4096;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        /// <param name="parity"></param>
        /// <param name="charSize"></param>
        /// <param name="stopBits"></param>
        public SerialCommunication(string portName, int baudRate,
                            Parity parity, int charSize, StopBits stopBits)
        {
            // Only stores the settings; the port is created and opened in Connect.
            _portName = portName;
            _baudrate = baudRate;
            _characterSize = charSize;
            _parity = parity;
            _stopBits = stopBits;
        }

        #region SerialPort Event Handlers

        // <summary>
        // Secondary thread event which waits for gets fired when
        // serial port receives threshold number of bytes
        // </summary>
        // <param name="sender"></param>
        // <param name="e"></param>
        private void SerialDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on a SerialPort worker thread, not the caller's thread.
            SerialPort port = (SerialPort) sender;
            if (e.EventType == SerialData.Chars)
            {
                // Raising the threshold back to the buffer size stops further events until
                // GetResponse lowers it for the next read.
                port.ReceivedBytesThreshold = _readBufferSize;
                // Wakes the thread blocked in GetResponse.
                _eventRead.Set();
            }
        }

        #endregion

        #region ICommInterface implementation

        #region Properties

        /// <summary>
        /// Concrete class exposes this property to
        /// get connection status
        /// </summary>
        public bool Connected
        {
            get { return _boolIsConnected; }
        }

        #endregion Properties

        /// <summary>
        /// Overridden method from IcommInteface to handle
        /// exception related to closing of serial port.
        /// </summary>
        public void Disconnect()
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: SerialComm: Disconnect");

            // Must follow Connect; _serialPort is null before Connect and after a previous
            // Disconnect.
            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
            }
            _boolIsConnected = false;
            _serialPort = null;

            LogWriter.Write(LogWriter.Level.Verbose, "Out: SerialComm: Disconnect");
        }

        /// <summary>
        /// Overridden method from IcommInteface to handle
        /// exception related to opening of serial port.
        /// </summary>
        public void Connect()
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: SerialComm: Connect");

            // Any earlier port is closed so that only one open handle exists for the port name.
            if (_serialPort != null)
            {
                _serialPort.Close();
            }

            // A fresh SerialPort is built on every Connect, so settings changed in the fields take
            // effect on reconnect.
            _serialPort = new SerialPort();

            _serialPort.PortName = _portName;
            _serialPort.BaudRate = _baudrate;
            _serialPort.DataBits = _characterSize;
            _serialPort.Parity = _parity;
            _serialPort.StopBits = _stopBits;
            _serialPort.ReadTimeout = _readTimeOut;
            _serialPort.WriteTimeout = _writeTimeOut;
            // Buffer sizes have to be set before Open, because SerialPort rejects these changes on
            // an open port.
            _serialPort.ReadBufferSize = _readBufferSize;
            _serialPort.WriteBufferSize = _writeBufferSize;
            // Starting the threshold at the full buffer size keeps DataReceived quiet until
            // GetResponse asks for a smaller count.
            _serialPort.ReceivedBytesThreshold = _readBufferSize;

            _serialPort.DataReceived +=
                        new SerialDataReceivedEventHandler(SerialDataReceived);

            // Throws if the port is missing or in use; in that case _boolIsConnected stays false.
            _serialPort.Open();

            _boolIsConnected = true;
            // GetResponse waits on this event, so reads are only valid after a successful Connect.
            _eventRead = new AutoResetEvent(false);
            LogWriter.Write(LogWriter.Level.Verbose, "out: SerialComm: Connect");
        }

        /// <summary>
        /// Receives the data without waiting. Overridden method from 
        /// IcommInteface to read received data from the buffer.
        /// </summary>
        /// <param name="readDataArray"></param>
        /// <param name="numberOfBytesRead"></param>
        /// <returns></returns>
        CmdResult ICommInterface.ReadData(out byte[] readDataArray, out int numberOfBytesRead)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: SerialComm: ReadData");
            
            // This path never reads; it always reports CommunicationFailure with a one-byte array
            // and a count of zero.
            readDataArray = new byte[1];
            numberOfBytesRead = 0;
            return CmdResult.CommunicationFailed;
        }

        /// <summary>
        /// reads back exactly one telepartner message from the serial port
        /// </summary>
        /// <param name="bytesCPMessage"></param>
        /// <returns></returns>
        private void ReadTPMessage(out byte[] bytesCPMessage)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "In: SerialComm: FetchCPPacket");
            try
            {
                // The 3-byte header carries the payload length in bytes 1 and 2, most significant
                // byte first.
                byte[] bytesTransportLayerHeader = new byte[3];
                if (!GetResponse(ref bytesTransportLayerHeader, 3))
                {
                    throw new Exception(CommonAppResources.SERIAL_TIMEOUT_HEADER);
                }

                byte[] bytesDataLength = new byte[2];

                Array.Copy(bytesTransportLayerHeader, 1, bytesDataLength,
                           0, 2);
                // Reversing suits little-endian BitConverter; header bytes 01 02 become 02 01 and
                // decode as 0x0102, which is 258.
                Array.Reverse(bytesDataLength);

                int iRecvSize = BitConverter.ToUInt16(bytesDataLength, 0);
                byte[] bytesTelePartnerMessage = new byte[iRecvSize];
                // A length of zero gives an empty payload request, and the result is the 3-byte
                // header alone.
                if (!GetResponse(ref bytesTelePartnerMessage, iRecvSize))
                {

                    throw new Exception(CommonAppResources.SERIAL_TIMEOUT_PACKET);
                }
                // The returned message is header plus payload, so a 258-byte payload gives 261
                // bytes.
                bytesCPMessage = new byte[iRecvSize + 3];
                Array.Copy(bytesTransportLayerHeader, 0, bytesCPMessage, 0, 3);
                Array.Copy(bytesTelePartnerMessage, 0, bytesCPMessage, 3, iRecvSize);
                LogWriter.Write(LogWriter.Level.Verbose, "Out: SerialComm: FetchCPPacket");

            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                // Logged here and rethrown, so callers see the original failure.
                throw ex;
            }


        }

        /// <summary>
        /// Waits for the response from the serial port
        /// till timeout. This method is used by the packet
        /// type like index which has the size of the packet
        /// embedded in the packet itself.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="iSizeToRead"></param>
        /// <returns>true if the data was read before the timeout</returns> 
        private bool GetResponse(ref byte[] buffer, int iSizeToRead)
        {
            // Clears any signal left from an earlier read so the wait below only counts new data.
            _eventRead.Reset();
            // If enough bytes are already buffered, the read happens at once without waiting.
            if (_serialPort.BytesToRead < iSizeToRead)
            {
                lock (_serialPort.BaseStream)
                {
                    // The threshold is lowered to the exact byte count wanted, so DataReceived
                    // fires once that many bytes have arrived.
                    _serialPort.ReceivedBytesThreshold = iSizeToRead;
                }

                // Waits at most ReadTimeout; on timeout the caller's buffer is set to null and
                // false is returned.
                if (!_eventRead.WaitOne(_serialPort.ReadTimeout))
                {
                    LogWriter.Write(LogWriter.Level.Verbose, CommonAppResources.TIMEOUT);
                    buffer = null;
                    return false;
                }
            }
            // Reads the whole length of the supplied buffer.
            _serialPort.Read(buffer, 0, buffer.Length);
            return true;
        }

        /// <summary>
        /// Writes the data to the serial port while handling
        /// the exceptions.
        /// </summary>
        /// <param name="writeDataArray"></param>
        /// <returns></returns>
        bool ICommInterface.WriteData(byte[] writeDataArray)
        {
            try
            {
                if (!_boolIsConnected)
                {
                    throw new Exception(CommonAppResources.SERIAL_PORT_DISCONNECT);
                }
                // Unread bytes from earlier traffic are discarded, so the next reply is not mixed
                // with stale data.
                if (_serialPort.BytesToRead > 0)
                {
                    _serialPort.ReadExisting();
                }

                _serialPort.BaseStream.Flush();
                // The message is logged before it is written, so it also appears in the log when
                // the write fails.
                CommunicationLogger.LogSentMessage(writeDataArray);
                _serialPort.Write(writeDataArray, 0, writeDataArray.GetLength(0));
                
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.Error, 
                    "ICommInterface.WriteData - " + ex.Message);
                throw ex;
            }
        }

        #endregion
    }
}
