/*
 * A base WinForms control that holds a data logger model and its field data provider, and leaves
 * view building, printing and the log type to subclasses. The public constructor checks the model
 * before storing it. That check reads the virtual DataLogType while the subclass constructor body
 * has not yet run, so an override must not depend on state that body sets. Subclasses show their
 * view through AddDataLogControl, and DrawToBitmap hides the inherited method to render the whole
 * child tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models.DataLoggers;

namespace Dorrero.InsightII.BaseDataLogControls
{
    public partial class DataLogControl : UserControl
    {
        protected IFieldDataProvider _dataLoggerDataSource;
        protected DataLoggerBaseModel _dataLoggerBaseModel;
        
        /// <summary>
        /// Builds only the designer layout and leaves both fields null, skipping every check the
        /// public constructor makes.
        /// </summary>
        protected DataLogControl() : base()
        {
            // required for the data log panel control.
            InitializeComponent();
        }

        public DataLogControl(DataLoggerBaseModel dataLoggerBaseModel)
        {
            this.InitializeComponent();

            if (dataLoggerBaseModel is null)
            {
                throw new ArgumentNullException("dataLoggerBaseModel", "The data logger base model cannot be null.");
            }

            if (dataLoggerBaseModel.FieldDataProvider is null)
            {
                throw new InvalidOperationException("The 'FieldDataProvider' property of data logger base model cannot be null.");
            }

            // Without an override, DataLogType throws NotImplementedException here, so any
            // concrete control built with a model must override it.
            if (dataLoggerBaseModel.DataLogEntry.LogType != this.DataLogType)
            {
                throw new InvalidOperationException(string.Format("The control expects a data logger type of : {0}, whereas the received data log model is of type : {1}.",
                    this.DataLogType, dataLoggerBaseModel.DataLogEntry.LogType));
            }

            this._dataLoggerBaseModel = dataLoggerBaseModel;
            this._dataLoggerDataSource = this._dataLoggerBaseModel.FieldDataProvider;
        }

        protected void AddDataLogControl(Control dataLogControl)
        {
            // Clearing first makes each call replace the current view instead of adding another
            // docked child.
            this.Controls.Clear();
            dataLogControl.Dock = DockStyle.Fill;
            this.Controls.Add(dataLogControl);
        }

        public string ControlHeader { get; set; }

        public virtual void ConstructView()
        {
            throw new NotImplementedException("This functionality is to be overriden by the concrete control.");
        }

        public virtual DataLoggerType DataLogType
        {
            get { throw new NotImplementedException("This functionality is to be overriden by the concrete control."); }
        }

        public virtual void Print()
        {
            throw new NotImplementedException("This functionality is to be overriden by the concrete control.");
        }
        public virtual Bitmap GetPrintableBitmap(PageSettings pageSettings)
        {
            throw new NotImplementedException("This functionality is to be overriden by the concrete control.");
        }

        /// <summary>
        /// Draws the control with its visible children, back to front, as the viewers' printable
        /// bitmaps need; Mono's Control.DrawToBitmap draws the control alone.
        /// </summary>
        public new void DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            DrawWithChildren(this, bitmap, targetBounds);
        }

        private static void DrawWithChildren(Control control, Bitmap bitmap, Rectangle targetBounds)
        {
            control.DrawToBitmap(bitmap, targetBounds);
            // Index 0 is the top of the WinForms z-order, so walking from the last index paints
            // the topmost child last, over its siblings.
            for (int index = control.Controls.Count - 1; index >= 0; index--)
            {
                Control child = control.Controls[index];
                if (child.Visible)
                {
                    // Offsets each child by its position inside the parent's target, so a target
                    // at (10,20) and a 50x30 child at (5,5) draw into (15,25,50,30); hidden
                    // children and their subtrees are skipped.
                    DrawWithChildren(child, bitmap, new Rectangle(targetBounds.X + child.Left, targetBounds.Y + child.Top, child.Width, child.Height));
                }
            }
        }
    }
}
