using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Offers, before a configuration is saved, the assets whose data loggers are defined but not
    /// fetched yet, among the available asset IDs (an empty list counts every asset); all are
    /// checked at first. SelectedAssets holds those checked on OK.
    /// </summary>
    public class DataLogFetchRemainingDialog : PlainDialog
    {
        private readonly CheckedListBox _assets = new CheckedListBox { Name = "lstAssets", Height = 120, CheckOnClick = true };

        public DataLogFetchRemainingDialog(ReadOnlyCollection<AssetDataLoggerInfo> assetDataLoggers, List<ushort> availableAssetIDs)
            : base(AppResources.FETCH_REMAINING_DATALOGS_TITLE)
        {
            SelectedAssets = new List<AssetDataLoggerInfo>();
            foreach (AssetDataLoggerInfo info in assetDataLoggers)
            {
                if (info.IsDataLoggerDefined && !info.AreDataLoggersFetched
                    && (availableAssetIDs.Count == 0 || availableAssetIDs.Contains(info.AssetObject.ID)))
                {
                    _assets.Items.Add(info, true);
                }
            }
            AddRow(null, new Label { Text = "These assets have data logs not fetched yet. Fetch them now?", Height = 32 });
            AddRow(null, _assets);
            AddButtons(OK_Click);
        }

        /// <summary>
        /// The assets whose data loggers are to be fetched.
        /// </summary>
        public List<AssetDataLoggerInfo> SelectedAssets { get; private set; }

        private void OK_Click(object sender, EventArgs e)
        {
            SelectedAssets.Clear();
            foreach (AssetDataLoggerInfo info in _assets.CheckedItems)
            {
                SelectedAssets.Add(info);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
