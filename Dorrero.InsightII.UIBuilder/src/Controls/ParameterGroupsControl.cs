/*
 * Hosts a DevExpress vertical grid in a split container whose second panel stays collapsed, so the
 * grid fills the control inside its 20 px side and bottom padding. The constructor first builds
 * the layout in InitializeComponent. It then overwrites the grid's colors and fonts with values
 * from GlobalConstants. Because of that order, the shared constants, not the literal values in the
 * designer half, decide how the grid looks.
 */
using System.Windows.Forms;

namespace Dorrero.InsightII.UIBuilder.Controls
{
	partial class ParameterGroupsControl : UserControl
	{
		System.ComponentModel.IContainer components;
		/// <summary>
		/// These fields are declared here rather than in the designer half, and InitializeComponent
		/// creates them. Being internal, they let other code in the same assembly reach the
		/// splitter and grid directly.
		/// </summary>
		internal System.Windows.Forms.SplitContainer spltCntMain;
		internal DevExpress.XtraVerticalGrid.VGridControl vGridParameterView;

		public ParameterGroupsControl()
		{
			// InitializeComponent has to run first because it creates vGridParameterView.
			// ApplyColorScheme would hit a null field before that, and any appearance set earlier
			// would be overwritten by the designer values.
			InitializeComponent();
			ApplyColorScheme();
		}

		/// <summary>
		/// Sets each appearance property from the matching GlobalConstants member, one by one. The
		/// Use* option flags are not touched here and stay as InitializeComponent set them.
		/// </summary>
		private void ApplyColorScheme()
		{
			vGridParameterView.Appearance.Category.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.CAT_BACKCOLOR;
			vGridParameterView.Appearance.Category.BackColor2 = Dorrero.InsightII.Utilities.GlobalConstants.CAT_BACKCOLOR2;
			vGridParameterView.Appearance.Category.BorderColor = Dorrero.InsightII.Utilities.GlobalConstants.CAT_BORDERCOLOR;
			vGridParameterView.Appearance.Category.Font = Dorrero.InsightII.Utilities.GlobalConstants.CAT_FONT;
			vGridParameterView.Appearance.Category.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.CAT_FORECOLOR;

			vGridParameterView.Appearance.CategoryExpandButton.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.CAT_EXPAND_BTN_BACKCOLOR;
			vGridParameterView.Appearance.CategoryExpandButton.BorderColor = Dorrero.InsightII.Utilities.GlobalConstants.CAT_EXPAND_BTN_BORDERCOLOR;
			vGridParameterView.Appearance.CategoryExpandButton.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.CAT_EXPAND_BTN_FORECOLOR;

			vGridParameterView.Appearance.ExpandButton.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.EXPAND_BTN_BACKCOLOR;
			vGridParameterView.Appearance.ExpandButton.BorderColor = Dorrero.InsightII.Utilities.GlobalConstants.EXPAND_BTN_BORDERCOLOR;
			vGridParameterView.Appearance.ExpandButton.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.EXPAND_BTN_FORECOLOR;

			vGridParameterView.Appearance.FocusedCell.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.FOCUSED_CELL_BACKCOLOR;
			vGridParameterView.Appearance.FocusedCell.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.FOCUSED_CELL_FORECOLOR;

			vGridParameterView.Appearance.FocusedRecord.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.FOCUSED_RECORD_BACKCOLOR;

			vGridParameterView.Appearance.FocusedRow.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.FOCUSED_ROW_BACKCOLOR;
			vGridParameterView.Appearance.FocusedRow.Font = Dorrero.InsightII.Utilities.GlobalConstants.FOCUSED_ROW_FONT;
			vGridParameterView.Appearance.FocusedRow.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.FOCUSED_ROW_FORECOLOR;

			vGridParameterView.Appearance.HideSelectionRow.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.HIDE_SELECTION_ROW_BACKCOLOR;
			vGridParameterView.Appearance.HideSelectionRow.Font = Dorrero.InsightII.Utilities.GlobalConstants.HIDE_SELECTION_ROW_FONT;
			vGridParameterView.Appearance.HideSelectionRow.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.HIDE_SELECTION_ROW_FORECOLOR;

			vGridParameterView.Appearance.HorzLine.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.HORZLINE_BACKCOLOR;

			vGridParameterView.Appearance.ReadOnlyRecordValue.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.READONLY_RECORD_VALUE_FORECOLOR;

			vGridParameterView.Appearance.ReadOnlyRow.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.READONLY_ROW_FORECOLOR;

			vGridParameterView.Appearance.RecordValue.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.RECORD_VALUE_BACKCOLOR;
			vGridParameterView.Appearance.RecordValue.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.RECORD_VALUE_FORECOLOR;

			vGridParameterView.Appearance.RowHeaderPanel.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.ROW_HEADER_PANEL_BACKCOLOR;
			vGridParameterView.Appearance.RowHeaderPanel.BorderColor = Dorrero.InsightII.Utilities.GlobalConstants.ROW_HEADER_PANEL_BORDERCOLOR;
			vGridParameterView.Appearance.RowHeaderPanel.Font = Dorrero.InsightII.Utilities.GlobalConstants.ROW_HEADER_PANEL_FONT;
			vGridParameterView.Appearance.RowHeaderPanel.ForeColor = Dorrero.InsightII.Utilities.GlobalConstants.ROW_HEADER_PANEL_FORECOLOR;

			vGridParameterView.Appearance.VertLine.BackColor = Dorrero.InsightII.Utilities.GlobalConstants.VERTLINE_BACKCOLOR;
		}

		/// <summary>
		/// The owned container is disposed only when disposing is true, that is, when called
		/// through Dispose() rather than from a finalizer; the base control is disposed in both
		/// cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Any exception from either dispose call is caught and discarded, so disposing this
			// control never throws to its caller.
			try
			{
				if (disposing && (this.components != null))
				{
					this.components.Dispose();
				}
				base.Dispose(disposing);
			}
			catch
			{
			}
		}
	}
}
