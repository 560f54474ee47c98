/*
 * Stores the user list as a Rijndael-encrypted XML file and serves create, delete, update and read
 * requests against it. The first request decrypts the file to a temporary plain copy, validates it
 * against an XSD embedded in the assembly, deserializes it into a cached UserDigest and deletes
 * the copy. Each later change edits that cache, and RunSerializer writes the whole digest back
 * over the file, encrypted. SchemaValidationFailedException and FileDecryptionFailedException
 * leave the public methods unwrapped; other failures are logged and rethrown wrapped with a
 * CommonAppResources message.
 */
namespace Dorrero.InsightII.UserManagement
{
	using System;
	using System.Collections;
	using System.Collections.Generic;  
    using System.Reflection;
    using System.IO;
    using System.Xml;
	using System.Xml.Serialization;
	using System.Xml.Schema;
    using System.Security.Cryptography;    
	using System.Text;
	
	using Dorrero.Resources;
	using Dorrero.InsightII.Interfaces;
	using Dorrero.InsightII.Utilities;

    public class XMLStorageProvider : IStorageProvider
    {
        #region Constants

        //Component name
		private const		string		COMPONENT_NAME              = "XMLStorageProvider";
		private const		string		MENIFEST_RES_USERDIGEST		= "Dorrero.InsightII.Utilities.XSD.UserDigest.xsd";
		private const       string      CSP_KEY						= "MyKeyContainer";
		private const       string      CSP_RSA_KEY					= "rsaKey";
		private const       string      ROOTTAG_ENCRYPTXML			= "connectionString";
		private const       string      CONTAINER_ATTRIBUTE			= "ConnStrValue";       
		
		#endregion

		#region Private Variables
		
		private	string	_thisProviderPath;
		/// <summary>
		/// Loaded on first use and then kept. Changes go to this object and then to the file, so
		/// file edits made by other means after loading are not seen.
		/// </summary>
		private	UserDigest _thisUserDigest;
		/// <summary>
		/// EncryptXML and DecryptXML derive key and IV from this value, so existing files can only
		/// be read with the same value.
		/// </summary>
		private string _encryptionKey="password";
		
		#endregion


		#region Constructor list

		/// <summary>
		/// A missing file is only logged here. Each public method checks File.Exists again and
		/// returns null or false when the file is absent.
		/// </summary>
		public XMLStorageProvider(string providerPath)
		{
			try
			{
				_thisProviderPath = providerPath;
				if (!(File.Exists(_thisProviderPath)))
				{
					throw new FileNotFoundException();
				}
			}
			catch (FileNotFoundException ex)
			{
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
			}
        }

		#endregion //Constructors

        #region Public Methods
		
		/// <summary>
		/// A null or empty name raises an exception that is rethrown wrapped with
		/// XMLSTORAGE_CREATE_USER_FAILED. A name already present, in any letter case, is logged and
		/// yields null with no write. The returned UserInfo carries a new GUID as its id.
		/// </summary>
		public IUserInfo CreateUser(string userName, string description, string hashPwd)
		{
			IUserInfo userinfo=null;

			try
			{
				if (string.IsNullOrEmpty(userName))
				{
					throw new NullReferenceException();
				}

				if (File.Exists(_thisProviderPath))
				{
					if(_thisUserDigest == null)
						_thisUserDigest = ReadUserDigestInformation();

					UserDigestUser[] users = _thisUserDigest.user;
                    if(users != null)
                    {
						UserDigestUser existingUser = GetUserByName(users,userName);

						//Does Name Exist already?
						if(existingUser != null)
						{				
							string msg=string.Format("User {0} already exist in system",userName);
							LogWriter.Write(LogWriter.Level.ERROR,msg);
							return null;
						}
					}
					
					UserDigestUser newUser = new UserDigestUser();
                    newUser.id = System.Guid.NewGuid().ToString();
					newUser.name = userName;
					newUser.description = description;
					newUser.password = hashPwd;

					// Arrays cannot grow, so a new array is built; with no users yet it holds only
					// the new entry, and with 2 users it becomes a 3-element array.
					if(users == null)
					{
						_thisUserDigest.user = new UserDigestUser[] { newUser };
						users = _thisUserDigest.user;
					}
					else
					{
						ArrayList newList = new ArrayList(users);
						if (newUser != null)
						{
							newList.Add(newUser);
						}
						
						_thisUserDigest.user = (UserDigestUser[]) newList.ToArray(typeof(UserDigestUser));						
					}
					// The whole cached digest, new user included, is written before the UserInfo
					// is built; if writing throws, the new entry stays in the cache.
					RunSerializer(typeof(UserDigest), _thisProviderPath, _thisUserDigest);
					userinfo =  new UserInfo(newUser.id, userName,description, hashPwd);
				}
			}
			catch(SchemaValidationFailedException)
			{
				throw;
			}
			catch(FileDecryptionFailedException ex)
			{
				throw ex;
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception( string.Format(CommonAppResources.XMLSTORAGE_CREATE_USER_FAILED, userName), ex);
            }

			return userinfo;
		}
     
		/// <summary>
		/// Finds the record by name, case-insensitively, not by id. It returns false after logging
		/// USER_NOT_EXIST when no record matches, and false without logging when the file is
		/// missing.
		/// </summary>
		public bool DeleteUser(IUserInfo userInfo)
		{
			bool isUserDeleted = false;

			try
			{
				if (File.Exists(_thisProviderPath))
				{
					if(_thisUserDigest == null)
						_thisUserDigest = ReadUserDigestInformation();

					UserDigestUser[] users = _thisUserDigest.user;

					UserDigestUser user = GetUserByName(users,userInfo.Name);
					if(user != null)
					{
						ArrayList newList = new ArrayList(users);
						newList.Remove(user);

						_thisUserDigest.user = (UserDigestUser[]) newList.ToArray(typeof(UserDigestUser));						
                        RunSerializer(typeof(UserDigest), _thisProviderPath, _thisUserDigest);
						isUserDeleted = true;
					}
					else
					{
						string msg = String.Format(CommonAppResources.USER_NOT_EXIST, userInfo.Name);
						LogWriter.Write(LogWriter.Level.ERROR, msg);
					}
				}

			}
			catch(SchemaValidationFailedException)
			{
				throw;
			}
			catch(FileDecryptionFailedException ex)
			{
				throw ex;
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception(String.Format(CommonAppResources.XMLSTORAGE_DELETE_USER_FAILED, userInfo.Name), ex);
			}
			
			return isUserDeleted;
		}
		
		/// <summary>
		/// Returns null, not an empty dictionary, when the file is missing or holds no users. A
		/// duplicate id in the file makes Dictionary.Add throw, and that is rethrown wrapped with
		/// GET_ALL_USERS.
		/// </summary>
		public Dictionary<string, IUserInfo> GetAllUsers()
		{
			try
			{
				Dictionary<string, IUserInfo> users = null;

				if (File.Exists(_thisProviderPath))
				{
					if(_thisUserDigest == null)
						_thisUserDigest = ReadUserDigestInformation();

					UserDigestUser[] userDigestUsers = _thisUserDigest.user;

					if(userDigestUsers != null && userDigestUsers.Length > 0)
					{
						users = new Dictionary<string, IUserInfo>();
						foreach (UserDigestUser user in userDigestUsers)
						{
							IUserInfo userInfo = new UserInfo(user.id, user.name, user.description, user.password);
							users.Add(user.id, userInfo);
						}
					}
				}

				return users;
			}
			catch(SchemaValidationFailedException)
			{
				throw;
			}
			catch(FileDecryptionFailedException ex)
			{
				throw ex;
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception(CommonAppResources.GET_ALL_USERS, ex);				
            }
		}
        
		/// <summary>
		/// Looks the record up by the name currently in userInfo, then sets the new name and
		/// description. The password becomes changePwd only when both password arguments are
		/// non-null and oldPwd equals the stored string exactly; otherwise the stored hash is kept.
		/// The file is rewritten either way, and null is returned when the file, the user list or
		/// the record is missing.
		/// </summary>
		public IUserInfo UpdateUser(IUserInfo userInfo, string newName, string newDes, string oldPwd, string changePwd)
		{
			 IUserInfo updatedUserInfo = null;

			try
			{
				if (File.Exists(_thisProviderPath))
				{
					if(_thisUserDigest == null)
						_thisUserDigest = ReadUserDigestInformation();

					UserDigestUser[] users = _thisUserDigest.user;

					if (users != null)
					{
						UserDigestUser user = GetUserByName(users, userInfo.Name);
						if(user != null)
						{							
							user.name = newName;
							user.description = newDes;

							if (oldPwd != null && changePwd != null)
							{
								if(oldPwd == user.password)
								{		
									user.password = changePwd;
								}
							}
							RunSerializer(typeof(UserDigest), _thisProviderPath, _thisUserDigest);
							updatedUserInfo = new UserInfo(userInfo.ID, newName , newDes, user != null ? user.password : userInfo.HashPassword);
						}
						else
						{
							string msg = String.Format(CommonAppResources.USER_NOT_EXIST, userInfo.Name);
							LogWriter.Write(LogWriter.Level.ERROR, msg);
						}
					}
				}

			}
			catch(SchemaValidationFailedException)
			{
				throw;
			}
			catch(FileDecryptionFailedException ex)
			{
				throw ex;
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception(String.Format(CommonAppResources.XMLSTORAGE_UPDATE_USER_FAILED,userInfo.Name), ex);
			}

			return updatedUserInfo;
		}
        #endregion
		
        #region Private Methods
				
		/// <summary>
		/// Decrypt, validate and deserialize must run in this order: validation and the XmlReader
		/// both read the temporary plain file DecryptXML writes, and that file is deleted
		/// afterwards.
		/// </summary>
		private UserDigest ReadUserDigestInformation()
		{
			UserDigest userDigest = null;

			try
			{
				string tempXML;

				tempXML = DecryptXML(_thisProviderPath);

				ValidatingUserDigestXML(tempXML);
				
                using (XmlReader xmlReader = XmlReader.Create(tempXML))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UserDigest));
                    userDigest = (UserDigest)serializer.Deserialize(xmlReader);

                }
				File.Delete(tempXML);
			}
			catch(SchemaValidationFailedException)
			{
				throw;
			}
			catch(FileDecryptionFailedException)
			{
				throw;
			}
			catch(Exception ex)
			{
				LogWriter.Write(LogWriter.Level.ERROR,ex.Message);
				throw new Exception("Users information can not be retrieved from XML", ex);
			}

			return userDigest;
		}
		
		/// <summary>
		/// Any validation event reaches UserDigest_ValidationEventHandler, which throws
		/// SchemaValidationFailedException; that passes out unwrapped. Other failures are wrapped
		/// with XMLSTORAGE_VALIDATESCHEMA_FAILED.
		/// </summary>
		private void ValidatingUserDigestXML(string xmlFileName)
		{
			try
			{
			XmlDocument doc = new XmlDocument();
			// With no resolver, loading fetches no external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load(xmlFileName);
			XmlTextReader reader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dorrero.InsightII.UserManagement.UserDigest.xsd"));
			XmlSchemaSet schema = new XmlSchemaSet();
			schema.Add(null, reader);
			doc.Schemas = schema;
			doc.Validate(new ValidationEventHandler(UserDigest_ValidationEventHandler));
			}
			catch(SchemaValidationFailedException)
			{
				throw;
			}
			catch(Exception ex)
			{
				LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
				throw new Exception(CommonAppResources.XMLSTORAGE_VALIDATESCHEMA_FAILED, ex);
			}
		}
		
		/// <summary>
		/// DecryptXML here yields a fresh temporary path and proves the current file can be
		/// decrypted before anything is overwritten. The StreamWriter then replaces that copy with
		/// the new XML, and EncryptXML turns it back into the target file.
		/// </summary>
		private void RunSerializer(Type type, string filePath, object serializedObject)
		{
			TextWriter textWriter = null;
            string      tempXML;

			try
			{
				XmlSerializer serializer = new XmlSerializer(type);

				tempXML = DecryptXML(filePath);

				textWriter = new StreamWriter(tempXML);
				serializer.Serialize(textWriter, serializedObject);
				textWriter.Flush();
				textWriter.Close();

				//Re-encrypt file
				EncryptXML(tempXML, filePath);
			}
			catch(FileDecryptionFailedException ex)
			{
				throw ex;
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception("Serialization operation failed for storing user management info", ex);
			}
		}
		
		/// <summary>
		/// Warnings and errors are treated alike: the first event of either kind aborts validation.
		/// </summary>
		private void UserDigest_ValidationEventHandler(object sender, ValidationEventArgs exp)
		{
				{
					LogWriter.Write(LogWriter.Level.ERROR,exp.Message);
					throw new SchemaValidationFailedException("User digest file is invalid", null);
				}
		}
		
		/// <summary>
		/// Case-insensitive match on name that returns the first match, or null when users is null
		/// or nothing matches.
		/// </summary>
		private UserDigestUser GetUserByName(UserDigestUser[] users, string userName)
		{
			UserDigestUser userDigestUser = null;

			try
			{
				if (users != null)
				{
					for (int i = 0; i < users.Length; i++)
					{
						if (String.Compare(users[i].name, userName, true) == 0)
						{
							userDigestUser = users[i];
							break;
						}
					}
				}
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception(String.Format(CommonAppResources.XMLSTORAGE_GET_USER_FAILED, userName) , ex);
			}

			return userDigestUser;
		}

		private UserDigestUser GetUser(UserDigestUser[] users, string userId)
		{
			UserDigestUser userDigestUser = null;

			try
			{
				if (users != null)
				{
					for (int i = 0; i < users.Length; i++)
					{
						if (String.Compare(users[i].name, userId.ToString()) == 0)
						{
							userDigestUser = users[i];
							break;
						}
					}
				}
			}
			catch(Exception ex)
            {
                // Error
				LogWriter.Write( LogWriter.Level.ERROR, ex.Message );
				throw new Exception(string.Format("User information for {0} can not be retrieved from collection", userId), ex);
			}

			return userDigestUser;
		}

		/// <summary>
		/// Key and IV come from one Rfc2898DeriveBytes stream over the same salt and password as
		/// DecryptXML. With RijndaelManaged defaults of a 256-bit key and a 128-bit block, the
		/// first 32 derived bytes form the key and the next 16 the IV. Changing the salt, the
		/// password, the sizes or the order of the two GetBytes calls makes existing files
		/// unreadable.
		/// </summary>
		private void EncryptXML(string tempXML,string targetFilePath)
		{
			try
			{
                    byte[] salt = ASCIIEncoding.ASCII.GetBytes("This is my sa1t");
                    Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(_encryptionKey, salt);
                    RijndaelManaged RMCrypto = new RijndaelManaged(); 
                    RMCrypto.Key = key.GetBytes(RMCrypto.KeySize / 8);
                    RMCrypto.IV = key.GetBytes(RMCrypto.BlockSize / 8);

                    FileStream fsInput = new FileStream(tempXML, FileMode.Open, FileAccess.Read);

                    Byte[] dataToEncrypt = new byte[fsInput.Length];
                    fsInput.Read(dataToEncrypt, 0, (int)fsInput.Length);

                    ICryptoTransform encryptor = RMCrypto.CreateEncryptor();
                    fsInput.Close();

                    // The plain copy is deleted once its bytes are in memory, before
                    // FileMode.Create truncates the target and it is rewritten.
                    File.Delete(tempXML);

                    FileStream fsEncrypted = new FileStream(targetFilePath,
                                                        FileMode.Create,
                                                        FileAccess.Write);
                    CryptoStream cryptostream = new CryptoStream(fsEncrypted, encryptor, CryptoStreamMode.Write);
                    cryptostream.Write(dataToEncrypt, 0, dataToEncrypt.Length);
                    cryptostream.Close();
                    fsEncrypted.Close();
			}
			catch(Exception ex)
			{
				LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
				throw ex;
			}
		}
		
		/// <summary>
		/// Returns the path of a new, randomly named file in the temp folder holding the decrypted
		/// XML, and the caller deletes it. A CryptographicException, such as bad padding from a
		/// wrong key, becomes FileDecryptionFailedException.
		/// </summary>
		private string DecryptXML(string filePath)
		{
			string  uniqueTempFilePath;
		
			try
			{
                    
                    byte[] salt = ASCIIEncoding.ASCII.GetBytes("This is my sa1t");
                    Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(_encryptionKey, salt);
                    RijndaelManaged RMCrypto = new RijndaelManaged(); 
                    RMCrypto.Key = key.GetBytes(RMCrypto.KeySize / 8);
                    RMCrypto.IV = key.GetBytes(RMCrypto.BlockSize / 8);

                    ICryptoTransform decryptor = RMCrypto.CreateDecryptor();

                    FileStream fsEncrypted = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    CryptoStream decryptingStream = new CryptoStream(fsEncrypted, decryptor, CryptoStreamMode.Read);

                    // The buffer is sized to the encrypted length, which padding makes larger than
                    // the plain text. The bytes left unfilled stay zero, and charScrubber removes
                    // them.
                    Byte[] decryptedData = new byte[fsEncrypted.Length];
                    decryptingStream.Read(decryptedData, 0, (int)fsEncrypted.Length);

                    UTF8Encoding utf8 = new UTF8Encoding();
                    fsEncrypted.Close();

                    uniqueTempFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    // Loading and saving through XmlDocument checks that the decrypted text is
                    // well-formed XML before it is written to disk.
                    doc.LoadXml(charScrubber(utf8.GetString(decryptedData)));
                    doc.Save(uniqueTempFilePath);

                    decryptingStream.Close();
                    return uniqueTempFilePath;
			}
            catch (CryptographicException ex)
            {
				LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                throw new FileDecryptionFailedException(string.Format("{0} file can not be decrypted", filePath), ex);
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                throw ex;
            }
		}

        /// <summary>
        /// Keeps characters with codes 2 to 126 and those above 127 except the byte order mark
        /// U+FEFF, so it drops 0, 1 and 127. For example, "&lt;user/&gt;" followed by three zero
        /// characters becomes "&lt;user/&gt;".
        /// </summary>
        private string charScrubber(string content)
        {
            try
            {
                StringBuilder str = new StringBuilder(content.Length);
                foreach (char xmlchar in content)
                {
                    if ((xmlchar < 127 && xmlchar > 1) || (xmlchar > 127 && xmlchar != '\uFEFF'))
                    {
                        str.Append(xmlchar);
                    }
                }

                content = str.ToString();
            }
			catch(Exception ex)
			{
                LogWriter.Write(LogWriter.Level.ERROR, ex.Message);
                throw ex;
			}

            return content;
        }

        #endregion
    }
}
