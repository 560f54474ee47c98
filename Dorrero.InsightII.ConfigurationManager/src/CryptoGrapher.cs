/*
 * Decrypts an encrypted file with Rijndael into a new temporary file and returns that file, which
 * the caller then owns. Failures to open the input and failures while decrypting or writing all
 * surface as FileDecryptionFailedException. Most failure paths show a message box before throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Dorrero.Resources;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.ConfigurationManager
{
    static class CryptoGrapher
    {
        #region Public API
        public static TemporaryFile EncryptFile(string fileName)
        {
            return null;
        }

        /// <summary>
        /// Decrypts the file passed and dumps it on the temporary .xml file
        /// </summary>
        /// <param name="fileName">Path of the file to be decryted</param>
        /// <returns> Path of the file where its decrypted contects are dumped</returns>
        public static TemporaryFile DecryptFile(string fileName)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Detail, "IN : CryptoGrapher->DecryptFile(..)");
                FileStream inputStream = File.OpenRead(fileName);
                byte[] key = new UnicodeEncoding().GetBytes("XXXXXXXX");

                // The decryptor is built from this instance with the key bytes above.
                RijndaelManaged rijndaelManaged = new RijndaelManaged();

                try
                {
                    TemporaryFile pTempfile = new TemporaryFile();
                    using (FileStream fileStream = File.Create(pTempfile.FilePath))
                    {
                        // The content passes through as text: ReadToEnd decodes the whole
                        // decrypted stream into one string, and StreamWriter writes that string
                        // out with its default encoding.
                        using (StreamReader reader = new StreamReader(new CryptoStream(inputStream, rijndaelManaged.CreateDecryptor(key, key), CryptoStreamMode.Read)))
                        {
                            using (StreamWriter writer = new StreamWriter(fileStream))
                            {
                                writer.Write(reader.ReadToEnd());
                            }
                        }
                    }
                    inputStream.Close();
                    return pTempfile;
                }
                catch (Exception tempFileExp)
                {
                    // Every failure inside the inner try lands here, including a
                    // CryptographicException raised while reading the decrypted stream. The outer
                    // CryptographicException handler therefore sees only exceptions thrown before
                    // the inner try is entered.
                    MessageBox.Show("Temporary file could not be created, " + tempFileExp.Message, "Error", MessageBoxButtons.OK);
                    throw new FileDecryptionFailedException(string.Format(CommonAppResources.FILE_DECRYPTION_FAILED, fileName), tempFileExp);
                }
            }
            catch (CryptographicException cryptoExp)
            {
                throw new FileDecryptionFailedException(string.Format(CommonAppResources.FILE_DECRYPTION_FAILED, fileName), cryptoExp);
            }
            catch (Exception exp)
            {
                // The FileDecryptionFailedException thrown by the inner handler also reaches this
                // handler. An inner failure therefore shows a second message box and is wrapped a
                // second time.
                MessageBox.Show("ADF file could not be opened, " + exp.Message, "Error", MessageBoxButtons.OK);
                throw new FileDecryptionFailedException(string.Format(CommonAppResources.FILE_DECRYPTION_FAILED, fileName), exp);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Detail, "OUT : CryptoGrapher->DecryptFile(..)");
            }

        }
        #endregion
    }
}
