using System.ComponentModel;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder
{
    /// <summary>
    /// Shared settings used while building the UI
    /// </summary>
    public class UIBuilderConstants
    {
        /// <summary>
        /// Window that owns any pop up forms
        /// </summary>
        public static IWin32Window OWNER_FORM;

        /// <summary>
        /// SYNC_INVOKER - used to marshal calls onto the UI thread
        /// </summary>
        public static ISynchronizeInvoke SYNC_INVOKER;

        /// <summary>
        /// PARAM_UNIT_SYSTEM_DISPLAY_STRING - just used to display as prefix for common param units
        /// </summary>
        public const string PARAM_UNIT_SYSTEM_DISPLAY_STRING = "{0} ({1})";

        /// <summary>
        /// Private constructor so the class is never instantiated; it only carries static members
        /// that the host sets before any UI is built.
        /// </summary>
        private UIBuilderConstants()
        {
        }
    }
}
