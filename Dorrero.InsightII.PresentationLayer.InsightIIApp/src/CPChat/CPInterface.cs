/*
 * Parses one typed command line into a ReadIndex or WriteIndex command and runs it through the
 * shared communication client. The line is echoed in a log box along with its request and response
 * packets and the returned status. A line that does not parse is reported and nothing is sent.
 * Errors from the device call are logged and shown, and the dialog stays open.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.CommunicationManager.Commands;
using Dorrero.InsightII.PresentationLayer.InsightIIApp;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.CPChat
{
    /// <summary>
    /// The engineering console: sends single CP (command protocol) commands to the connected device
    /// and logs each request and reply packet. A command line is one of
    ///   ReadIndex object index length      e.g. "ReadIndex 07FC 02 4"
    ///   WriteIndex object index data       e.g. "WriteIndex 0130 04 0A"
    /// with the object, index and data in hexadecimal and the length in decimal.
    /// </summary>
    public class CPInterface : PlainDialog
    {
        /// <summary>
        /// The transcript grows for the life of the dialog; each send appends to it.
        /// </summary>
        private readonly TextBox _log = new TextBox { Name = "txtLog", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Height = 240 };
        private readonly TextBox _command = new TextBox { Name = "txtCommand" };

        public CPInterface()
            : base("CP Chat")
        {
            AddRow(null, _log);
            AddRow("Command", _command);
            AddButtons(Send_Click);
            OkButton.Text = "Send";
            CloseButton.Text = "Close";
        }

        private void Send_Click(object sender, EventArgs e)
        {
            string line = _command.Text.Trim();
            // The line is echoed before parsing, so rejected lines also show in the log.
            _log.AppendText("> " + line + Environment.NewLine);
            // Removing empty entries lets the words be separated by more than one space.
            CommandBase command = Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            if (command == null)
            {
                _log.AppendText(CommonAppResources.INVALID_CP_CHAT_COMMAND + Environment.NewLine);
                return;
            }
            try
            {
                object status = CommunicationManagerSingleton.Instance.CommunicationClient.ExecuteCommand(command);
                // The packets are read after the call, once the command has filled them.
                _log.AppendText("  request  " + Hex(command.CPRequestPacket) + Environment.NewLine);
                _log.AppendText("  response " + Hex(command.CPResponsePacket) + Environment.NewLine);
                ReadIndex read = command as ReadIndex;
                // A read also shows the bytes it returned; a write shows only the status.
                _log.AppendText("< " + status + (read != null ? " " + Hex(read.IndexData) : string.Empty) + Environment.NewLine);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                _log.AppendText("< " + ex.Message + Environment.NewLine);
            }
        }

        /// <summary>
        /// Returns null for a wrong word count, an unknown command name (case is ignored) or a bad
        /// number. For "ReadIndex 07FC 02 4" the object is bytes 07 FC, the index is byte 02 and
        /// the length is 4. A length such as 256 overflows a byte and also gives null.
        /// </summary>
        private static CommandBase Parse(string[] words)
        {
            try
            {
                if (words.Length == 4 && string.Equals(words[0], "ReadIndex", StringComparison.OrdinalIgnoreCase))
                {
                    // Only the first byte of the index word is used, so "0102" gives index 01.
                    return new ReadIndex(Bytes(words[1]), Bytes(words[2])[0], byte.Parse(words[3], CultureInfo.InvariantCulture));
                }
                if (words.Length == 4 && string.Equals(words[0], "WriteIndex", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] data = Bytes(words[3]);
                    // The length sent is the byte count of the data, so "0A0B" gives length 2.
                    return new WriteIndex(Bytes(words[1]), Bytes(words[2])[0], (byte)data.Length, data);
                }
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            return null;
        }

        /// <summary>
        /// The bytes an even number of hexadecimal digits stand for.
        /// </summary>
        private static byte[] Bytes(string hex)
        {
            int discarded;
            // An odd digit count such as "7FC" is rejected, as is an empty word, so every byte has
            // two digits.
            if (hex.Length == 0 || hex.Length % 2 != 0 || !HexEncoding.InHexFormat(hex))
            {
                throw new FormatException();
            }
            return HexEncoding.GetBytes(hex, out discarded);
        }

        private static string Hex(byte[] bytes)
        {
            // A null packet prints as empty text.
            return bytes == null ? string.Empty : HexEncoding.ToHexFormatString(bytes);
        }
    }
}
