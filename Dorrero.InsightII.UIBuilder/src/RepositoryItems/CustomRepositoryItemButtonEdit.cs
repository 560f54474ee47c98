/*
 * Defines the settings object for the custom button editor and registers it in the DevExpress
 * editor registry as CustomButtonEdit. That entry links the CustomButtonEdit control to the stock
 * ButtonEdit view info, painter and accessibility types. The UserRepositoryItem attribute and the
 * static constructor both lead to Register, so the name is known before an editor is requested by
 * it. For printing, GetBrick builds print view info for the cell and copies the cell value into
 * it. GetBrickImage then paints that view info into a bitmap, which is returned to the print
 * engine inside an ImageBrick.
 */
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;

namespace Dorrero.InsightII.UIBuilder.RepositoryItems
{
   [UserRepositoryItem("Register")]
   class CustomRepositoryItemButtonEdit : RepositoryItemButtonEdit
   {
      internal const string EditorName = "CustomButtonEdit";

      public CustomRepositoryItemButtonEdit()
      {
      }

      static CustomRepositoryItemButtonEdit()
      {
         Register();
      }

      public static void Register()
      {
         // The name passed here must equal EditorTypeName on both the control and this item, so
         // that the registry, the control and its settings all refer to the same entry.
         EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
            typeof(CustomButtonEdit), typeof(CustomRepositoryItemButtonEdit),
            typeof(DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo),
            new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true, null, typeof(DevExpress.Accessibility.ButtonEditAccessible)));
      }

      public override string EditorTypeName { get { return EditorName; } }

      public override IVisualBrick GetBrick(PrintCellHelperInfo info)
      {
         DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo itemVi = PreparePrintViewInfo(info) as DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo;
         itemVi.EditValue = info.EditValue;
         ImageBrick brick = new ImageBrick();
         // Squeeze shrinks the editor image to fit the cell rectangle when the image is larger
         // than the cell.
         brick.SizeMode = ImageSizeMode.Squeeze;
         brick.Rect = info.Rectangle;
         brick.Image = GetBrickImage(itemVi, info);
         return brick;
      }

      protected override RepositoryItem CreateRepositoryItem()
      {
         return new CustomRepositoryItemButtonEdit();
      }

      protected Bitmap GetBrickImage(DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo itemVi, PrintCellHelperInfo info)
      {
         using (BitmapGraphicsHelper painter = 
            new BitmapGraphicsHelper(itemVi.Bounds.Width, itemVi.Bounds.Height))
         {
            // The bitmap has the view info's width and height, and its bounds are moved to the
            // origin so the layout computed next matches the bitmap's coordinates.
            itemVi.Bounds = new Rectangle(Point.Empty, painter.Bitmap.Size);
            itemVi.CalcViewInfo(painter.Graphics);
            DevExpress.XtraEditors.Drawing.ButtonEditPainter p =
                new DevExpress.XtraEditors.Drawing.ButtonEditPainter();
            Rectangle rect = new Rectangle(Point.Empty, painter.Bitmap.Size);

            // The painter draws into an off-screen buffer, and Render copies that drawing onto the
            // bitmap's Graphics before the bitmap is returned.
            using (var buf = DevExpress.Utils.Drawing.XtraBufferedGraphicsManager.Current.Allocate(painter.Graphics, rect))
            {
               using (DevExpress.Utils.Drawing.GraphicsCache cache = new DevExpress.Utils.Drawing.GraphicsCache(buf.Graphics))
               {
                  // A white fill gives the printed image an opaque background behind the button.
                  cache.FillRectangle(Brushes.White, rect);
                  DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs args = new DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs(itemVi, cache, rect);
                  p.Draw(args);
               }
               buf.Render();
            }

            return painter.MemSafeBitmap;
         }
      }
   }
}
