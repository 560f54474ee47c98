using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Dorrero.InsightII.Utilities;
using ICSharpCode.SharpZipLib.Zip;

namespace Dorrero.InsightII.ADFStoreBuilder
{
    /// <summary>
    /// Lays the ADF store from the readable definitions: every *.adf becomes *.eadf and every
    /// *.msf becomes *.emsf, encrypted as ConfigurationManager's CryptoGrapher.DecryptFile reads
    /// them; other files (help pages, the default configuration each ADF names) are copied. The same files are packed into the ADF install
    /// package, a zip with the password GlobalConstants.ADF_STORE_ZIP_PASSWORD.
    /// Usage: Dorrero.InsightII.ADFStoreBuilder dataFolder storeFolder installPackage.zip
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: Dorrero.InsightII.ADFStoreBuilder dataFolder storeFolder installPackage.zip");
                return 2;
            }
            Directory.CreateDirectory(args[1]);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(args[2])))
            {
                zip.Password = GlobalConstants.ADF_STORE_ZIP_PASSWORD;
                foreach (string source in Directory.GetFiles(args[0]))
                {
                    string extension = Path.GetExtension(source).ToLowerInvariant();
                    bool encrypt = extension == ".adf" || extension == ".msf";
                    string name = Path.GetFileNameWithoutExtension(source) + (encrypt ? ".e" + extension.Substring(1) : extension);
                    byte[] content = File.ReadAllBytes(source);
                    if (encrypt)
                    {
                        content = Encrypt(content);
                    }
                    File.WriteAllBytes(Path.Combine(args[1], name), content);

                    zip.PutNextEntry(new ZipEntry(name));
                    zip.Write(content, 0, content.Length);
                    zip.CloseEntry();
                }
            }
            return 0;
        }

        /// <summary>
        /// Rijndael with its defaults (AES-128, CBC, PKCS7), key and IV both the UTF-16 bytes of
        /// the key string of CryptoGrapher.DecryptFile.
        /// </summary>
        static byte[] Encrypt(byte[] plain)
        {
            byte[] key = new UnicodeEncoding().GetBytes("XXXXXXXX");
            using (RijndaelManaged rijndael = new RijndaelManaged())
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, key))
            {
                return encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
        }
    }
}
