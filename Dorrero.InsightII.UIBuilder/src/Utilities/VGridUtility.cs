/*
 * Builds vertical grid rows from configuration data. Parameter groups and action button groups
 * become CategoryRow headers. Each parameter becomes an editor row wrapped in a BaseEditRowWrapper
 * subclass chosen by its editor type, and each action button becomes a button row. The methods are
 * static and share no state, and most editor rows get a new repository item from one of the
 * private Create methods, so no editor settings are shared between rows. Every method writes a
 * diagnostic log entry on entry and again on exit, and callers receive the wrapper built from the
 * row and the parameter or button.
 */
using System;
using System.Collections.Generic;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;

using Dorrero.InsightII.UIBuilder.EditorWrappers;
using Dorrero.InsightII.UIBuilder.RepositoryItems;

using Dorrero.InsightII.Utilities;

namespace Dorrero.InsightII.UIBuilder.Utilities
{
   /// <summary>
   /// This class provides the callee with row objects
   /// These row objects are initialized based on the 
   /// parameter type.
   /// </summary>
   class VGridUtility
   {
      /// <summary>
      /// This function creates a CategoryRow and initializes it 
      /// for the group passed in.
      /// </summary>
      /// <param name="parameterGroup">The group for which the CategoryRow is to be initialized</param>
      /// <returns>CategoryRow initialized object</returns>
      public static BaseRow GetCategoryRow(Dorrero.InsightII.DataClient.ConfigurationBlocks.ParameterGroup parameterGroup)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic, 
            "Entering function VGridUtility=>GetCategoryRow(..).");

         // The row shows the group's DisplayName as its caption, while its Name holds
         // ParameterGroupID rather than the visible text.
         CategoryRow categoryRow = new CategoryRow(parameterGroup.DisplayName);
         categoryRow.Name = parameterGroup.ParameterGroupID;

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>GetCategoryRow(..).");

         return categoryRow;
      }

      /// <summary>
      /// Overload for action button groups; it builds the same kind of header row, with DisplayName
      /// as the caption and the group's ID as the row Name.
      /// </summary>
      public static BaseRow GetCategoryRow(
         Dorrero.InsightII.DataClient.ConfigurationBlocks.ActionButtonGroup actionButtonGroup)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>GetCategoryRow(..).");

         CategoryRow categoryRow = new CategoryRow(actionButtonGroup.DisplayName);
         categoryRow.Name = actionButtonGroup.ID;

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>GetCategoryRow(..).");

         return categoryRow;
      }

      /// <summary>
      /// This function creates an EditorRow with a custom editor control
      /// as specified by the passed in parameter.
      /// </summary>
      /// <param name="parameter">Parameter defintion</param>
      /// <returns>The EditorRow created</returns>
      public static BaseEditRowWrapper GetEditorRow(DataClient.ParamDefinition.Parameter parameter)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>GetEditorRow(..).");

         // editRow stays null if EditorType matches none of the switch cases, and that null is
         // returned to the caller.
         BaseEditRowWrapper editRow = null;
         EditorRow editorRow = new EditorRow();
         // The row Name is set to ParameterID before any branch, so every EditorRow built here
         // carries the parameter's ID.
         editorRow.Name = parameter.ParameterID;

         RepositoryItem reporsitoryItem = null;

         // A dynamic index reference only gets its own editor for CheckBox or RadioGroup. For
         // example, IsDynamic true with ComboBox goes to the else branch and becomes a read-only
         // text row, while IsDynamic false with ComboBox reaches the ComboBox case.
         if((parameter.IndexReference.IsDynamic &&
             (parameter.EditorType == ParamEditorType.CheckBox ||
              parameter.EditorType == ParamEditorType.RadioGroup)) || 
              parameter.IndexReference.IsDynamic == false)
         {
            switch(parameter.EditorType)
            {
               case ParamEditorType.CheckBox: 
                  reporsitoryItem = VGridUtility.CreateCheckEdit();

                  // In each case the repository item is attached to the row first, so the wrapper
                  // is handed a row whose editor is already set.
                  editorRow.Properties.RowEdit = reporsitoryItem;
                  editRow = new CheckEditRowWrapper(editorRow, parameter);

                  break;

               case ParamEditorType.ComboBox: 
                  reporsitoryItem = VGridUtility.CreateComboEdit(parameter);

                  editorRow.Properties.RowEdit = reporsitoryItem;
                  editRow = new ComboEditorRowWrapper(editorRow, parameter);

                  break;

               case ParamEditorType.NumericTextBox: 
                  reporsitoryItem = VGridUtility.CreateNumericEdit();

                  editorRow.Properties.RowEdit = reporsitoryItem;
                  editRow = new SpinEditRowWrapper(editorRow, parameter);

                  break;

               case ParamEditorType.RadioGroup: 
                  reporsitoryItem = VGridUtility.CreateRadioGroupEdit(parameter);

                  editorRow.Properties.RowEdit = reporsitoryItem;
                  editRow = new RadioGroupEditorRowWrapper(editorRow, parameter);

                  break;

               case ParamEditorType.StaticText: 
                  reporsitoryItem = VGridUtility.CreateTextEdit();
                  editorRow.Properties.RowEdit = reporsitoryItem;

                  // Integer-family index types (short, integer and long, signed or unsigned) get
                  // IntTextEditorRowWrapper; every other IndexDataType gets TextEditorRowWrapper.
                  if(parameter.IndexReference.IndexDataType == DataTypeDefinition.Integer ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedInteger ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.Long ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedLong ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.Short ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedShort)
                  {
                     editRow = new IntTextEditorRowWrapper(editorRow, parameter);
                  }
                  else
                  {
                     editRow = new TextEditorRowWrapper(editorRow, parameter);
                  }

                  // This read-only flag is the only difference between StaticText and TextBox
                  // rows; both pick the same repository item and the same wrapper types.
                  editRow.IsReadOnly = true;

                  break;

               case ParamEditorType.TextBox: 
                  reporsitoryItem = VGridUtility.CreateTextEdit();
                  editorRow.Properties.RowEdit = reporsitoryItem;

                  if(parameter.IndexReference.IndexDataType == DataTypeDefinition.Integer ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedInteger ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.Long ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedLong ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.Short ||
                     parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedShort)
                  {
                     editRow = new IntTextEditorRowWrapper(editorRow, parameter);
                  }
                  else
                  {
                     editRow = new TextEditorRowWrapper(editorRow, parameter);
                  }
                  
                  break;

               case ParamEditorType.Slider: 
                  reporsitoryItem = VGridUtility.CreateZoomTrackBarEdit(parameter);

                  editorRow.Properties.RowEdit = reporsitoryItem;
                  editRow = new SliderEditorWrapper(editorRow, parameter);
                  break;

               case ParamEditorType.SliderWithReadOnlyTextBox:
               {
                  // The two slider-with-text-box cases build a MultiEditorRow named by ParameterID
                  // and pass it to the wrapper instead of editorRow; no repository item is created
                  // here for them.
                  MultiEditorRow multiEditorRow = new MultiEditorRow();
                  multiEditorRow.Name = parameter.ParameterID;
                  // The third argument is true here and false in SliderWithTextBox; it is the only
                  // difference between the two cases.
                  editRow = new SliderTextBoxEditorWrapper(multiEditorRow, parameter, true);

                  break;
               }

               case ParamEditorType.SliderWithTextBox: 
               {
                  MultiEditorRow multiEditorRow = new MultiEditorRow();
                  multiEditorRow.Name = parameter.ParameterID;

                  editRow = new SliderTextBoxEditorWrapper(multiEditorRow, parameter, false);

                  break;
               }
            }
         }
         else
         {
            // Fallback for a dynamic index with any editor type other than CheckBox or RadioGroup:
            // a plain text editor, made read-only through the wrapper.
            editorRow.Properties.RowEdit = CreateTextEdit();
            editRow = new TextEditorRowWrapper(editorRow, parameter);
            editRow.IsReadOnly = true;
         }

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>GetEditorRow(..).");

         return editRow;
      }

      /// <summary>
      /// Builds a button row for an action button. Unlike parameter rows, the row's Name is not set
      /// here, and the button caption comes from the action button.
      /// </summary>
      public static BaseEditRowWrapper GetEditorRow(ActionButton actionButton)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>GetEditorRow(..).");

         EditorRow editorRow = new EditorRow();
         RepositoryItem reporsitoryItemButton = VGridUtility.CreateActionButtonEdit(actionButton.Caption);
         editorRow.Properties.RowEdit = reporsitoryItemButton;

         // The wrapper is given both the configured row and the action button it stands for.
         ButtonEditRowWrapper buttonEditorRow = new ButtonEditRowWrapper(editorRow, actionButton);

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>GetEditorRow(..).");

         return buttonEditorRow;
      }

      /// <summary>
      /// Creates custom check edit repository item
      /// </summary>
      /// <returns>Create repository item for checkedit</returns>
      private static RepositoryItem CreateCheckEdit()
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>CreateCheckEdit(..).");

         CustomRepositoryItemCheckEdit reporsitoryItemCheck = new CustomRepositoryItemCheckEdit();

         // With AllowGrayed off, the check box has only checked and unchecked states and no
         // indeterminate third state.
         reporsitoryItemCheck.AllowGrayed = false;

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>CreateCheckEdit(..).");

         return reporsitoryItemCheck;
      }

      private static RepositoryItem CreateActionButtonEdit(string caption)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>CreateActionButtonEdit(..).");

         CustomRepositoryItemButtonEdit reporsitoryItemButton = new CustomRepositoryItemButtonEdit();
         // Hiding the text editor leaves only the button in the cell. Glyph kind lets the button
         // show its Caption text in place of a predefined symbol. Buttons[0] is the single button
         // a new RepositoryItemButtonEdit starts with.
         reporsitoryItemButton.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
         reporsitoryItemButton.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
         reporsitoryItemButton.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
         reporsitoryItemButton.Buttons[0].Caption = caption;

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>CreateActionButtonEdit(..).");

         return reporsitoryItemButton;
      }

      private static RepositoryItem CreateTextEdit()
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>CreateTextEdit(..).");

         RepositoryItemTextEdit repTextEdit = new RepositoryItemTextEdit();

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>CreateTextEdit(..).");

         return repTextEdit;
      }

      /// <summary>
      /// Creates numeric edit repository item
      /// </summary>
      /// <returns>Create repository item for numeric edit</returns>
      private static RepositoryItem CreateNumericEdit()
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>CreateNumericEdit(..).");

         RepositoryItemSpinEdit repNumericEdit = new RepositoryItemSpinEdit();

         // AllowNullInput lets the user clear the spin editor, so it can hold null instead of
         // always holding a number; the standard style keeps the text box open for typing.
         repNumericEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
         repNumericEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>CreateNumericEdit(..).");

         return repNumericEdit;
      }

      /// <summary>
      /// Creates custom TrackBar enabled Edit repository item
      /// </summary>
      /// <param name="parameter">The parameter item which will be edited by this edit</param>
      /// <returns>Create repository item for zoom track bar edit</returns>
      private static RepositoryItem CreateZoomTrackBarEdit(Parameter parameter)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>CreateZoomTrackBarEdit(..).");

         // The zoom track bar item is returned with its default settings.
         CustomRepositoryItemZoomTrackBar zoomTrackBar = new CustomRepositoryItemZoomTrackBar();
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>CreateZoomTrackBarEdit(..).");

         return zoomTrackBar;
      }

      /// <summary>
      /// Create a repository item for the RadioGroup edit control. This UI 
      /// control is depicted using a RadioGroup.
      /// </summary>
      /// <param name="parameter">The paraemter object which will be edited by this edit</param>
      /// <returns>Create repository item for a radio group</returns>
      private static RepositoryItem CreateRadioGroupEdit(Parameter parameter)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>CreateRadioGroupEdit(..).");

         CustomRepositoryItemRadioGroup radioGroup = new CustomRepositoryItemRadioGroup();

         // The constraint is expected to be an EnumParamConstraint, and its enum literals become
         // the radio items in collection order.
         EnumParamConstraint enumParamCons = parameter.Constraint as EnumParamConstraint;
         ICollection<EnumLiteral> enumCollection = enumParamCons.EnumCollection;
         int paramValue = Convert.ToInt32(parameter.Value);

         foreach(EnumLiteral loopEnum in enumCollection)
         {
            // Each item's value is LiteralValue converted to long and its caption is
            // DisplayString. For example, a literal with value 3 gives an item whose value is 3L,
            // so selecting it sets the editor value to a long.
            DevExpress.XtraEditors.Controls.RadioGroupItem radioBtn = 
               new DevExpress.XtraEditors.Controls.RadioGroupItem(Convert.ToInt64(loopEnum.LiteralValue), loopEnum.DisplayString);

            radioGroup.Items.Add(radioBtn);
         }

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>CreateRadioGroupEdit(..).");

         return radioGroup;
      }

      /// <summary>
      /// Create a repository item for the Combo edit control
      /// </summary>
      /// <param name="parameter">the parameter instance which will be edited by this edit</param>
      /// <returns>Create repository item for ComboBox</returns>
      private static RepositoryItem CreateComboEdit(Parameter parameter)
      {
         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Entering function VGridUtility=>CreateComboEdit(..).");

         RepositoryItemComboBox comboBox = new RepositoryItemComboBox();

         // SingleClick opens the drop-down on one click in the cell, and the standard style still
         // allows typing. No items are added here, so the list starts empty.
         comboBox.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
         comboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

         LogWriter.Write(LogWriter.Level.Diagnostic,
            "Exit function VGridUtility=>CreateComboEdit(..).");

         return comboBox;
      }
   }
}
