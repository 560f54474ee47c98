/*
 * Builds a data logger's view on a background worker, behind a busy message. The worker reads the
 * kind of configuration from the arguments and calls the matching controller method with the same
 * three ids. What that method returns becomes the worker's result. Completion is left to the base
 * form's handler.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dorrero.InsightII.PresentationLayer.UIController;
using Dorrero.Resources;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Reads a data logger (from the device when it is not read yet) and builds its view; the
    /// result is the view's Control.
    /// </summary>
    public class DataLogControlFetchForm : Dorrero.InsightII.UIController.BackGroundWorkerBaseForm
    {
        private readonly DataLogControlFetchArgs _args;

        public DataLogControlFetchForm(DataLogControlFetchArgs args, IWin32Window ownerWindow)
            : base(ownerWindow)
        {
            _args = args;
            ShowBusy(CommonAppResources.FETCHING_DATALOGGERS);
            InitializeBackgoundWorker();
        }

        /// <summary>
        /// Runs off the UI thread, so a failure in the controller call reaches the completion
        /// handler as the worker's error rather than being thrown here.
        /// </summary>
        protected override void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A configuration type other than the three handled leaves the result unset, so it
            // stays null.
            switch (_args.RootConfigNodeType)
            {
                case ConfigurationType.Offline:
                    e.Result = UIControllerSingleton.Instance.GetOfflineDataLogControl(_args.RootNodeID, _args.DataLoggerSectionID, _args.DataLoggerID);
                    break;
                case ConfigurationType.OnlineActuator:
                    e.Result = UIControllerSingleton.Instance.GetOnlineDataLogControl(_args.RootNodeID, _args.DataLoggerSectionID, _args.DataLoggerID);
                    break;
                case ConfigurationType.BST:
                    e.Result = UIControllerSingleton.Instance.GetBSTDataLogControl(_args.RootNodeID, _args.DataLoggerSectionID, _args.DataLoggerID);
                    break;
            }
        }
    }
}
