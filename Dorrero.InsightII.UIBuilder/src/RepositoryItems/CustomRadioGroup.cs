/*
 * Declares custom DevExpress editor types: a radio group and a zoom track bar control, each with
 * an EditorTypeName and a Properties member typed to a matching custom repository item.
 * CustomRepositoryItemZoomTrackBar registers itself in the DevExpress editor registry under a
 * fixed name, linking the control, the repository item, and the zoom track bar's view-info,
 * painter and accessibility classes. Static constructors on both the item and the control make
 * this registration happen before either type is first used. The item also renders itself for
 * printing by painting the track bar into a bitmap and wrapping that bitmap in an image brick.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.RepositoryItems
{
    class CustomRadioGroup : RadioGroup
    {
        public CustomRadioGroup()
        {
        }
        /// <summary>
        /// The static constructor registers the repository item once, before the type is first
        /// used.
        /// </summary>
        static CustomRadioGroup() { CustomRepositoryItemRadioGroup.Register(); }
        public override string EditorTypeName { get { return CustomRepositoryItemRadioGroup.EditorName; } }
        /// <summary>
        /// Content visibility makes the designer serialize the repository item's settings rather
        /// than the reference itself.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public new CustomRepositoryItemRadioGroup Properties { get { return base.Properties as CustomRepositoryItemRadioGroup; } }

        /// <summary>
        /// Opens a modal, empty form placed just below the control's bottom-left corner; the using
        /// block disposes it after the dialog closes.
        /// </summary>
        protected virtual void ShowPopupForm()
        {
            using (Form controlForm = new Form())
            {
                controlForm.StartPosition = FormStartPosition.Manual;
                controlForm.Location = PointToScreen(new Point(0, Height));
                controlForm.ShowDialog();
            }
        }
    }

    /// <summary>
    /// The attribute names the static Register method for DevExpress design-time discovery.
    /// </summary>
    [UserRepositoryItem("Register")]
    class CustomRepositoryItemZoomTrackBar : RepositoryItemZoomTrackBar
    {
        /// <summary>
        /// This name is the key shared by the registry entry and both EditorTypeName overrides.
        /// </summary>
        internal const string EditorName = "CustomZoomTrackBar";
        public CustomRepositoryItemZoomTrackBar() { }
        static CustomRepositoryItemZoomTrackBar() { Register(); }
        public static void Register()
        {
            // Links the editor name to the control, repository item, view-info, painter and
            // accessibility types.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName, typeof(CustomZoomTrackBarControl), typeof(CustomRepositoryItemZoomTrackBar),
             typeof(DevExpress.XtraEditors.ViewInfo.ZoomTrackBarViewInfo), new DevExpress.XtraEditors.Drawing.ZoomTrackBarPainter(), true, null, typeof(DevExpress.Accessibility.ZoomTrackBarAccessible)));
        }
        public override string EditorTypeName { get { return EditorName; } }
        /// <summary>
        /// Returned when DevExpress needs a new instance, so that copies keep the custom type.
        /// </summary>
        protected override RepositoryItem CreateRepositoryItem()
        {
            return new CustomRepositoryItemZoomTrackBar();
        }
        /// <summary>
        /// Prepares print view info for the cell, sets its value, and places the rendered image in
        /// an auto-sized brick at the cell's rectangle.
        /// </summary>
        public override DevExpress.XtraPrinting.IVisualBrick GetBrick(PrintCellHelperInfo info)
        {
            DevExpress.XtraEditors.ViewInfo.ZoomTrackBarViewInfo itemVi = PreparePrintViewInfo(info) as DevExpress.XtraEditors.ViewInfo.ZoomTrackBarViewInfo;
            itemVi.EditValue = info.EditValue;
            DevExpress.XtraPrinting.ImageBrick brick = new DevExpress.XtraPrinting.ImageBrick() { SizeMode = DevExpress.XtraPrinting.ImageSizeMode.AutoSize };
            brick.Rect = info.Rectangle;
            brick.Image = GetBrickImage(itemVi, info);
            return brick;
        }

        protected Bitmap GetBrickImage(DevExpress.XtraEditors.ViewInfo.ZoomTrackBarViewInfo itemVi, PrintCellHelperInfo info)
        {
            // The bitmap is sized to the print view info's current bounds.
            DevExpress.XtraEditors.Repository.BitmapGraphicsHelper helper = new DevExpress.XtraEditors.Repository.BitmapGraphicsHelper(itemVi.Bounds.Width, itemVi.Bounds.Height);
            try
            {
                // Moves the bounds to the origin so the layout is calculated inside the bitmap
                // rather than at the cell's position.
                itemVi.Bounds = new Rectangle(Point.Empty, helper.Bitmap.Size);
                itemVi.CalcViewInfo(helper.Graphics);
                // Draws with TrackBarPainter, not the ZoomTrackBarPainter given at registration.
                var Painter = new DevExpress.XtraEditors.Drawing.TrackBarPainter();
                Rectangle r = new Rectangle(Point.Empty, helper.Bitmap.Size);
                using (var buffer = DevExpress.Utils.Drawing.XtraBufferedGraphicsManager.Current.Allocate(helper.Graphics, r))
                {
                    using (var cache = new DevExpress.Utils.Drawing.GraphicsCache(buffer.Graphics))
                    {
                        // Fills a white background first and paints the track bar over it; Render
                        // then writes the buffer to the bitmap's graphics.
                        cache.FillRectangle(Brushes.White, r);
                        DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs args = new DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs(itemVi, cache, r);
                        Painter.Draw(args);
                    }
                    buffer.Render();
                }
                // The result comes from MemSafeBitmap, while the helper is disposed in finally
                // even if painting throws.
                return helper.MemSafeBitmap;
            }
            finally
            {
                if (helper != null) helper.Dispose();
            }
        }


    }

    class CustomZoomTrackBarControl : DevExpress.XtraEditors.ZoomTrackBarControl
    {
        public CustomZoomTrackBarControl()
        {
        }
        /// <summary>
        /// Makes sure the editor is registered before any control instance is created.
        /// </summary>
        static CustomZoomTrackBarControl() { CustomRepositoryItemZoomTrackBar.Register(); }
        public override string EditorTypeName { get { return CustomRepositoryItemZoomTrackBar.EditorName; } }
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public new CustomRepositoryItemZoomTrackBar Properties { get { return base.Properties as CustomRepositoryItemZoomTrackBar; } }
        /// <summary>
        /// Same modal popup as the radio group: an empty form shown just below the control and
        /// disposed when it closes.
        /// </summary>
        protected virtual void ShowPopupForm()
        {
            using (Form controlForm = new Form())
            {
                controlForm.StartPosition = FormStartPosition.Manual;
                controlForm.Location = PointToScreen(new Point(0, Height));
                controlForm.ShowDialog();
            }
        }
    }

}
