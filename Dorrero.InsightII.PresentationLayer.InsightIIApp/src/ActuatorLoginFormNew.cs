/*
 * Shows a login dialog where the user picks an actuator access level and types a password, checks
 * it with UIControllerSingleton.LoginToActuator, and reports the outcome through three read-only
 * properties. One constructor offers a single level; the other, given a device serial number,
 * lists the levels the current user may use and preselects the one last used on that device. That
 * history is an encrypted text file of "serial,level" lines: reading it decrypts the file in
 * place, parses it and encrypts it again, and a successful login reads, updates and rewrites it.
 * Administrator and ServiceEngineer share one combo entry, which logs in as ServiceEngineer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.UserManagement;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    public partial class ActuatorLoginFormNew : Form
    {
        private MainForm _mainForm;
        /// <summary>
        /// Password for the Rfc2898DeriveBytes key derivation; EncryptFile and DecryptFile must use
        /// the same value or the history file cannot be read back.
        /// </summary>
        private string _encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        /// <summary>
        /// Stays empty when the single-level constructor is used, so the history update after a
        /// login then records under an empty key.
        /// </summary>
        private string _serialNo = string.Empty;

        public ActuatorLoginFormNew(MainForm mainForm, LoginLevel desiredLoginLevel)
        {
            this.InitializeComponent();
            this.SetTitle();
            this._mainForm = mainForm;

            // Both engineer levels are collapsed into one localized entry; BtnLogin_Click maps
            // that entry back to ServiceEngineer.
            if (desiredLoginLevel == LoginLevel.Administrator || desiredLoginLevel == LoginLevel.ServiceEngineer)
            {
                string engText = GetCultureSpecificString(GlobalConstants.ENGINEER);
                this.cmbLoginLevels.Items.Add(engText);
            }
            else
            {
                this.cmbLoginLevels.Items.Add(GetCultureSpecificString(desiredLoginLevel.ToString()));
            }

            // Setting the index raises SelectedIndexChanged, which clears the still-empty password
            // box.
            this.cmbLoginLevels.SelectedIndex = 0;
        }

        private void SetTitle()
        {
            this.Text = AppResources.ACTUATOR_LOGIN_FORM_TITLE;
        }

        public ActuatorLoginFormNew(MainForm mainForm, string serialNo)
        {
            this.InitializeComponent();
            this.SetTitle();
            this._mainForm = mainForm;
            _serialNo = serialNo;

            string user = string.Empty;
            for (int index = 0; index < UserManagementService.Instance.Users.Count; index++)
            {
                // User names are descriptions, so they are turned into enum names and parsed; the
                // comparison relies on LoginLevel's numeric order, keeping only levels at or below
                // the current user's.
                if (GlobalConstants.CURRENT_USER_LOGIN_LEVEL >=
                    (LoginLevel)Enum.Parse(typeof(LoginLevel), EnumDescConverter.GetEnumName(typeof(LoginLevel),
                                                                                             UserManagementService.
                                                                                                 Instance.Users[
                                                                                                 index].Name)))
                {
                    if (UserManagementService.Instance.Users[index].Name == EnumDescConverter.GetEnumDescription(LoginLevel.ServiceEngineer) || UserManagementService.Instance.Users[index].Name == EnumDescConverter.GetEnumDescription(LoginLevel.Administrator))
                    {
                         user = GetCultureSpecificString(GlobalConstants.ENGINEER);
                        // The check stops a second engineer entry when both an Administrator and a
                        // ServiceEngineer user qualify.
                        if (!this.cmbLoginLevels.Items.Contains(user))
                        {
                            this.cmbLoginLevels.Items.Add(user);
                        }
                    }
                    else
                    {
                        user = GetCultureSpecificString(UserManagementService.Instance.Users[index].Name);
                        this.cmbLoginLevels.Items.Add(user);
                    }
                }
            }

            //get the access level last used for this device.
            Dictionary<string, string> serialNoAsLastUserDic = ReadBTDeviceLoginHistoryFile();
            if (serialNoAsLastUserDic.Count > 0 && serialNoAsLastUserDic.ContainsKey(serialNo))
            {

                var loginlevelItemToBeSelected = serialNoAsLastUserDic[serialNo];
                // The history stores enum names written by LoginLevel.ToString(), so they must be
                // turned into the same display text the combo holds before matching.
                if (loginlevelItemToBeSelected == LoginLevel.ServiceEngineer.ToString() || loginlevelItemToBeSelected == LoginLevel.Administrator.ToString())
                {
                    loginlevelItemToBeSelected = user = GetCultureSpecificString(GlobalConstants.ENGINEER);
                }
                else
                {
                    loginlevelItemToBeSelected = GetCultureSpecificString(loginlevelItemToBeSelected);
                }

                // GetCultureSpecificString returns null when the resource key is absent, for
                // example for an unknown level name read from the file.
                if (null == loginlevelItemToBeSelected)
                {
                    this.cmbLoginLevels.SelectedIndex = 0;
                    return;
                }

                // Falls back to the first entry when the remembered level is no longer offered to
                // the current user.
                if (this.cmbLoginLevels.Items.Contains(loginlevelItemToBeSelected))
                {
                    this.cmbLoginLevels.SelectedItem = loginlevelItemToBeSelected;
                }
                else
                {
                    this.cmbLoginLevels.SelectedIndex = 0;
                }
            }
            else
            {
                this.cmbLoginLevels.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Looks the key up in this form's resources for the current UI culture; a missing key
        /// yields null rather than an exception.
        /// </summary>
        private static string GetCultureSpecificString(string key)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActuatorLoginFormNew));
            return resources.GetString(key);
        }

        public string LastEnteredPassword { get; private set; }
        public bool IsAuthenticated { get; private set; }
        public LoginLevel ChosenLoginLevel { get; private set; }

        /// <summary>
        /// Maps the selected combo text back to a LoginLevel, asks the controller to log in, and on
        /// success records the level against _serialNo. A communication failure closes the dialog
        /// and disconnects the device; any other exception propagates to the caller.
        /// </summary>
        private void BtnLogin_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtPassword.Text))
            {
                try
                {
                    var loginLevel = LoginLevel.ServiceEngineer;
                    if (cmbLoginLevels.SelectedItem.ToString() == GetCultureSpecificString(GlobalConstants.ENGINEER))
                    {
                        loginLevel = LoginLevel.ServiceEngineer;
                    }
                    else
                    {
                        // Non-engineer entries go through a resource lookup on the displayed text,
                        // then from description to enum name, then to the enum value.
                        loginLevel = (LoginLevel)Enum.Parse(typeof(LoginLevel), EnumDescConverter.GetEnumName(typeof(LoginLevel), GetCultureSpecificString(this.cmbLoginLevels.SelectedItem.ToString())));
                    }
                    if (UIControllerSingleton.Instance.LoginToActuator(loginLevel, this.txtPassword.Text))
                    {
                        this.IsAuthenticated = true;
                        this.LastEnteredPassword = this.txtPassword.Text;
                        this.ChosenLoginLevel = loginLevel;
                        // With the form shown modally, setting OK closes it; the history file is
                        // written afterwards, while the handler is still running.
                        DialogResult = DialogResult.OK;
                        UpdateSerialNumberAndLastLoginAcessLevel(_serialNo, loginLevel);
                    }
                    else
                    {
                        this.IsAuthenticated = false;
                        MessageBox.Show(CommonAppResources.INCORRECT_PASSWORD, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // Clearing the box lets the user retry without closing the dialog.
                        this.txtPassword.Text = string.Empty;
                    }
                }
                catch (CommunicationFailedException comEx)
                {
                    MessageBox.Show("Communication failed. " + comEx.Message, "Communication Failed", MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    this.txtPassword.Text = string.Empty;
                    this.Close();
                    _mainForm.DisconnectDevice();
                }

            }
            else
            {
                MessageBox.Show(CommonAppResources.PASSWORD_EMPTY, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ActuatorLoginFormNew_Layout(object sender, LayoutEventArgs e)
        {
            // Runs on every layout pass, keeping the dialog in front each time it lays itself out.
            this.Activate();
        }

        private void TextPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Unlike BtnLogin_Click, this path rejects a password that is only whitespace.
                if (string.IsNullOrEmpty(this.txtPassword.Text.Trim()))
                {
                    MessageBox.Show(CommonAppResources.PASSWORD_EMPTY, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    this.btnLogin.PerformClick();
                }
            }
        }

        private void ComboLoginLevels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stops a password typed for one level from being sent for another.
            this.txtPassword.Text = string.Empty;
        }

        /// <summary>
        /// Reads the history, overwrites or adds the entry for this serial, writes the dictionary
        /// as plain "serial,level" lines, then encrypts the file in place.
        /// </summary>
        private void UpdateSerialNumberAndLastLoginAcessLevel(string serialNumber, LoginLevel lastLoginLevel)
        {
            Dictionary<string, string> serialNoAsLastUserDic = null;

            string filePath = GlobalConstants.GetFileCreationDirectory("UserData");
            string path = filePath + Path.DirectorySeparatorChar + "BTDeviceLogin.bin";

            //read file first and create Dictionary,
            serialNoAsLastUserDic = ReadBTDeviceLoginHistoryFile();


            StringBuilder sb = new StringBuilder();

            if (null == serialNoAsLastUserDic)
            {
                serialNoAsLastUserDic = new Dictionary<string, string>();
            }
            if (serialNoAsLastUserDic.ContainsKey(serialNumber))
            {
                serialNoAsLastUserDic[serialNumber] = lastLoginLevel.ToString();
            }
            else
            {
                // Keeps the history at MaxHistoryDevice entries: with a limit of 10 and 10 stored
                // serials, a new serial removes the entry enumerated first and is added, leaving
                // 10.
                if (serialNoAsLastUserDic.Count >= GlobalConstants.MaxHistoryDevice)
                {
                    serialNoAsLastUserDic.Remove(serialNoAsLastUserDic.First().Key);
                    serialNoAsLastUserDic.Add(serialNumber, lastLoginLevel.ToString());
                }
                else
                    serialNoAsLastUserDic.Add(serialNumber, lastLoginLevel.ToString());
            }

            //create the string formate: key + "," + loginLevel + "\r\n"
            foreach (KeyValuePair<string, string> item in serialNoAsLastUserDic)
            {
                sb.AppendLine(string.Format("{0},{1}", item.Key, item.Value));
            }

            if (File.Exists(path))
            {
                File.Delete(path);
            }

            File.WriteAllText(path, sb.ToString());
            EncryptFile(path);
        }

        /// <summary>
        /// Key and IV are drawn one after the other from the same derivation, so a given password
        /// and salt always yield the same pair; DecryptFile repeats the steps in the same order.
        /// With RijndaelManaged defaults that is 32 key bytes, then 16 IV bytes.
        /// </summary>
        private void EncryptFile(string filePath)
        {
            byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

            var key = new Rfc2898DeriveBytes(_encryptionKey, salt);
            var aes = new RijndaelManaged();
            aes.Key = key.GetBytes(aes.KeySize / 8);
            aes.IV = key.GetBytes(aes.BlockSize / 8);
            byte[] plainBytes = null;
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                plainBytes = new byte[fs.Length];
                fs.Read(plainBytes, 0, (int)fs.Length);
                fs.Close();
            }

            ICryptoTransform encryptor = aes.CreateEncryptor();
            // FileMode.Create truncates the file, so the ciphertext fully replaces the plain text
            // just read.
            using (FileStream fsCrypt = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                using (CryptoStream cs = new CryptoStream(fsCrypt, encryptor, CryptoStreamMode.Write))
                {
                    cs.Write(plainBytes, 0, plainBytes.Length);
                    cs.Close();
                    fsCrypt.Close();
                }
            }
        }

        /// <summary>
        /// Replaces the encrypted file with its decrypted UTF-8 text. A wrong key or corrupted data
        /// surfaces as FileDecryptionFailedException; any other error is logged and rethrown.
        /// </summary>
        private void DecryptFile(string filePath)
        {
            try
            {
                byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

                var key = new Rfc2898DeriveBytes(_encryptionKey, salt);
                var aes = new RijndaelManaged();
                aes.Key = key.GetBytes(aes.KeySize / 8);
                aes.IV = key.GetBytes(aes.BlockSize / 8);
                ICryptoTransform decryptor = aes.CreateDecryptor();
                byte[] clearBytes = null;
                using (var fsCrypt = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (CryptoStream cs = new CryptoStream(fsCrypt, decryptor, CryptoStreamMode.Read))
                    {
                        clearBytes = new byte[fsCrypt.Length];
                        cs.Read(clearBytes, 0, (int)fsCrypt.Length);
                        fsCrypt.Close();
                        cs.Close();
                    }
                }
                UTF8Encoding utf8 = new UTF8Encoding();
                File.Delete(filePath);
                File.WriteAllText(filePath, utf8.GetString(clearBytes));
            }
            catch (CryptographicException ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw new FileDecryptionFailedException(string.Format("{0} file can not be decrypted", filePath), ex);
            }
            catch (Exception ex)
            {
                LogWriter.Write(LogWriter.Level.Error, ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns an empty dictionary when the file does not exist. Otherwise the file is plain
        /// text only between DecryptFile and EncryptFile; a decryption failure propagates, which
        /// also fails the constructor that calls this.
        /// </summary>
        private Dictionary<string, string> ReadBTDeviceLoginHistoryFile()
        {
            Dictionary<string, string> serialNoAsLastUserDic = new Dictionary<string, string>();

            string filePath = GlobalConstants.GetFileCreationDirectory("UserData");
            string path = filePath + Path.DirectorySeparatorChar + "BTDeviceLogin.bin";
            if (File.Exists(path))
            {
                DecryptFile(path);
                var readAllLines = File.ReadAllLines(path);
                foreach (var line in readAllLines)
                {
                    string[] strsplit = line.Split(new char[] { ',' });
                    // Lines that do not split into exactly two parts are skipped, and only the
                    // first line for a repeated serial counts.
                    if (strsplit.Length == 2 && !serialNoAsLastUserDic.ContainsKey(strsplit[0]))
                    {
                        serialNoAsLastUserDic.Add(strsplit[0], strsplit[1]);
                    }
                }
                EncryptFile(path);
            }
            return serialNoAsLastUserDic;
        }
    }
}
