using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Picks assets of a device: those whose ID is among the device's available asset IDs and,
    /// when a second list is given (the assets a configuration file holds), among those too; an
    /// empty list counts every asset as available. SelectedAsset holds the assets checked on OK,
    /// or null when none is.
    /// </summary>
    public class SelectAssetFormNew : PlainDialog
    {
        private readonly CheckedListBox _assets = new CheckedListBox { Name = "lstAssets", Height = 120, CheckOnClick = true };

        public SelectAssetFormNew(ReadOnlyCollection<Asset> assets, List<ushort> availableAssetIDs)
            : this(assets, availableAssetIDs, new List<ushort>())
        {
        }

        public SelectAssetFormNew(ReadOnlyCollection<Asset> assets, List<ushort> availableAssetIDs, List<ushort> fileAssetIDs)
            : base(AppResources.SELECT_ASSET_FORM_TITLE)
        {
            foreach (Asset asset in assets)
            {
                if ((availableAssetIDs.Count == 0 || availableAssetIDs.Contains(asset.ID))
                    && (fileAssetIDs.Count == 0 || fileAssetIDs.Contains(asset.ID)))
                {
                    _assets.Items.Add(asset);
                }
            }
            AddRow(null, _assets);
            AddButtons(OK_Click);
        }

        /// <summary>
        /// The assets checked, or null.
        /// </summary>
        public List<Asset> SelectedAsset { get; private set; }

        private void OK_Click(object sender, EventArgs e)
        {
            List<Asset> checkedAssets = new List<Asset>();
            foreach (Asset asset in _assets.CheckedItems)
            {
                checkedAssets.Add(asset);
            }
            SelectedAsset = checkedAssets.Count > 0 ? checkedAssets : null;
            this.DialogResult = DialogResult.OK;
        }
    }
}
