/*
 * Handles the main form's save, save-as, discard, send, discover and print commands for the
 * configuration shown in the navigation tree. The save-as handlers walk up to the root
 * configuration node to suggest a file name. SaveToAcf then writes an ICF through
 * SaveOnlineConfigForm and blocks on _configSaveEvent. When an .idf name was chosen, it also
 * packages the ICF and a DLF file with CreateIdfFile and reloads the result. The plain save paths
 * call the current view's Save and then SaveCurrentIdf, which rebuilds the IDF wrapping the
 * current ICF when one is open. Printing captures a bitmap of the visible control into
 * _controlBitMap, and doc_PrintPage draws it under a product banner, sized by
 * GetOptimizedControlImageSize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Dorrero.InsightII.BaseDataLogControls;
using Dorrero.InsightII.CommunicationManager;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.InsightII.Resources;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;



namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
	/// <summary>
	/// Implements the main form of the application
	/// </summary>
	public partial class MainForm : XtraForm
	{
		#region MENU BUTTONS

		#region SAVE TO ACF BUTTON

		/// <summary>
		/// User selects File -> SaveAs
		/// User selects SaveAS toolbar button
		/// </summary>
		/// <param name="defaultFileName">The Defautlt File Name exists if the config is opened from a file</param>
		private void SaveToAcf(string defaultFileName)
		{
			// Only UnauthorizedAccessException is shown to the user and swallowed; every other
			// exception is logged and rethrown to the caller.
			try
			{
				// Without an active configuration hierarchy nothing is saved: the user is told and
				// the method returns before any file dialog opens.
				if (this._currActiveConfigHierarchy == null)
				{
					MessageBox.Show(CommonAppResources.NO_CONFIG_SELECTED, AppResources.INSIGHT_II,
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				// The name is cleared first so a name from an earlier save is not offered again; a
				// null or empty defaultFileName leaves the field blank.
				this.fldlgSaveToACF.FileName = string.Empty;

				if (null != defaultFileName && defaultFileName.Length > 0)
				{
					StringBuilder sbFileName = new StringBuilder(defaultFileName);
					sbFileName.Replace('/', '-');
					sbFileName.Replace(':', '-');

					this.fldlgSaveToACF.FileName = sbFileName.ToString();
				}

				// Cancelling the dialog ends the method with nothing written.
				if (fldlgSaveToACF.ShowDialog() == DialogResult.OK)
				{
					string actualFileName = string.Empty;
					// An extension containing "idf" asks for a package, so the ICF is first
					// written to a new temporary folder under the same base name: "Pump.idf" gives
					// "Pump.icf" there. Any other choice is written directly to the chosen path.
					if (Path.GetExtension(this.fldlgSaveToACF.FileName).Contains("idf"))
					{
						actualFileName = Path.Combine(CreateTempFolder(), Path.GetFileNameWithoutExtension(this.fldlgSaveToACF.FileName) + ".icf");
					}
					else
					{
						actualFileName = this.fldlgSaveToACF.FileName;
					}

					// A read-only target is refused before anything is written; in the .idf case
					// this checks the temporary ICF, not the chosen .idf file.
					if (File.Exists(actualFileName) && ((File.GetAttributes(actualFileName)
						& FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
					{
						MessageBox.Show(string.Format(CommonAppResources.WARNING_READ_ONLY_FILE, actualFileName), AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					// Online and BST configurations may have defined data loggers whose records
					// were not downloaded yet, so the user can fetch them before saving; offline
					// configurations skip this step.
					if (this._currActiveConfigHierarchy.ConfigurationModel.CreationMode == ModelCreationMode.Online
						|| this._currActiveConfigHierarchy.ConfigurationModel.CreationMode == ModelCreationMode.BST)
					{
						bool allDataLoggersFetched = true;
						List<ushort> assetIDCollection = new List<ushort>();

						// Online models get their asset IDs from the client directly, while BST
						// models pass the model's ADFInfo to obtain them.
						if (this._currActiveConfigHierarchy.ConfigurationModel.CreationMode == ModelCreationMode.Online)
						{
							assetIDCollection = this._currActiveConfigHierarchy.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs();
						}
						else
						{
							assetIDCollection = this._currActiveConfigHierarchy.ConfigurationModel.ConfigurationClient.GetAvaliableAssetIDs(this._currActiveConfigHierarchy.ConfigurationModel.ADFInfo);
						}

						foreach (AssetDataLoggerInfo assetDataLoggerInfo in this._currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection)
						{
							if (assetDataLoggerInfo.IsDataLoggerDefined && !assetDataLoggerInfo.AreDataLoggersFetched)
							{
								if (assetIDCollection.Count == 0 || assetIDCollection.Contains(assetDataLoggerInfo.AssetObject.ID))
								{
									if (this._currActiveConfigHierarchy.DataLoggerSections != null
										&& this._currActiveConfigHierarchy.DataLoggerSections.Count > 0)
									{
										// The flag turns false when a defined
										// logger has not been fetched yet. The logger's asset must
										// be among the available IDs, and an empty list counts
										// every asset as available. The hierarchy must also have
										// data logger sections. The loop stops at the first such
										// logger.
										allDataLoggersFetched = false;
										break;
									}
								}
							}
						}

						// The dialog receives the whole logger collection and the available IDs. A
						// download form is started for each asset the user selects; OK with no
						// selection, or Cancel, goes straight on to saving.
						if (allDataLoggersFetched == false)
						{
							DataLogFetchRemainingDialog dataLogFetchRemainingDialog = new DataLogFetchRemainingDialog(this._currActiveConfigHierarchy.ConfigurationModel.AssetDataLoggerCollection, assetIDCollection);
							if (dataLogFetchRemainingDialog.ShowDialog() == DialogResult.OK)
							{
								if (dataLogFetchRemainingDialog.SelectedAssets.Count > 0)
								{
									foreach (AssetDataLoggerInfo assetInfo in dataLogFetchRemainingDialog.SelectedAssets)
									{
										DataLoggerDownloadForm dataLoggerDownloadForm = new DataLoggerDownloadForm(assetInfo, false, this);
										dataLoggerDownloadForm.StartOperation();
									}
								}
							}
						}
					}

					// The result handler is subscribed before StartOperation so it is in place
					// when the operation reports. WaitOne keeps this method from reading
					// _bIsConfigFileSaved until _configSaveEvent is signalled.
					LogWriter.Write(LogWriter.Level.INFO, "ICF Configuration Saving started.");
					SaveOnlineConfigForm saveOnlineConfigForm = new SaveOnlineConfigForm(actualFileName, this._currActiveConfigHierarchy, this);
					saveOnlineConfigForm.OnAsyncResult += new EventHandler<AsyncOperationEventArgs>(this.OnlineConfigurationSave_OnAsyncResult);
					saveOnlineConfigForm.StartOperation();
					this._configSaveEvent.WaitOne();

					LogWriter.Write(LogWriter.Level.INFO, "ICF Configuration Saving completed.");

					string mapFileLocation = string.Empty;
					// Packaging runs only for .idf targets: first find the ICF whose folder
					// supplies the DLF, then build the IDF next to the chosen .idf name.
					if (Path.GetExtension(this.fldlgSaveToACF.FileName).Contains("idf"))
					{
						string parentICF = string.Empty;
						// For Online and BST configurations the just-written temporary ICF is the
						// parent. Otherwise the parent is the RootNodeID of the selected tree
						// node. When that file does not exist, including an empty path from
						// GetCurrentIcfFilePath, the new ICF is used instead.
						bool isConfigDownloadedOnline = this._currActiveConfigHierarchy.ConfigurationModel.CreationMode == ModelCreationMode.Online
						|| this._currActiveConfigHierarchy.ConfigurationModel.CreationMode == ModelCreationMode.BST;
						if (isConfigDownloadedOnline)
						{
							parentICF = actualFileName;
							LogWriter.Write(LogWriter.Level.INFO, "IDF Selected: Online: ICF Path:" + parentICF);
						}
						else
						{
							parentICF = this.GetCurrentIcfFilePath();
							LogWriter.Write(LogWriter.Level.INFO, "IDF Selected: ICF Path:" + parentICF);
							if (!File.Exists(parentICF))
							{
								parentICF = actualFileName;
								LogWriter.Write(LogWriter.Level.INFO, "IDF Selected: RootNodeID does not have ICF Path. using acf:" + parentICF);
							}
						}

						// Only the first .dlf returned from the parent ICF's folder is used; if
						// none is found, the IDF is built without one.
						string[] dlfPaths = Directory.GetFiles(Path.GetDirectoryName(parentICF), "*.dlf");
						LogWriter.Write(LogWriter.Level.INFO, "DLF Search: Count:" + dlfPaths.Length.ToString());

						string dlfPath = string.Empty;
						// Offline, the DLF is copied beside the new ICF and renamed by swapping
						// the parent's base name for the new one across the whole path. For
						// example, parent "Plant.icf" with "Plant.dlf" and new "New.icf" give
						// "New.dlf" in the new ICF's folder. File.Copy throws if that target
						// already exists.
						if (!isConfigDownloadedOnline && dlfPaths.Length > 0)
						{
							dlfPath = Path.Combine(Path.GetDirectoryName(actualFileName), Path.GetFileName(dlfPaths[0])).Replace(Path.GetFileNameWithoutExtension(parentICF), Path.GetFileNameWithoutExtension(actualFileName));
							File.Copy(dlfPaths[0], dlfPath);
							LogWriter.Write(LogWriter.Level.INFO, "DLF Copied: " + dlfPath);
						}

						// CreateIdfFile writes into the folder of the chosen .idf name under the
						// ICF's base name. The offline path hands it the copied DLF and the online
						// path the DLF found in the temporary folder. Its return value goes to
						// SaveIdfMap below.
						if (!isConfigDownloadedOnline)
						{
							mapFileLocation = CreateIdfFile(Path.GetDirectoryName(this.fldlgSaveToACF.FileName), Path.GetFileNameWithoutExtension(actualFileName), actualFileName, dlfPaths.Length > 0 ? dlfPath : string.Empty);
							LogWriter.Write(LogWriter.Level.INFO, "Offline: IDF Created: " + mapFileLocation);
						}
						else
						{
							mapFileLocation = CreateIdfFile(Path.GetDirectoryName(this.fldlgSaveToACF.FileName), Path.GetFileNameWithoutExtension(actualFileName), actualFileName, dlfPaths.Length > 0 ? dlfPaths[0] : string.Empty);
							LogWriter.Write(LogWriter.Level.INFO, "Online: IDF Created: " + mapFileLocation);
						}
					}

					LogWriter.Write(LogWriter.Level.INFO, "Config Saved: " + this._bIsConfigFileSaved.ToString());
					// After a successful save the result is opened. An .idf is loaded through
					// LoadIdfFile, unless that path is already a value in
					// _currentlyOpenedOfflineIDFConfigFiles, in which case the user is stopped. A
					// plain ICF is reloaded by FetchOfflineConfiguration.
					if (this._bIsConfigFileSaved)
					{
						if (Path.GetExtension(this.fldlgSaveToACF.FileName).Contains("idf"))
						{
							if (this._currentlyOpenedOfflineIDFConfigFiles.ContainsValue(this.fldlgSaveToACF.FileName))
							{
								MessageBox.Show(string.Format(CommonAppResources.FILE_NAME_ALREADY_OPEN_IDF,
										Path.GetFileName(this.fldlgSaveToACF.FileName)), AppResources.INSIGHT_II,
													MessageBoxButtons.OK, MessageBoxIcon.Stop);
							}
							else
							{
								this.LoadIdfFile(this.fldlgSaveToACF.FileName);
							}
						}
						else
						{
							this.FetchOfflineConfiguration(actualFileName);
						}

                        // The ICF-to-IDF map entry is saved, and the success message shown, even
                        // when the .idf was already open and was not reloaded.
                        if (Path.GetExtension(this.fldlgSaveToACF.FileName).Contains("idf"))
                        {
                            this.SaveIdfMap(actualFileName, mapFileLocation);
                        }

                        MessageBox.Show(CommonAppResources.CONFIGURATION_SAVE_TO_ACF_SUCCESS,
							CommonAppResources.SAVE_CONFIGURATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						// A false _bIsConfigFileSaved after the wait is reported as denied access
						// to actualFileName.
						MessageBox.Show(string.Format(CommonAppResources.ERROR_FILE_ACCESS_DENIED, actualFileName), AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				MessageBox.Show(ex.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}
		}

		/// <summary>
		/// Returns the RootNodeID of the selected Configuration or DataLoggerEntry node, which
		/// callers use as the ICF path. Any other node type, or a Tag that is not an
		/// IAppNodeIdentifier, yields an empty string. A tree node must be selected.
		/// </summary>
		private string GetCurrentIcfFilePath()
		{
			IAppNodeIdentifier selectedNodeIdentifier = (this.modeTreeView.SelectedNode.Tag as IAppNodeIdentifier);
			if (selectedNodeIdentifier == null)
			{
				return string.Empty;
			}
			else if (selectedNodeIdentifier.NodeType == AppNodeType.Configuration)
			{
				return (selectedNodeIdentifier as ConfigNodeIdentifier).RootNodeID;
			}
			else if (selectedNodeIdentifier.NodeType == AppNodeType.DataLoggerEntry)
			{
				return (selectedNodeIdentifier as DataLoggerIdentifier).RootNodeID;
			}

			return string.Empty;
		}

		/// <summary>
		/// True only for a selected Configuration node whose identifier is an
		/// OnlineActuatorConfigNodeIdentifier with RootConfigNodeType OnlineActuator; a Tag that is
		/// not an identifier gives false.
		/// </summary>
		private bool IsOnlineConfiguration()
		{
			IAppNodeIdentifier selectedNodeIdentifier = (this.modeTreeView.SelectedNode.Tag as IAppNodeIdentifier);
			if (selectedNodeIdentifier == null)
			{
				return false;
			}
			else
			{
				return (selectedNodeIdentifier.NodeType == AppNodeType.Configuration) && ((selectedNodeIdentifier as OnlineActuatorConfigNodeIdentifier) != null) && ((selectedNodeIdentifier as OnlineActuatorConfigNodeIdentifier).RootConfigNodeType == ConfigurationType.OnlineActuator);
			}
		}

		/// <summary>
		/// User selects File -> saveAs
		/// User selects SaveAS toolbar button
		/// </summary>
		private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode selectedNode = this.modeTreeView.SelectedNode;
				if (selectedNode != null && selectedNode.Tag is IAppNodeIdentifier)
				{
					// Walks up through the parents until it finds a ConfigNodeIdentifier marked as
					// root, whose trimmed text becomes the suggested name. If the walk passes the
					// top of the tree, selectedNode is null and SaveToAcf gets null, so no name is
					// suggested.
					while (selectedNode != null && ((!(selectedNode.Tag is ConfigNodeIdentifier)) || !(selectedNode.Tag as ConfigNodeIdentifier).IsRootNode))
					{
						selectedNode = selectedNode.Parent;
					}

					string defaultConfigFileName = null;
					if (selectedNode != null)
					{
						defaultConfigFileName = selectedNode.Text.Trim();
					}

					this.SaveToAcf(defaultConfigFileName);
				}
				else
				{
					// Without a selected node carrying an identifier tag, the dialog opens with an
					// empty name.
					this.SaveToAcf(null);
				}
			}
			catch (Exception ex)
			{
				LogWriter.Write(ex);
				throw;
			}
		}

		#endregion SAVE TO ACF BUTTON

		#region DISCOVER BUTTON

		/// <summary>
		/// User selects File -> Discover Devices OR
		/// User selects Discover Devices toolbar button
		/// </summary>
		private void DiscoverDevicesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Unsaved edits must be settled before discovery: Yes saves the view and refreshes
				// its IDF, No discards the edits with Reset, and Cancel abandons discovery.
				if (UIControllerSingleton.Instance.CurrentView != null && UIControllerSingleton.Instance.CurrentView.IsViewDirty())
				{
					DialogResult result = MessageBox.Show(CommonAppResources.UNSAVED_MB_MSG, CommonAppResources.UNSAVED_MB_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

					if (result == DialogResult.Yes)
					{
						UIControllerSingleton.Instance.CurrentView.Save();
						this.SaveCurrentIdf();
					}
					else if (result == DialogResult.No)
					{
						UIControllerSingleton.Instance.CurrentView.Reset();
					}
					else if (result == DialogResult.Cancel)
					{
						return;
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				// Access and missing-file errors raised while saving end the command without
				// starting discovery.
				MessageBox.Show(CommonAppResources.FILE_ACCESS_DENIED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			catch (FileNotFoundException nfe)
			{
				MessageBox.Show(nfe.Message, CommonAppResources.SAVE_CONFIGURATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}

			// Discovery runs only when the prompt was not cancelled and no exception was raised
			// above.
			this.DiscoverToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// User selects toolbar button Open Config
		/// </summary>
		private void TbOpenConfig_Click(object sender, EventArgs e)
		{
			try
			{
				// Delegates to the menu handler so the toolbar and the menu open configurations
				// the same way; exceptions are logged, then rethrown.
				this.OpenConfigToolStripMenuItem_Click(sender, e);
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}
		}

		#endregion DISCOVER BUTTON

		#region SAVE BUTTON

		/// <summary>
		/// Uses the same root search as SaveAsToolStripMenuItem_Click, but passes an empty string
		/// instead of null when no root configuration ancestor exists. SaveToAcf treats both alike
		/// and suggests no name.
		/// </summary>
		private void TbSaveASConfiguration_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode selectedNode = this.modeTreeView.SelectedNode;
				if (selectedNode != null && selectedNode.Tag is IAppNodeIdentifier)
				{
					bool bSuccess = true;
					// The loop stops on a root ConfigNodeIdentifier. If it reaches a node with no
					// parent first, bSuccess turns false, so the text of an unrelated top node is
					// not used.
					while ((!(selectedNode.Tag is ConfigNodeIdentifier)) || ((selectedNode.Tag is ConfigNodeIdentifier) && !(selectedNode.Tag as ConfigNodeIdentifier).IsRootNode))
					{
						if (selectedNode.Parent != null)
						{
							selectedNode = selectedNode.Parent;
						}
						else
						{
							bSuccess = false;
							break;
						}
					}

					string defaultConfigFileName = bSuccess ? selectedNode.Text.Trim() : string.Empty;

					this.SaveToAcf(defaultConfigFileName);
				}
				else
				{
					this.SaveToAcf(null);
				}
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}
		}

		/// <summary>
		/// User selects the Save toolbar button
		/// </summary>
		private void TbSave_Click(object sender, EventArgs e)
		{
			try
			{
				// With no current view the button does nothing. A view without changes only gets
				// an information message, so a save happens only when there are edits.
				if (UIControllerSingleton.Instance.CurrentView != null)
				{
					if (!UIControllerSingleton.Instance.CurrentView.IsViewDirty())
					{
						MessageBox.Show(CommonAppResources.NO_UNSAVED_CONFIG_PRESENT, AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					UIControllerSingleton.Instance.CurrentView.Save();
					// SaveCurrentIdf runs after the view's Save so the IDF is rebuilt only once
					// the view has been saved.
					this.SaveCurrentIdf();

					MessageBox.Show(CommonAppResources.CONFIGURATION_SAVED, AppResources.INSIGHT_II,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (UnauthorizedAccessException)
			{
				MessageBox.Show(CommonAppResources.FILE_ACCESS_DENIED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			catch (FileNotFoundException nfe)
			{
				MessageBox.Show(nfe.Message, CommonAppResources.SAVE_CONFIGURATION_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}
		}

		/// <summary>
		/// Rebuilds the IDF for the selected configuration's ICF. This happens only when that ICF
		/// is a key in _currentlyOpenedOfflineIDFConfigFiles and the mapped IDF still exists on
		/// disk; otherwise nothing happens.
		/// </summary>
		private void SaveCurrentIdf()
		{
			string icfFileName = this.GetCurrentIcfFilePath();
			if (this._currentlyOpenedOfflineIDFConfigFiles.ContainsKey(icfFileName) && File.Exists(this._currentlyOpenedOfflineIDFConfigFiles[icfFileName]))
			{
				// The first .dlf in the ICF's folder is packed. The IDF is rewritten in the
				// existing IDF's folder under the ICF's base name, and CreateIdfFile's return
				// value is not used here.
				string[] dlfPaths = Directory.GetFiles(Path.GetDirectoryName(icfFileName), "*.dlf");
				string idfPath = this._currentlyOpenedOfflineIDFConfigFiles[icfFileName];
				CreateIdfFile(Path.GetDirectoryName(idfPath), Path.GetFileNameWithoutExtension(icfFileName), icfFileName, dlfPaths.Length > 0 ? dlfPaths[0] : string.Empty);
			}
		}

		private void TbPrint_Click(object sender, EventArgs e)
		{
			try
			{
				// Cleared first so a bitmap from an earlier print is not reused when this run
				// captures nothing.
				this._controlBitMap = null;

				if (this.splitTitleConfig.Panel2.Controls.Count == 0)
				{
					return; //Panel is empty when user clicks on collapsed node of navigation tree.
				}

				// PrintDialog only configures print_doc; the page is rendered by the preview
				// dialog, which shares the same document.
				PrintDialog printDialog = new PrintDialog();
				printDialog.UseEXDialog = true;
				PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
				printPreviewDialog.ShowIcon = false;
				printPreviewDialog.Document = this.print_doc;
				printDialog.Document = this.print_doc;

				if (printDialog.ShowDialog() == DialogResult.OK)
				{
					// Each node type takes its bitmap from a different source. Configurations use
					// the current view, and data logger and firmware nodes use the first control
					// in the right panel if it has the expected type. Every capture is sized from
					// print_doc.DefaultPageSettings.
					if (this.modeTreeView.SelectedNode.Tag is ConfigNodeIdentifier)
					{
						if (UIControllerSingleton.Instance.CurrentView != null)
						{
							this._controlBitMap = UIControllerSingleton.Instance.CurrentView.GetPrintableBitmap(this.print_doc.DefaultPageSettings);
						}
						else
						{
							MessageBox.Show(CommonAppResources.NO_PRINT_INFO_AVAILABLE, AppResources.INSIGHT_II,
								MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (this.modeTreeView.SelectedNode.Tag is DataLoggerIdentifier)
					{
						if (this.splitTitleConfig.Panel2.Controls[0] is DataLogControl)
						{
							DataLogControl dataLoggerDetails = this.splitTitleConfig.Panel2.Controls[0] as DataLogControl;
							this._controlBitMap = dataLoggerDetails.GetPrintableBitmap(this.print_doc.DefaultPageSettings);
						}
						else
						{
							MessageBox.Show(CommonAppResources.NO_PRINT_INFO_AVAILABLE, AppResources.INSIGHT_II,
								MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (this.modeTreeView.SelectedNode.Tag is FirmwareNodeIdentifier)
					{
						if (this.splitTitleConfig.Panel2.Controls[0] is FirmwareDetailsControl)
						{
							FirmwareDetailsControl firmwarePrintable = this.splitTitleConfig.Panel2.Controls[0] as FirmwareDetailsControl;
							this._controlBitMap = firmwarePrintable.GetPrintableBitmap(this.print_doc.DefaultPageSettings);
						}
						else
						{
							MessageBox.Show(CommonAppResources.NO_PRINT_INFO_AVAILABLE, AppResources.INSIGHT_II,
								MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else
					{
						MessageBox.Show(CommonAppResources.NO_PRINT_INFO_AVAILABLE, AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					// The preview still opens after a "no print information" message;
					// _controlBitMap is then null and the page holds only the banner, title and
					// timestamp.
					printPreviewDialog.ShowDialog();
				}
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}
		}

		/// <summary>
		/// Printing Configuration Details
		/// Print all the printable controls corresponding to page settings
		/// </summary>
		private void doc_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Draws one page: the product-info banner scaled to the margin width, a rule, the
			// centered view title, the captured control image, and the current date and time under
			// the bottom margin. HasMorePages is left false, so only one page is produced.
			System.Drawing.Font printFont = new Font("Segoe UI", 9);
			System.Drawing.Font boldFont = new Font("Segoe UI", 9, FontStyle.Bold);
			Image controlImage = null;
			int x = e.MarginBounds.Left;
			int y = e.MarginBounds.Top;

			#region Bitmap
			// Calculating image for panel
			if (this._controlBitMap != null)
			{
				// A copy of _controlBitMap is drawn and disposed at the end, so the field's bitmap
				// survives for later renders, such as printing from the preview.
				controlImage = new Bitmap(this._controlBitMap);
			}
			#endregion

			// The banner is captured from the live split container each time a page renders, so it
			// matches the form as it looks at that moment.
			Bitmap productInfoBitMap = new Bitmap(this.splitContainerProductInfo.Width, this.splitContainerProductInfo.Height);
			this.splitContainerProductInfo.DrawToBitmap(productInfoBitMap, this.splitContainerProductInfo.ClientRectangle);

			// The height keeps the banner's aspect ratio at margin width: an 800x100 banner on a
			// 650-wide margin draws as 650x81, with integer division dropping the fraction.
			Rectangle productImageRectangle = new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width, productInfoBitMap.Height * e.MarginBounds.Width / productInfoBitMap.Width);
			e.Graphics.DrawImage(productInfoBitMap, productImageRectangle);

			//Draw Line
			e.Graphics.DrawLine(Pens.Black,
							new Point(e.MarginBounds.Left, e.MarginBounds.Top + productImageRectangle.Height + 10),
							new Point(e.MarginBounds.Right, (e.MarginBounds.Top + productImageRectangle.Height + 10)));

			// Label for Config Name
			SizeF configNameSize = e.Graphics.MeasureString(lblViewName.Text, boldFont);
			// Half the title width is subtracted from the margin center. With margins 100 to 750
			// and a 200-wide title, drawing starts at x = 100 + 325 - 100 = 325. The title sits 20
			// below the banner and the rule 10 below it.
			int configXCoord = (int)configNameSize.Width / 2;
			e.Graphics.DrawString(lblViewName.Text,
									boldFont, Brushes.Black,
									new Point(e.MarginBounds.Left + ((e.MarginBounds.Right - e.MarginBounds.Left) / 2) - configXCoord,
												(e.MarginBounds.Top + productImageRectangle.Height + 20)));

			if (controlImage != null)
			{
				// Configuration's Image
				int availableControlAreaWidth = e.MarginBounds.Right - e.MarginBounds.Left;
				// The image area is the margin height minus the banner and a 50-unit gap that
				// holds the rule and the title.
				int availableControlAreaHeight = (e.MarginBounds.Bottom - e.MarginBounds.Top) - (productImageRectangle.Height + 50);
				Size availableControlAreaSize = new Size(availableControlAreaWidth, availableControlAreaHeight); //The available area to accomodate the control image
				Size controlImageSize = GetOptimizedControlImageSize(availableControlAreaSize, controlImage.Size); //The size that will yield optimized control image to be accomodated within available area without cropping the image
				Rectangle configImageRectangle = new Rectangle(e.MarginBounds.Left, (e.MarginBounds.Top + productImageRectangle.Height + 50), controlImageSize.Width, controlImageSize.Height);
				e.Graphics.DrawImage(controlImage, configImageRectangle);
			}

			#region Bitmap
			if (controlImage != null)
			{
				// Configuration's Image
				int availableControlAreaWidth = e.MarginBounds.Right - e.MarginBounds.Left;
				int availableControlAreaHeight = (e.MarginBounds.Bottom - e.MarginBounds.Top) - (productImageRectangle.Height + 50);
				Size availableControlAreaSize = new Size(availableControlAreaWidth, availableControlAreaHeight); //The available area to accomodate the control image
				Size controlImageSize = GetOptimizedControlImageSize(availableControlAreaSize, controlImage.Size); //The size that will yield optimized control image to be accomodated within available area without cropping the image
				Rectangle configImageRectangle = new Rectangle(e.MarginBounds.Left, (e.MarginBounds.Top + productImageRectangle.Height + 50), controlImageSize.Width, controlImageSize.Height);
				e.Graphics.DrawImage(controlImage, configImageRectangle);
			}
			#endregion

			// Dates
			e.Graphics.DrawString(DateTime.Now.ToString(), printFont, Brushes.Black, e.MarginBounds.Left, (e.MarginBounds.Bottom + 20));

			// The copied image, banner bitmap and fonts are created anew for each page and
			// released before the handler returns.
			if (controlImage != null)
			{
				controlImage.Dispose();
			}

			productInfoBitMap.Dispose();
			printFont.Dispose();
			boldFont.Dispose();
		}

		/// <summary>
		/// Calculate the size of control image that will fit into the available area.
		/// This method returns the maximum size that image can be accomodated in available area without any cropping of image.
		/// </summary>
		/// <param name="availableControlAreaSize">The size of the area where control image has to be accomodated</param>
		/// <param name="controlImageSize">The size of the original image of the control</param>
		/// <returns>The optimized(reduced) control image size that could be accommodated in available area</returns>
		private Size GetOptimizedControlImageSize(Size availableControlAreaSize, Size controlImageSize)
		{
			// The first candidate fills the height; the second fills the width.
			int availableHeight = availableControlAreaSize.Height;
			int availableWidth = availableControlAreaSize.Width;

			int fillHeightHeight = availableHeight;
			// Both candidates keep the image's aspect ratio using integer division. The result can
			// be larger than the image, so small captures are scaled up to fill the area.
			int fillHeightWidth = availableHeight * controlImageSize.Width / controlImageSize.Height;

			int fillWidthHeight = availableWidth * controlImageSize.Height / controlImageSize.Width;
			int fillWidthWidth = availableWidth;

			bool fillHeightFits = true;
			bool fillWidthFits = true;

			// A candidate is rejected when its other side would exceed the available area.
			if (fillHeightWidth > availableWidth)
			{
				fillHeightFits = false;
			}

			if (fillWidthHeight > availableHeight)
			{
				fillWidthFits = false;
			}

			int finalHeight = 0;
			int finalWidth = 0;

			// When both candidates fit, an image taller than wide fills the height and any other
			// fills the width. For example, with an area of 600x800 and an image of 300x200,
			// filling the height needs width 1200, which is too wide, so filling the width gives
			// 600x400.
			if (fillHeightFits && fillWidthFits)
			{
				if (controlImageSize.Height > controlImageSize.Width)
				{
					finalHeight = fillHeightHeight;
					finalWidth = fillHeightWidth;
				}
				else
				{
					finalHeight = fillWidthHeight;
					finalWidth = fillWidthWidth;
				}
			}
			else if (fillHeightFits)
			{
				finalHeight = fillHeightHeight;
				finalWidth = fillHeightWidth;
			}
			else if (fillWidthFits)
			{
				finalHeight = fillWidthHeight;
				finalWidth = fillWidthWidth;
			}

			return new Size(finalWidth, finalHeight);
		}

		/// <summary>
		/// Trivial, TRANSFER BUTTON
		/// </summary>
		private void TbSend_Click(object sender, EventArgs e)
		{
			try
			{
				// The command needs a current view with unsaved changes and a connected Bluetooth
				// device, then asks for confirmation naming that device.
				if (UIControllerSingleton.Instance.CurrentView != null)
				{
					if (!UIControllerSingleton.Instance.CurrentView.IsViewDirty())
					{
						MessageBox.Show(CommonAppResources.NO_UNSAVED_CONFIG_PRESENT, AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (this._currentlyConnectedBTDevice == null)
					{
						MessageBox.Show("No Bluetooth device connected. Connect to a Bluetooth device to upload the configuration.", AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					DialogResult result = MessageBox.Show(string.Format(CommonAppResources.WARNING_SEND_CONFIGURATION, this._currentlyConnectedBTDevice.Name.Trim()),
						AppResources.INSIGHT_II, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

					// On Yes the view is saved and its IDF rebuilt, the same steps as
					// TbSave_Click.
					if (result == DialogResult.Yes)
					{
						UIControllerSingleton.Instance.CurrentView.Save();
						this.SaveCurrentIdf();

						MessageBox.Show(CommonAppResources.CONFIGURATION_SAVED, AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				MessageBox.Show(CommonAppResources.FILE_ACCESS_DENIED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			catch (FileNotFoundException nfe)
			{
				MessageBox.Show(nfe.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}
		}

		#endregion SAVE BUTTON

		#region DISCARD BUTTON

		private void TbDiscard_Click(object sender, EventArgs e)
		{
			// Unlike the save handlers, nothing here is caught or logged. Yes reverts the view
			// with Reset, No keeps the edits, and a view without changes only gets a message.
			if (UIControllerSingleton.Instance.CurrentView != null)
			{
				if (UIControllerSingleton.Instance.CurrentView.IsViewDirty())
				{
					DialogResult result = MessageBox.Show(string.Format(CommonAppResources.CONFIRM_DISCARD),
							CommonAppResources.DISCARD, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					if (result == DialogResult.Yes)
					{
						UIControllerSingleton.Instance.CurrentView.Reset();
					}
				}
				else
				{
					MessageBox.Show(CommonAppResources.NO_UNSAVED_CONFIG_PRESENT, AppResources.INSIGHT_II,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		#endregion DISCARD BUTTON

		/// <summary>
		/// User selects File -> Save
		/// User selects Save toolbar button
		/// </summary>
		private void SaveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Matches TbSave_Click step for step; only the title of the missing-file message
				// differs.
				if (UIControllerSingleton.Instance.CurrentView != null)
				{
					if (!UIControllerSingleton.Instance.CurrentView.IsViewDirty())
					{
						MessageBox.Show(CommonAppResources.NO_UNSAVED_CONFIG_PRESENT, AppResources.INSIGHT_II,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					UIControllerSingleton.Instance.CurrentView.Save();
					this.SaveCurrentIdf();

					MessageBox.Show(CommonAppResources.CONFIGURATION_SAVED, AppResources.INSIGHT_II,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (UnauthorizedAccessException)
			{
				MessageBox.Show(CommonAppResources.FILE_ACCESS_DENIED, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			catch (FileNotFoundException nfe)
			{
				MessageBox.Show(nfe.Message, AppResources.INSIGHT_II, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			catch (Exception exc)
			{
				LogWriter.Write(exc);
				throw;
			}
		}

		#endregion MENU BUTTONS
	}
}
