/*
 * Replaces the ADF store with the contents of a chosen zip package. OK_Click checks the path, then
 * extracts the package with the store's zip password into a new folder under the temp path. Only
 * after extraction succeeds does it delete the store and copy the extracted tree into it with
 * CopyFolder. A failure at any step shows a message and leaves the dialog open, and the finally
 * block removes the temporary folder however the try block ends.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;
using ICSharpCode.SharpZipLib.Zip;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Installs an ADF install package: a zip with the password GlobalConstants.ADF_STORE_ZIP_PASSWORD
    /// whose files (encrypted actuator and mission definitions, help pages) replace the contents of
    /// the ADF store, GlobalConstants.ADF_STORE_PATH. The package is unpacked into a temporary folder
    /// first, so a package that cannot be read leaves the installed store as it was. Closes with OK
    /// once the store holds the package's files.
    /// </summary>
    public class InstallADF_Form : PlainDialog
    {
        private readonly TextBox _package;

        public InstallADF_Form()
            : base(CommonAppResources.INSTALL_ADF_FORM_TITLE)
        {
            // The text box holds the package path; Browse_Click fills it, or the user can type it.
            _package = AddBrowseRow("ADF package", "txtPackage", Browse_Click);
            AddButtons(OK_Click);
            // Only the caption changes; AddButtons has already set the button's size and place.
            OkButton.Text = "Install";
        }

        private void Browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "ADF package (*.zip)|*.zip|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _package.Text = dialog.FileName;
                }
            }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // The path is trimmed at each use, so surrounding spaces never reach the file calls.
            if (_package.Text.Trim().Length == 0)
            {
                Warn(CommonAppResources.ADF_ZIP_NOT_SELECTED);
                return;
            }
            if (!File.Exists(_package.Text.Trim()))
            {
                Warn(CommonAppResources.ADF_ZIP_NOT_FOUND);
                return;
            }

            // A random name under the temp path keeps each install's extraction apart from earlier
            // ones.
            string unpacked = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(unpacked);
            try
            {
                try
                {
                    // A null filter extracts every entry. A wrong password or an unreadable zip
                    // throws here, before the store is touched.
                    new FastZip { Password = GlobalConstants.ADF_STORE_ZIP_PASSWORD }.ExtractZip(_package.Text.Trim(), unpacked, null);
                }
                catch (Exception ex)
                {
                    LogWriter.Write(ex);
                    MessageBox.Show(this, string.Format(CommonAppResources.ADF_INSTALL_FAIL, CommonAppResources.INVALID_ADF_ZIP_FILE), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string store = GlobalConstants.ADF_STORE_PATH;
                try
                {
                    if (Directory.Exists(store))
                    {
                        // The recursive delete runs only after a good extraction. An IOException,
                        // such as a file in use, stops the install before anything is copied.
                        Directory.Delete(store, true);
                    }
                }
                catch (IOException ex)
                {
                    LogWriter.Write(ex);
                    MessageBox.Show(this, CommonAppResources.FAIL_TO_CLEAR_ADF_STORE, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The store was just deleted, so CopyFolder's non-overwriting File.Copy always
                // writes new files.
                CopyFolder(unpacked, store);
                this.DialogResult = DialogResult.OK;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Here the delete or the copy was refused access, which is reported as missing
                // administrator rights.
                LogWriter.Write(ex);
                MessageBox.Show(this, CommonAppResources.ADF_INSTALL_FAIL_NO_ADMIN_CREDENTIALS, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This also runs after the early returns above, so the extracted copy never stays
                // behind.
                Directory.Delete(unpacked, true);
            }
        }

        /// <summary>
        /// Rebuilds the source tree under target: first the files of each folder, then each
        /// subfolder by recursion.
        /// </summary>
        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
            }
        }
    }
}
