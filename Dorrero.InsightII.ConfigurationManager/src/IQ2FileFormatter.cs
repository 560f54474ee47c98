/*
 * Writes device data obtained through IConfigurationClient to local files in a fixed Insight1
 * layout. IQ2FileFormatterClient hands out formatters by type, creating each one at most once and
 * caching it. IQ2Insight1FileFormatter reads named fields with GetFieldData.
 * FormatAndSaveConfigFile writes them as tab-separated name and value text lines.
 * FormatAndSaveDataLogFile first writes that configuration file next to the target, then writes a
 * header of padded, tab-separated fields followed by every data log block. After the argument
 * check, both methods log any failure and return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    /// <summary>
    /// Factory class which creates FileFormatter objects. 
    /// </summary>
    public static class IQ2FileFormatterClient
    {
        #region Fields

        /// <summary>
        /// Formatter map which holds currently created IQ2FileFormatter objects. 
        /// </summary>
        private static Dictionary<IQ2FormatterType, IFileFormatter> _formattersMap = 
                                                new Dictionary<IQ2FormatterType, IFileFormatter>();
        #endregion Fields

        #region Methods

        /// <summary>
        /// Retrieves an existing(if exists) a new instance of the requested IQ2 formatter type. 
        /// </summary>
        /// <param name="type">IQ2 formatter type</param>
        /// <returns>An IQ2 formatter object. Null in the case of unrecognised IQ2 formatter type</returns>
        public static IFileFormatter GetIQ2Formatter(IQ2FormatterType type)
        {
            // A formatter already created for this type is returned again, so all callers share
            // one instance per type for the life of the process.
            if (_formattersMap.ContainsKey(type))
            {
                return _formattersMap[type];
            }
            // Only Insight1_Formatter is recognised. Any other type returns null and nothing is
            // stored, so every later request for it also returns null.
            if (type == IQ2FormatterType.Insight1_Formatter)
            {
                IFileFormatter i1Formatter = new IQ2Insight1FileFormatter();
                _formattersMap.Add(type, i1Formatter);
                return i1Formatter;
            }
            return null;
        }

        #endregion Methods
    }

    /// <summary>
    /// Writes the Insight1 layouts. It has no fields, so one cached instance can serve every
    /// request.
    /// </summary>
    public class IQ2Insight1FileFormatter : IFileFormatter
    {
        #region Methods
        /// <summary>
        /// Renders each byte as two hex digits and then upper-cases the result: {0x0A, 0xFF} gives
        /// "0aff" before ToUpper and "0AFF" after. An empty array gives an empty string.
        /// </summary>
        private static string BinaryArrayToHexString(byte[] rawBinaryData)
        {
            int startIndex = 0;
            int endIndex = rawBinaryData.Length - 1;
            StringBuilder hexString = new StringBuilder((endIndex - startIndex + 1) * 2);

            for (int i = startIndex; i <= endIndex; i++)
            {
                hexString.AppendFormat("{0:x2}", rawBinaryData[i]);
            }
            return hexString.ToString().ToUpper();
        }

        /// <summary>
        /// Formats the IQ Data and saves to a configuration file locally.
        /// </summary>
        /// <param name="filePath">Destination path for the file.</param>
        /// <returns>True if success, False if fails.</returns>
        public bool FormatAndSaveConfigFile(string filePath, IConfigurationClient configClient)
        {
            bool formattedWithNoErrors = true;
            // The parameter already has this type, so the is test fails only for null. The check
            // sits outside the try, so the exception reaches the caller instead of becoming a
            // false result.
            if (configClient is IConfigurationClient == false)
            {
                throw new ArgumentNullException("configClient");
            }
            try
            {

                #region DATE TIME MAKER (For Existing File)

                // StreamWriter creates the file or overwrites an existing one. Each line is the
                // field name, a tab, the value and CR LF.
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    string linebreak = "\r\n";
                    // DATIM and MAIN_SW are written as ASCII text; every other field is written as
                    // upper-case hex of its raw bytes.
                    writer.Write("DATIM\t" + Encoding.ASCII.GetString(configClient.GetFieldData("DATIM")) + linebreak);
                    writer.Write("CUR_SLEEP\t" + BinaryArrayToHexString((configClient.GetFieldData("CUR_SLEEP"))) + linebreak);
                    writer.Write("BACKUP_SLEEP\t" + BinaryArrayToHexString((configClient.GetFieldData("BACKUP_SLEEP"))) + linebreak);
                    writer.Write("ID_MAIN\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_MAIN"))) + linebreak);
                    writer.Write("ID_LOCAL\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_LOCAL"))) + linebreak);
                    writer.Write("ID_RESOLVE\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_RESOLVE"))) + linebreak);
                    writer.Write("ID_POWER\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_POWER"))) + linebreak);
                    writer.Write("ID_OPTION1\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_OPTION1"))) + linebreak);
                    writer.Write("ID_OPTION2\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_OPTION2"))) + linebreak);
                    writer.Write("ID_OPTION3\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_OPTION3"))) + linebreak);
                    writer.Write("ID_OPTION4\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_OPTION4"))) + linebreak);
                    writer.Write("ID_MANU\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_MANU"))) + linebreak);
                    writer.Write("NOTES\t" + BinaryArrayToHexString((configClient.GetFieldData("NOTES"))) + linebreak);
                    writer.Write("ID_CSUM\t" + BinaryArrayToHexString((configClient.GetFieldData("ID_CSUM"))) + linebreak);
                    writer.Write("OLD_SLEEP\t" + BinaryArrayToHexString((configClient.GetFieldData("OLD_SLEEP"))) + linebreak);
                    writer.Write("MANU_CFIG\t" + BinaryArrayToHexString((configClient.GetFieldData("MANU_CFIG"))) + linebreak);
                    writer.Write("MANU_CSUM\t" + BinaryArrayToHexString((configClient.GetFieldData("MANU_CSUM"))) + linebreak);
                    writer.Write("CUST_CFIG\t" + BinaryArrayToHexString((configClient.GetFieldData("CUST_CFIG"))) + linebreak);
                    writer.Write("CUST_CSUM\t" + BinaryArrayToHexString((configClient.GetFieldData("CUST_CSUM"))) + linebreak);
                    writer.Write("DEF_CFIG\t" + BinaryArrayToHexString((configClient.GetFieldData("DEF_CFIG"))) + linebreak);
                    writer.Write("DEF_CSUM\t" + BinaryArrayToHexString((configClient.GetFieldData("DEF_CSUM"))) + linebreak);
                    writer.Write("UNUSED1\t" + BinaryArrayToHexString((configClient.GetFieldData("UNUSED1"))) + linebreak);
                    writer.Write("UNUSED2\t" + BinaryArrayToHexString((configClient.GetFieldData("UNUSED2"))) + linebreak);
                    writer.Write("MAIN_SW\t" + Encoding.ASCII.GetString(configClient.GetFieldData("MAIN_SW")) + linebreak);
                }

                #endregion
            }
            catch (Exception e)
            {
                // Any exception while fetching fields or writing is logged and reported as false.
                // Lines written before the failure stay in the file once the writer is disposed.
                LogWriter.Write(e);
                formattedWithNoErrors = false;
            }
            finally
            {
                // Logged on both success and failure.
                LogWriter.Write(LogWriter.Level.DEBUG, "IQ2Insight1FileFormatter ---> FormatAndSaveConfigFile");
            }
            return formattedWithNoErrors;
        }

        /// <summary>
        /// Formats the IQ Data and saves it to a data log file, together with its related configuration file, locally.
        /// </summary>
        /// <param name="filePath">Destination path for the file.</param>
        /// <returns>True if success, False if fails.</returns>
        public bool FormatAndSaveDataLogFile(string filePath, IConfigurationClient configClient)
        {
            bool formattedWithNoErrors = true;
            if (configClient is IConfigurationClient == false)
            {
                throw new ArgumentNullException("configClient");
            }
            try
            {
                string configurationFilePath = string.Empty;
                try
                {
                    // The configuration file goes next to the data log with the same base name and
                    // a .ucf extension, so logs\run1.log gives logs\run1.ucf. If the Path calls
                    // throw, a timestamped name is used instead.
                    configurationFilePath = Path.GetDirectoryName(filePath) +
                                            Path.DirectorySeparatorChar +
                                            Path.GetFileNameWithoutExtension(filePath) +
                                            ".ucf"; // The configuration file ends in .ucf
                }
                catch (Exception)
                {
                    // Invalid Path, Create another Path.
                    configurationFilePath = @"C:\Config File (" + DateTime.Now.ToString() + ").ucf";
                }

                //First Write the Related Configuration File.
                FormatAndSaveConfigFile(configurationFilePath, configClient);

                // The configuration write's result is not checked, so the data log below is
                // written whether or not that call succeeded. FileMode.Create overwrites any
                // existing data log.
                using (FileStream fStream = new FileStream(filePath, FileMode.Create))
                {
                    // ASCII encoding turns each character into exactly one byte, so the byte
                    // counts below equal character counts.
                    ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                    // Write(byte[]) emits the bytes with no length prefix, so each field appears
                    // in the file exactly as given.
                    BinaryWriter writer = new BinaryWriter(fStream);

                    //Write SYNC
                    uint sync = BitConverter.ToUInt32(configClient.GetFieldData("SYNC"), 0);
                    // SYNC is read as a 4-byte unsigned integer in the machine's byte order and
                    // written as decimal text, left-padded with ASCII '0' to 12 characters: 1234
                    // becomes 000000001234. A uint has at most 10 digits, so at least two padding
                    // characters are always added.
                    string strSync = sync.ToString();
                    byte[] sByte = encoding.GetBytes(strSync);
                    int insertionLength = 0;
                    insertionLength = 12 - sByte.Length;
                    if(insertionLength > 0)
                    {
                        byte[] InsertedBytes = Enumerable.Repeat((byte)0x30, insertionLength).ToArray();
                        writer.Write(InsertedBytes);
                    }
                    writer.Write(sByte);
                    // A tab (0x09) ends each header field up to and including the actuator data.
                    writer.Write((byte)0x09);

                    //Write RTC
                    uint rtc = BitConverter.ToUInt32(configClient.GetFieldData("RTC"), 0);
                    // RTC uses the same 12-character zero padding as SYNC.
                    sByte = encoding.GetBytes(rtc.ToString());
                    insertionLength = 12 - sByte.Length;
                    if (insertionLength > 0)
                    {
                        byte[] InsertedBytes = Enumerable.Repeat((byte)0x30, insertionLength).ToArray();
                        writer.Write(InsertedBytes);
                    }
                    writer.Write(sByte);
                    writer.Write((byte)0x09);

                    //Write Notes
                    string notes = Path.GetFileNameWithoutExtension(filePath);
                    sByte = encoding.GetBytes(notes);
                    // Notes is the data log's file name without extension, right-aligned in 12
                    // characters. Shorter names are left-padded with spaces ("run1" gives eight
                    // spaces then "run1"). Longer names keep only their last 12 bytes
                    // ("abcdefghijklmnop" gives "efghijklmnop"). A name of exactly 12 is written
                    // as it is.
                    insertionLength = 12 - sByte.Length;
                    if (insertionLength > 0)
                    {
                        byte[] InsertedBytes = Enumerable.Repeat((byte)0x20, insertionLength).ToArray();
                        writer.Write(InsertedBytes);
                        writer.Write(sByte);
                    }
                    else if(sByte.Length > 12)
                    {
                        writer.Write(sByte, sByte.Length - 12 , 12);
                    }
                    else if(insertionLength == 0)
                    {
                        writer.Write(sByte);
                    }
                    writer.Write((byte)0x09);

                    //Write Date state was written, ddd dd mmm yyyy hh:mm:ss
                    string savedate = DateTime.Now.ToString("ddd dd MMM yyyy HH:mm:ss");
                    // The save time uses the local clock in 24-hour form, with day and month names
                    // from the current culture, and is written without padding.
                    sByte = encoding.GetBytes(savedate);
                    writer.Write(sByte);
                    writer.Write((byte)0x09);

                    //Write MAIN SW
                    sByte = configClient.GetFieldData("MAIN_SW");
                    // MAIN_SW bytes are used as raw text. Fewer than 4 bytes are left-padded with
                    // ASCII '0', so "12" gives "0012"; more than 4 are cut to their first 4.
                    insertionLength = 4 - sByte.Length;
                    if (insertionLength > 0)
                    {
                        byte[] InsertedBytes = Enumerable.Repeat((byte)0x30, insertionLength).ToArray();
                        writer.Write(InsertedBytes);
                    }
                    writer.Write(sByte, 0, Math.Min(4, sByte.Length));
                    writer.Write((byte)0x09);

                    //Write Relays config
                    writer.Write(configClient.GetFieldData("RELAY_CONFIG"));
                    // Relay and actuator data go out as raw bytes with a tab after each. Stroke
                    // constraint and resolver count follow back to back with no separator, and the
                    // header then ends with 0x1A and a CR.
                    writer.Write((byte)0x09);

                    //Write Actuator Config Data
                    writer.Write(configClient.GetFieldData("ACTUATOR_CONFIG_DATA"));
                    writer.Write((byte)0x09);

                    //Write Stroke Constraint
                    writer.Write(configClient.GetFieldData("STROKE_CONSTRANT"));

                    //Write Resolver Count
                    writer.Write(configClient.GetFieldData("RESOLVER_COUNT"));

                    //Write end-of-file marker
                    writer.Write((byte)0x1A);

                    //Write CR
                    writer.Write((byte)0x0D);
                    //Write each Data Log block line by line.
                    foreach (var iqDataBlockID in configClient.GetAvailableDataBlockIDs())
                    {
                        // Each block is written raw, in the order GetAvailableDataBlockIDs returns
                        // the IDs, followed by a CR.
                        writer.Write(configClient.GetDataLogBlock(iqDataBlockID));
                        writer.Write((byte)0x0D);
                    }

                    //Close Stream
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                // Any exception in either file's path is logged and reported as false.
                LogWriter.Write(e);
                formattedWithNoErrors = false;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.DEBUG, "IQ2Insight1FileFormatter ---> FormatAndSaveDataLogFile");
            }
            return formattedWithNoErrors;
        }
        #endregion Methods
    }
}
