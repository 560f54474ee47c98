/*
 * A DevExpress CheckEdit control paired with CustomRepositoryItemCheckEdit. Its static constructor
 * registers the repository item before the control is first used. EditorTypeName returns the
 * registered name, and Properties returns the base settings typed as the custom item.
 * ShowPopupForm shows an empty modal form placed directly under the control.
 */
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using System.Drawing;

namespace Dorrero.InsightII.UIBuilder.RepositoryItems
{
   class CustomCheckEdit : DevExpress.XtraEditors.CheckEdit
   {
      public CustomCheckEdit()
      {
      }

      static CustomCheckEdit()
      {
         CustomRepositoryItemCheckEdit.Register();
      }

      public override string EditorTypeName { get { return CustomRepositoryItemCheckEdit.EditorName; } }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public new CustomRepositoryItemCheckEdit Properties { get { return base.Properties as CustomRepositoryItemCheckEdit; } }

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
