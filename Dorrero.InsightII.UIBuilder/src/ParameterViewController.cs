#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraPrinting;
using DevExpress.Utils;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.ConfigurationBlocks;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.UIBuilder.Controls;
using Dorrero.InsightII.UIBuilder.EditorWrappers;
using Dorrero.InsightII.UIBuilder.ExtraDisplayObjects;
using Dorrero.InsightII.UIBuilder.Utilities;

#endregion // End of Using Directives

namespace Dorrero.InsightII.UIBuilder
{
    /// <summary>
    ///     Represents a class capable of creating a 'MVC' binding with:
    ///     a) The configuration (parameter) data (model)
    ///     b) The view which owns these editors (user control)
    ///     c) Exposes and controls the parameter (settings) editor controls (controller).
    /// </summary>
    internal sealed class ParameterViewController : IParameterDataView, IDisposable
    {
        #region Private Members

        /// <summary>
        ///     Private member holding the current 'ReadOnly' state of the 'UIView.'
        /// </summary>
        private bool _isViewReadOnly;

        /// <summary>
        ///     Private member holding the 'context' of the Configuration Parameter User Control View.
        /// </summary>
        private ParameterGroupsControl _parameterView;

        /// <summary>
        ///     Private member indicating the dirty (pending save to actuator) state of the view.
        /// </summary>
        private bool _isViewDirty;

        /// <summary>
        ///     Private member holding the list of extra display indexes for a Configuration parameter.
        /// </summary>
        private List<string> _listExtraDisplayIndexes = new List<string>();

        /// <summary>
        ///     Private members holding an instance of the Configuration Parameter Node.
        /// </summary>
        private ConfigurationNode _configurationNode;

        /// <summary>
        ///     Private member holding an instance of the Configuration Model.
        /// </summary>
        private ConfigurationModel _configurationModel;

        /// <summary>
        ///     Private member holding the collection of 'Dynamic Indexes'.
        /// </summary>
        private ReadOnlyCollection<IIndexDataView> _collectionDynamicIndexes;

        /// <summary>
        ///     Private member, a map of ParameterGroup-ID to its corresponding editors.
        /// </summary>
        private Dictionary<string, List<BaseEditRowWrapper>> _mapGroupIDToBaseEditors
            = new Dictionary<string, List<BaseEditRowWrapper>>();

        /// <summary>
        ///     Private member, a map holding View Login Levels for the corresponding ParameterGroups
        /// </summary>
        private Dictionary<string, ParameterGroupRowPermission> _mapGroupIDToParameterGroupRowPermission
             = new Dictionary<string, ParameterGroupRowPermission>();

        /// <summary>
        ///     Private member, a map of ParameterID to its corresponding editor.
        /// </summary>
        private Dictionary<string, Dictionary<string, BaseEditRowWrapper>> _mapRowEditorWrapper
            = new Dictionary<string, Dictionary<string, BaseEditRowWrapper>>();

        /// <summary>
        ///     Private member, a map of ParameterID to its corresponding editor.
        /// </summary>
        private Dictionary<string, BaseEditRowWrapper> _mapParameterIDToBaseEditor
            = new Dictionary<string, BaseEditRowWrapper>();

        /// <summary>
        ///     Private member holding a tool tip controller suitable for all editors.
        /// </summary>
        private ToolTipController _toolTipController;

        /// <summary>
        ///     Private member, a map of primary parameterID to its corresponding EditorRelation.
        /// </summary>
        private Dictionary<string, ParamEditorRelation> _mapParamEditorRelations
            = new Dictionary<string, ParamEditorRelation>();

        /// <summary>
        ///     Private member, holding the location where the 'ExtraDisplay' control needs to be shown.
        /// </summary>
        private Point _locationExtraDisplayControl = Point.Empty;

        /// <summary>
        ///     Private member, list of dirty rows, 
        ///     no need to apply dirty appearance settings (BackColor, ForeColor, Fonts...) for each row.
        /// </summary>
        private List<BaseRow> _listDirtyRows = new List<BaseRow>();

        /// <summary>
        ///     Private member holding the extra UI element as requested by design.
        /// </summary>
        private Form _extraDisplayForm;

        /// <summary>
        ///     Private member holding the extra UI element as requested by design.
        /// </summary>
        private object _extraDisplayObject;

        /// <summary>
        ///     Private member representing the login level for the ParameterGroupsControl.
        ///     Note: It is possible that the ParameterGroups Control can be hidden during Login/Logout.
        /// </summary>
        private LoginLevel _configurationViewVisibilityLoginLevel = LoginLevel.User;

        /// <summary>
        ///     Private member holding the visibility state of the ConfigurationView.
        /// </summary>
        private bool _isViewVisible = true;

        /// <summary>
        ///     Private member instance holding the SyncRoot object.
        /// </summary>
        private readonly object _syncRoot = new object();

        #endregion // End of Private Members

        #region IDataViewController Methods

        /// <summary>
        ///     Parameter Constructor.  
        /// </summary>
        /// <param name="configModel">Instance of the configuration model.</param>
        /// <param name="nodeLevel">Hint of the node level.</param>
        /// <param name="configNodeID">An instance of the edit controller uniquely identified by its ID.</param>
        public ParameterViewController(ConfigurationModel configModel, NodeLevel nodeLevel, String configNodeID)
        {
            #region Parameter Validation

            if (null == configModel)
            {
                throw new ArgumentNullException("configModel");
            }

            // configNodeID is required even for Level_1, where the lookup ignores it, because the
            // Identifier hash always uses it.
            if (String.IsNullOrEmpty(configNodeID))
            {
                throw new ArgumentNullException("configNodeID");
            }

            #endregion

            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> Constructor");

                // Takes the global login level once at construction. After this only
                // SetViewLoginLevel changes it.
                CurrentViewLoginLevel = GlobalConstants.CURRENT_USER_LOGIN_LEVEL;
                
                // Store the reference to the model
                _configurationModel = configModel;

                // Now confirm the corresponding configuration view exists in the configuration model
                ConfigurationNode configNode = null;
                ConfigurationLevel1Node level1Node = configModel.GetUIModel().GetConfigurationNode();
                // Only Level_1 assigns ID. For the other levels, and for any unlisted level, ID
                // stays null and configNode stays null if no node matches.
                switch (nodeLevel)
                {
                    case NodeLevel.Level_1:
                        configNode = level1Node.ConfigNode;
                        ID = level1Node.ConfigNodeID;
                        break;
                    case NodeLevel.Level_2:
                        // Till L2 we have nothing other than a List<>
                        foreach (ConfigurationLevel2Node config2Node in level1Node.ConfigLevel2NodeCollection)
                        {
                            if (config2Node.ConfigNodeID == configNodeID)
                            {
                                configNode = config2Node.ConfigNode;
                                // This break leaves only the foreach loop it sits in. Here that is
                                // the only loop, so the first match wins.
                                break;
                            }
                        }
                        break;
                    case NodeLevel.Level_3:
                        // Till L3 we have nothing other than a List<>
                        foreach (ConfigurationLevel2Node config2Node in level1Node.ConfigLevel2NodeCollection)
                        {
                            foreach (ConfigurationLevel3Node config3Node in config2Node.ConfigLevel3NodeCollection)
                            {
                                if (config3Node.ConfigNodeID == configNodeID)
                                {
                                    configNode = config3Node.ConfigNode;
                                    // This break leaves only the inner Level3 loop, so the outer
                                    // loop keeps scanning, and a later node with the same ID would
                                    // replace configNode.
                                    break;
                                }
                            }
                        }
                        break;
                    case NodeLevel.Level_4:
                        // Till L4 we have nothing other than a List<>
                        foreach (ConfigurationLevel2Node config2Node in level1Node.ConfigLevel2NodeCollection)
                        {
                            foreach (ConfigurationLevel3Node config3Node in config2Node.ConfigLevel3NodeCollection)
                            {
                                foreach (ConfigurationLevel4Node config4Node in config3Node.ConfigLevel4NodeCollection)
                                {
                                    if (config4Node.ConfigNodeID == configNodeID)
                                    {
                                        configNode = config4Node.ConfigNode;
                                        // This break leaves only the innermost Level4 loop. The
                                        // outer loops keep scanning, so the last node matching
                                        // configNodeID is the one kept.
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                }

                // Now check if a configuration leaf node exists
                _configurationNode = configNode;
                // When no node matched, or the node has no configuration, _parameterView stays
                // null. Print, SetViewLoginLevel, Save and the tooltip handler all guard on that.
                if (null != _configurationNode &&
                    _configurationNode.IsConfigurationPresent)
                {
                    // UI (DEVEXPRESS) Controls need to be created only via the UI Thread
                    if ((null != UIBuilderConstants.SYNC_INVOKER)
                        && (UIBuilderConstants.SYNC_INVOKER.InvokeRequired))
                    {
                        // Invoke blocks until the view has been built on the UI thread, so the
                        // constructor never returns with the grid half built. An exception from
                        // CreateParameterView also reaches the caller through this call.
                        UIBuilderConstants.SYNC_INVOKER.Invoke((MethodInvoker)(() => this.CreateParameterView()), null);
                    }
                    else
                    {
                        this.CreateParameterView();
                    }
                }

                // The three hash codes are combined with XOR, so the result is a hash and not a
                // unique key. Two different node triples can give the same Identifier.
                this.Identifier = level1Node.ConfigNodeID.GetHashCode() ^ nodeLevel.GetHashCode() ^ configNodeID.GetHashCode();

                // Now check if at least the ExtraDisplay is present... We do not mandate to have parameters.
                if (null != _configurationNode && _configurationNode.IsExtraDisplayPresent)
                {
                    // UI (DEVEXPRESS) Controls need to be created only via the UI Thread
                    if ((null != UIBuilderConstants.SYNC_INVOKER)
                        && (UIBuilderConstants.SYNC_INVOKER.InvokeRequired))
                    {
                        // The lambda captures this, so the out argument writes straight into the
                        // _extraDisplayForm field while on the UI thread.
                        UIBuilderConstants.SYNC_INVOKER.Invoke((MethodInvoker)(() => this.CreateExtraDisplayForm(out _extraDisplayForm)), null);
                    }
                    else
                    {
                        this.CreateExtraDisplayForm(out _extraDisplayForm);
                    }
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> Constructor");
            }
        }

        /// <summary>
        ///     Method to create the ParameterView.
        /// </summary>
        private void CreateParameterView()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> CreateParameterView");

                _parameterView = new ParameterGroupsControl();
                VGridControl gridParameterView = _parameterView.vGridParameterView;

                List<BaseRow> listParameterGroups = new List<BaseRow>();

                bool showExtraDisplay = this._configurationNode.IsExtraDisplayPresent;

                // Store the permission for this configurationNode View.
                this._configurationViewVisibilityLoginLevel = _configurationNode.Permission;

                // Now select the parameter groups corresponding to the configuration node
                // Populate the Relation Map
                if (_configurationNode.ParameterGroupsView.AreRelationsPresent)
                {
                    foreach (ParamEditorRelation paramRelation in _configurationNode.ParameterGroupsView.ParameterEditorRelations)
                    {
                        // Keyed by primary parameter ID, so a later relation with the same primary
                        // replaces an earlier one. Each primary drives at most one relation.
                        _mapParamEditorRelations[paramRelation.PrimaryParameterReference] = paramRelation;
                    }
                }

                ActionButtonGroup actionButtonGroup = _configurationNode.ParameterGroupsView.ActionButtonGroupObj;
                // Action buttons need both a genuine actuator model and the actuator login level.
                // Each button is then filtered again by the view login level below. Their rows are
                // not stored in the editor maps, so IsViewReadOnly and SetViewLoginLevel never
                // touch them.
                if ((null != actionButtonGroup) &&
                    (_configurationModel.CreationMode == ModelCreationMode.Online) &&
                    PermissionUtil.IsEditElement(actionButtonGroup.Permission, GlobalConstants.CURRENT_ACTUATOR_LOGIN_LEVEL))
                {
                    BaseRow categoryActionButtonGroup = VGridUtility.GetCategoryRow(actionButtonGroup);
                    listParameterGroups.Add(categoryActionButtonGroup);

                    List<BaseRow> listActionButton = new List<BaseRow>();
                    foreach (ActionButton actionButton in actionButtonGroup.ActioButtonList)
                    {
                        if (!PermissionUtil.IsEditElement(actionButton.Permission, CurrentViewLoginLevel))
                        {
                            continue;
                        }

                        BaseEditRowWrapper editRowWrapper = VGridUtility.GetEditorRow(actionButton);
                        listActionButton.Add(editRowWrapper.GetBaseEditorRow());
                    }
                    // The action button category is added to listParameterGroups before any
                    // parameter group, so it is always the top row.
                    categoryActionButtonGroup.ChildRows.AddRange(listActionButton.ToArray());
                }

                foreach (ParameterGroup pg in _configurationNode.ParameterGroupsView)
                {
                    BaseRow categoryRow = VGridUtility.GetCategoryRow(pg);
                    listParameterGroups.Add(categoryRow);

                    // Create a collection holder for this group
                    _mapGroupIDToBaseEditors[pg.ParameterGroupID] = new List<BaseEditRowWrapper>();
                    // Keeps the category row with its view level so SetViewLoginLevel can toggle
                    // group visibility later without searching the grid. A repeated group ID
                    // replaces the earlier maps, but the earlier category row stays in the grid.
                    _mapGroupIDToParameterGroupRowPermission[pg.ParameterGroupID] = new ParameterGroupRowPermission(
                        pg.ParameterGroupID, categoryRow, pg.Permission);

                    // Need to store the parameterID-editor key-pair
                    _mapRowEditorWrapper[pg.ParameterGroupID] = new Dictionary<string, BaseEditRowWrapper>();

                    // List of Editor Rows for a category.
                    List<BaseRow> listParameters = new List<BaseRow>();

                    foreach (Parameter p in pg)
                    {
                        // Guard - check if index corresponding to index-ID is still valid.
                        if ((null == p.IndexReference.Value) && (!p.IndexReference.IsDynamic))
                        {
                            // A parameter with no index value is skipped unless its index is
                            // dynamic. It then has no editor and no map entry, so relation targets
                            // and primaries must name parameters that pass this check, or the
                            // dictionary lookups further down throw.
                            LogWriter.Write(LogWriter.Level.Error, 
                                String.Format("No actuator data found corresponding to parameter id : {0}, with inner index id : {1}",
                                    p.ParameterID, p.IndexReference.Name));
                            continue;
                        }

                        BaseEditRowWrapper editRowWrapper = VGridUtility.GetEditorRow(p);

                        // Create an instance of the editor relations
                        if (_mapParamEditorRelations.ContainsKey(p.ParameterID))
                        {
                            // Only primary parameters of a relation subscribe. The
                            // IsMappedWithEditorRelation flag is what Dispose checks to
                            // unsubscribe the same editors.
                            editRowWrapper.OnBooleanStateChanged += new EventHandler<BooleanEditorEventArgs>(EditorRowWrapper_OnBooleanStateChanged);
                            editRowWrapper.IsMappedWithEditorRelation = true;
                        }

                        // if the settings controller has ExtraDisplay attribute as true then set it to all the editors
                        // ..SetExtraDisplayState(...) recursively does this, useful to be favorable to the display of non standard -- 
                        // -- extra context menus.
                        editRowWrapper.IsExtraDisplayShown = showExtraDisplay;

                        // Map the editor wrapper
                        _mapParameterIDToBaseEditor[p.ParameterID] = editRowWrapper;

                        _mapRowEditorWrapper[pg.ParameterGroupID][p.ParameterID] = editRowWrapper;

                        // Store in the collection of base editors
                        _mapGroupIDToBaseEditors[pg.ParameterGroupID].Add(editRowWrapper);

                        // Actions which are executed only if the configuration has an ExtraDisplay indicated.
                        if (editRowWrapper.IsExtraDisplayShown)
                        {
                            // Subscribed only when IsExtraDisplayShown is true. Dispose uses the
                            // same flag to unsubscribe, so the flag must not change after this
                            // point.
                            editRowWrapper.OnExtraDisplayShowNotification += new EventHandler(BaseEditorRowWrapper_OnExtraDisplayShowNotification);
                        }

                        // Required for the Save presentation
                        editRowWrapper.OnEditorValueDirty += new EventHandler(BaseEditorRowWrapper_OnEditorValueDirty);

                        listParameters.Add(editRowWrapper.GetBaseEditorRow());

                        // Set the readonly and visibility state of the editor
                        editRowWrapper.IsReadOnly = !PermissionUtil.IsEditElement(p.EditLoginLevel, CurrentViewLoginLevel);
                        // Rows are hidden or locked per parameter. The group's own view level is
                        // applied to the category row after the children are added.
                        editRowWrapper.IsVisible = PermissionUtil.IsVisibleElement(p.ViewLoginLevel, CurrentViewLoginLevel);
                    }

                    // Finally add all the editor rows
                    categoryRow.ChildRows.AddRange(listParameters.ToArray());
                    // Set visibility quickly after adding the editors as otherwise this will not propogate to the child rows.
                    categoryRow.Visible = PermissionUtil.IsVisibleElement(pg.Permission, CurrentViewLoginLevel);
                }
                // All categories go in with one AddRange, in the order built: action buttons
                // first, then parameter groups in model order.
                gridParameterView.Rows.AddRange(listParameterGroups.ToArray());

                // Create the handle
                _parameterView.CreateControl();

                // Grid events are hooked only after all rows exist, so building the rows does not
                // mark anything dirty.
                gridParameterView.MouseDown += VertGridControl_MouseDown;
                gridParameterView.CellValueChanged += VertGridControl_CellValueChanged;
                // Both Changing and Changed mark the row, so it turns yellow while the user is
                // still typing, before the value is committed.
                gridParameterView.CellValueChanging += VertGridControl_CellValueChanging;

                // Setup the watermark display of the control parameters 
                gridParameterView.RecordCellStyle += VertGridControl_RecordCellStyle;

                _parameterView.VisibleChanged += ParameterView_VisibleChanged;

                // Setup the tool tips for the editors
                this._toolTipController = new ToolTipController();
                this._toolTipController.AddClientControl(gridParameterView);
                this._toolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(ToolTipController_GetActiveObjectInfo);

                // Synchronize the Parameter Relations
                foreach (ParamEditorRelation paramRelation in this._mapParamEditorRelations.Values)
                {
                    // Primary Parameter
                    BaseEditRowWrapper editRowWrapper = _mapParameterIDToBaseEditor[paramRelation.PrimaryParameterReference];
                    // Brings every relation target into line with the primary's stored value
                    // before the view is shown. Convert.ToBoolean gives false for null, and throws
                    // for a value it cannot convert, which the catch below wraps.
                    this.ProcessEditorRelation(Convert.ToBoolean(editRowWrapper.ParameterReference.Value), paramRelation);
                }

                // Finally set the visible state
                _parameterView.Visible = PermissionUtil.IsVisibleElement(_configurationViewVisibilityLoginLevel, CurrentViewLoginLevel);
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                // Any failure while building is wrapped and rethrown, so the constructor fails
                // rather than returning a partial view.
                throw new Exception("Error while creating dynamic parameter view.", ex);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> CreateParameterView");
            }
        }

        /// <summary>
        ///     Method to create the ParameterView.
        /// </summary>
        /// <param name="extraDisplayForm">Extra Display Form</param>
        private void CreateExtraDisplayForm(out Form extraDisplayForm)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> CreateExtraDisplayForm");

                if (_configurationNode.ExtraDisplay.DisplayControl == DisplayUIType.ValveStrokeDiagram)
                {
                    // Note : preset objects are correctly created.
                    if (null == _extraDisplayObject)
                    {
                        // The Interrupter display needs at least five entries in
                        // ParameterCollection, or the indexing throws. The object is built only
                        // once, so a form recreated after disposal draws the same object and the
                        // index list gets no duplicates.
                        _extraDisplayObject = new InterrupterObject(
                            _configurationNode.ExtraDisplay.ParameterCollection[0],
                            _configurationNode.ExtraDisplay.ParameterCollection[1],
                            _configurationNode.ExtraDisplay.ParameterCollection[2],
                            _configurationNode.ExtraDisplay.ParameterCollection[3],
                            _configurationNode.ExtraDisplay.ParameterCollection[4]);

                        // Now check the indexes of the parameters, the indexes of the configuration node must match with these.
                        _listExtraDisplayIndexes.Add(_configurationNode.ExtraDisplay.ParameterCollection[0].IndexReference.Name);
                        // Only editors whose index name is in this list can open the extra
                        // display; see BaseEditorRowWrapper_OnExtraDisplayShowNotification.
                        _listExtraDisplayIndexes.Add(_configurationNode.ExtraDisplay.ParameterCollection[1].IndexReference.Name);
                        _listExtraDisplayIndexes.Add(_configurationNode.ExtraDisplay.ParameterCollection[2].IndexReference.Name);
                        _listExtraDisplayIndexes.Add(_configurationNode.ExtraDisplay.ParameterCollection[3].IndexReference.Name);
                        _listExtraDisplayIndexes.Add(_configurationNode.ExtraDisplay.ParameterCollection[4].IndexReference.Name);
                    }

                    // A new form is built on every call, including the call that replaces a
                    // disposed one, while the drawing object is shared.
                    InterrupterForm form = new InterrupterForm();
                    form.DrawObject = (_extraDisplayObject as InterrupterObject);
                    extraDisplayForm = form;
                }
                else
                {
                    // Any display type other than Interrupter gives no form, and the notification
                    // handler then returns early.
                    extraDisplayForm = null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Write(ex);
                throw new Exception("Error while creating extra display form.", ex);
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> CreateExtraDisplayForm");
            }
        }

        /// <summary>
        ///     Update the state (Read-only / Enable) of target depending upon the relation and 
        ///     the current state of the primary parameter.
        /// </summary>
        /// <param name="isEditorChecked">Is the check box checked.</param>
        /// <param name="editorRelation">Editor Relationship.</param>
        private void ProcessEditorRelation(bool isEditorChecked, ParamEditorRelation editorRelation)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> ProcessEditorRelation");

            bool doInvert = (isEditorChecked == editorRelation.PrimaryParameterValue);
            // doInvert is true when the checkbox state equals the relation's
            // PrimaryParameterValue. For example, with PrimaryParameterValue true: checked gives
            // doInvert true, so a Disable action locks the target and an Enable action leaves it
            // editable; unchecked reverses both. IsReadOnly is assigned outright here, replacing
            // whatever the edit login level had set.
            switch (editorRelation.EditorTargetType)
            {
                case TargetType.Parameter:
                    {
                        // The target must have an editor, or this lookup throws
                        // KeyNotFoundException.
                        BaseEditRowWrapper editRow = _mapParameterIDToBaseEditor[editorRelation.TargetReference];
                        // For a single parameter, actions other than Disable and Enable leave the
                        // target untouched.
                        switch (editorRelation.ActionOnTargetSection)
                        {
                            case EditorAction.Disable:
                                {
                                    // If checkbox is not checked, this could even be true, so we need to
                                    // get a false back!
                                    editRow.IsReadOnly = doInvert;
                                    break;
                                }
                            case EditorAction.Enable:
                                {
                                    editRow.IsReadOnly = !doInvert; 
                                    break;
                                }
                        }
                    }
                    break;
                case TargetType.ParameterGroup:
                    {
                        // The group ID must be one built in CreateParameterView. An empty group
                        // still has a list, so nothing changes.
                        List<BaseEditRowWrapper> listBaseRows = _mapGroupIDToBaseEditors[editorRelation.TargetReference];
                        switch (editorRelation.ActionOnTargetSection)
                        {
                            case EditorAction.Disable:
                                {
                                    foreach (BaseEditRowWrapper editRow in listBaseRows)
                                    {
                                        editRow.IsReadOnly = doInvert;
                                    }
                                    break;
                                }
                            // For a group, every action other than Disable is treated as Enable.
                            default:
                                {
                                    foreach (BaseEditRowWrapper editRow in listBaseRows)
                                    {
                                        editRow.IsReadOnly = !doInvert;
                                    }
                                    break;
                                }
                        }
                    }
                    break;
            }
            LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> ProcessEditorRelation");
        }

        /// <summary>
        ///     Check whether a row is dirty.
        /// </summary>
        /// <param name="row">DevEx BaseRow</param>
        /// <returns>True if the specified row is dirty.</returns>
        private bool IsDirtyRow(BaseRow row)
        {
            // A linear search, which stays cheap because the list holds only rows edited since the
            // last Save or Reset.
            return _listDirtyRows.Contains(row);
        }

        /// <summary>
        ///     Add a row to dirty row list (used later to optimize dirty appearance).
        /// </summary>
        /// <param name="row">DevEx BaseRow</param>
        private void AddDirtyRow(BaseRow row)
        {
            // Rows are never added twice, so a row edited many times costs one list entry.
            if (IsDirtyRow(row))
            {
                return;
            }
            _listDirtyRows.Add(row);
        }

        /// <summary>
        ///     Apply the dirty appearance settings to an RowCellStyleEventArgs.
        /// </summary>
        /// <param name="appearance">DevEx DefaultAppearance</param>
        private void ApplyDirtyAppearance(AppearanceObject appearance)
        {
            appearance.BackColor = Color.Yellow;
        }

        /// <summary>
        ///     Method to update the dirty appearance of the editor based on its 'IsDirty' value.
        /// </summary>
        private void OnActiveEditorModified()
        {
            if (null != _parameterView.vGridParameterView)
            {
                // Colours the open editor at once. The row itself is coloured through
                // RecordCellStyle once the editor closes.
                ApplyDirtyAppearance(_parameterView.vGridParameterView.ActiveEditor.Properties.Appearance);
            }
            // Remembers the focused row, because the active editor's appearance is lost when the
            // editor closes.
            AddDirtyRow(_parameterView.vGridParameterView.FocusedRow);
        }

        /// <summary>
        ///     Event Handler associated with the DevExpress.XtraVerticalGrid for setting up the displays watermark.
        ///     Needs to be associated with the 'RecordCellStyle' event.
        /// </summary>
        /// <param name="sender">Reference to the sender.</param>
        /// <param name="e">RowCellStyleEventArgs.</param>
        private void VertGridControl_RecordCellStyle(Object sender, GetCustomRowCellStyleEventArgs e)
        {
            // Runs on every cell paint. Dirty rows come from _listDirtyRows, so clearing the list
            // and refreshing removes the yellow from all rows at once.
            if (IsDirtyRow(e.Row))
            {
                ApplyDirtyAppearance(e.Appearance);
            }

            // Select an appearance from the global default appearance schema
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
        }

        /// <summary>
        ///     Event Handler associated with the DevExpress.XtraVerticalGrid events of 'CellValueChanged'.
        /// </summary>
        /// <param name="sender">Reference to the sender.</param>
        /// <param name="e">CellValueChanged.</param>
        private void VertGridControl_CellValueChanged(Object sender, CellValueChangedEventArgs e)
        {
            this.OnActiveEditorModified();
        }

        /// <summary>
        ///     Event Handler associated with the DevExpress.XtraVerticalGrid events of 'CellValueChanging'.
        /// </summary>
        /// <param name="sender">Reference to the sender.</param>
        /// <param name="e">CellValueChanged.</param>
        private void VertGridControl_CellValueChanging(Object sender, CellValueChangedEventArgs e)
        {
            this.OnActiveEditorModified();
        }

        /// <summary>
        ///     Event Handler associated with the mouse down.
        ///     Required to calculate how much displacement for the context menu must happen.
        /// </summary>
        /// <param name="sender">Reference to the sender.</param>
        /// <param name="e">MouseEventArgs.</param>
        private void VertGridControl_MouseDown(Object sender, MouseEventArgs e)
        {
            if (!(sender is VGridControl))
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // Only a left click moves the spot where the extra display opens. A click at (20,
                // 40) gives (170, 100).
                _locationExtraDisplayControl.Y = e.Location.Y + 60;
                _locationExtraDisplayControl.X = e.Location.X + 150;
            }
        }

        /// <summary>
        ///     Event Handler associated with the Editor Relation being affected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">BooleanEditorEventArgs</param>
        private void EditorRowWrapper_OnBooleanStateChanged(object sender, BooleanEditorEventArgs e)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> EditorRowWrapper_OnBooleanStateChanged");
            // Only primaries were subscribed, so this lookup should always succeed. It still
            // guards against an ID missing from the map.
            if (_mapParamEditorRelations.ContainsKey(e.WrappedParameter.ParameterID))
            {
                ParamEditorRelation paramRelation = _mapParamEditorRelations[e.WrappedParameter.ParameterID];
                this.ProcessEditorRelation(e.IsEditorChecked, paramRelation);
            }
            LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> EditorRowWrapper_OnBooleanStateChanged");
        }

        /// <summary>
        ///     Event Handler invoked when tool tips are mouse hovered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">ToolTipControllerGetActiveObjectInfoEventArgs</param>
        private void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> ToolTipController_GetActiveObjectInfo");

                // Guard
                if (_parameterView == null)
                {
                    return;
                }

                VGridHitInfo hitInfo = _parameterView.vGridParameterView.CalcHitInfo(e.ControlMousePosition);

                // Check if the row is valid and the mouse hovering is on a 'Parameter' entity.
                if (null != hitInfo.Row)
                {
                    if (hitInfo.Row is EditorRow || hitInfo.Row is MultiEditorRow)
                    {
                        // The row Name must equal the parameter ID for a tooltip to appear.
                        // Category and action button rows find no entry.
                        if (_mapParameterIDToBaseEditor.ContainsKey(hitInfo.Row.Name))
                        {
                            BaseEditRowWrapper editRow = _mapParameterIDToBaseEditor[hitInfo.Row.Name];

                            ToolTipIconType iconType = ToolTipIconType.Information;
                            String text = String.Empty;
                            // An error state takes priority over the normal tooltip text.
                            if (editRow.ParameterReference.HasErrorState)
                            {
                                iconType = ToolTipIconType.Error;
                                text = editRow.ParameterReference.LastKnownErrorState;
                            }
                            else
                            {
                                iconType = ToolTipIconType.Information;
                                text = editRow.ParameterReference.ToolTipText;
                            }

                            // Leaving e.Info unset shows no tooltip at all, rather than an empty
                            // one.
                            if (String.IsNullOrEmpty(text))
                            {
                                return;
                            }

                            // Create a SuperToolTip
                            e.Info = new ToolTipControlInfo(hitInfo.Row, text, iconType);                            
                        }
                    }
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> ToolTipController_GetActiveObjectInfo");
            }
        }

        /// <summary>
        ///     Event Handler invoked when an editor is marked as dirty (and view requires save).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">System.EventArgs</param>
        private void BaseEditorRowWrapper_OnEditorValueDirty(object sender, EventArgs e)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> BaseEditorRowWrapper_OnEditorValueDirty");

            lock (_syncRoot)
            {
                // Set from editor events and cleared only by Save or Reset. It is the flag that
                // Reset and IsViewDirty read.
                _isViewDirty = true;
            }

            LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> BaseEditorRowWrapper_OnEditorValueDirty");
        }

        /// <summary>
        ///     Event Handler invoked when an editor (custom) requests the extra display.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">System.EventArgs</param>
        private void BaseEditorRowWrapper_OnExtraDisplayShowNotification(object sender, EventArgs e)
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> BaseEditorRowWrapper_OnExtraDisplayShowNotification");

                BaseEditRowWrapper editorWrapper = sender as BaseEditRowWrapper;
                // Only editors whose index belongs to the extra display parameters open it. The
                // cast expects the sender to be a BaseEditRowWrapper.
                if (!_listExtraDisplayIndexes.Contains(editorWrapper.ParameterReference.IndexReference.Name))
                {
                    return;
                }

                // Guard
                if (null == _extraDisplayForm)
                {
                    return;
                }

                // Guard
                if (null == UIBuilderConstants.OWNER_FORM)
                {
                    return;
                }

                // Extra display only when the view is visible.
                if (_isViewVisible)
                {
                    // If disposed then create an instance.
                    if (_extraDisplayForm.IsDisposed)
                    {
                        // ParameterView_VisibleChanged disposes the form when the view hides, so
                        // it is rebuilt here on the next request.
                        this.CreateExtraDisplayForm(out _extraDisplayForm);
                    }

                    // The location is applied only when the form opens, so later clicks do not
                    // move a form that is already open.
                    if (!_extraDisplayForm.Visible)
                    {
                        // Show with an owner keeps the form above OWNER_FORM.
                        _extraDisplayForm.Location = this._locationExtraDisplayControl;
                        _extraDisplayForm.Show(UIBuilderConstants.OWNER_FORM);
                    }

                    // Redraw the form each time a parameter editor is changed.
                    _extraDisplayForm.Invalidate(true);
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> BaseEditorRowWrapper_OnExtraDisplayShowNotification");
            }
        }

        /// <summary>
        ///     Event handler associated with the visibility event state of the view control,
        /// </summary>
        /// <param name="sender">Reference to the sender view.</param>
        /// <param name="e">System.EventArgs</param>
        private void ParameterView_VisibleChanged(object sender, EventArgs e)
        {
            LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> ParameterView_VisibleChanged");

            // Cached here so the extra display notification can check visibility without querying
            // the control.
            _isViewVisible = _parameterView.Visible;

            // Guard
            if (!_isViewVisible)
            {
                if (null != _extraDisplayForm)
                {
                    if (_extraDisplayForm.Visible)
                    {
                        // A hidden view takes its extra display form with it. The next
                        // notification builds a new one.
                        _extraDisplayForm.Dispose();
                    }
                }
            }

            LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> ParameterView_VisibleChanged");
        }

        #endregion // End of Private Methods

        #region IParameterDataView Interface

        /// <summary>
        ///     Gets the unique id.
        /// </summary>
        public int Identifier
        {
            get;
            internal set;
        }

        /// <summary>
        ///     Gets the configuration node unique ID.
        /// </summary>
        public String ID
        {
            get;
            internal set;
        }

        /// <summary>
        ///     Gets the configuration node help file ID.
        /// </summary>
        public String HelpID
        {
            get
            {
                if (null != _configurationNode)
                {
                    return _configurationNode.HelpID;
                }
                return String.Empty;
            }
        }

        /// <summary>
        ///     Method to save the current state of the view.
        /// </summary>
        public void Save()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> Save");

                lock (_syncRoot)
                {
                    // Save does nothing before construction found a node, or after Dispose.
                    if ((null == _configurationModel) ||
                        (null == _configurationNode))
                    {
                        return;
                    }

                    foreach (KeyValuePair<string, Dictionary<string, BaseEditRowWrapper>> kvp in _mapRowEditorWrapper)
                    {
                        foreach (KeyValuePair<string, BaseEditRowWrapper> item in kvp.Value)
                        {
                            // Editors on dynamic indexes are never committed here.
                            if (!item.Value.ParameterReference.IndexReference.IsDynamic)
                            {
                                if (item.Value.ParameterReference.IsDirty)
                                {
                                    item.Value.CommitChanges();
                                }
                            }
                        }
                    }

                    // Runs for the whole node even when no editor was committed.
                    DataClientSingleton.Instance.UpdateConfigModel(_configurationModel, _configurationNode);

                    #region Restore Appearance Settings

                    // Clear the dirty list.
                    _listDirtyRows.Clear();

                    // Reset the focused row.
                    if (null != _parameterView)
                    {
                        // Moves focus off the last edited row, whose open editor carried the
                        // yellow appearance set directly in OnActiveEditorModified.
                        _parameterView.vGridParameterView.FocusedRow = null;
                    }

                    if (null != _parameterView)
                    {
                        _parameterView.vGridParameterView.Refresh();
                    }

                    #endregion // Reset Appearance Settings

                    // Cleared only after UpdateConfigModel returns. If it throws, the view stays
                    // dirty and keeps its yellow rows.
                    _isViewDirty = false;
                }

            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> Save");
            }
        }

        /// <summary>
        ///     Method to revert all child editors to its original state 
        ///     (useful to do in conjunction with the 'Reset' button).
        /// </summary>
        public void Reset()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> Reset");

                lock (_syncRoot)
                {
                    // Depends on the flag set by OnEditorValueDirty. Rows marked yellow only
                    // through grid cell events do not make Reset proceed.
                    if (!_isViewDirty)
                    {
                        // Do not do anything if none of the editors is dirty.
                        return;
                    }

                    // Only non-dynamic, dirty parameters are reverted, the same set Save would
                    // commit.
                    foreach (KeyValuePair<string, Dictionary<string, BaseEditRowWrapper>> kvp in _mapRowEditorWrapper)
                    {
                        foreach (KeyValuePair<string, BaseEditRowWrapper> item in kvp.Value)
                        {
                            if (!item.Value.ParameterReference.IndexReference.IsDynamic)
                            {
                                if (item.Value.ParameterReference.IsDirty)
                                {
                                    item.Value.Reset();
                                }
                            }
                        }
                    }

                    #region Restore Appearance Settings

                    // Clear the dirty list.
                    _listDirtyRows.Clear();

                    // Reset the focused row.
                    if (null != _parameterView)
                    {
                        _parameterView.vGridParameterView.FocusedRow = null;
                    }

                    if (null != _parameterView)
                    {
                        _parameterView.vGridParameterView.Refresh();
                    }

                    #endregion // Reset Appearance Settings

                    _isViewDirty = false;
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> Reset");
            }
        }

        /// <summary>
        ///     Method to Print the view.
        /// </summary>
        public void Print()
        {
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> Print");

                // The lock is held while the modal preview is open, so Save, Reset and IsViewDirty
                // called from other threads wait until it closes.
                lock (_syncRoot)
                {
                    // Guard
                    if (null == _parameterView)
                    {
                        return;
                    }

                    // A new printing system is built for each call, so no state from earlier
                    // previews carries over.
                    PrintingSystem printingSystem = new PrintingSystem();
                    PrintableComponentLink printableLink = new PrintableComponentLink()
                    {
                        PrintingSystem = printingSystem
                    };
                    printableLink.Component = _parameterView.vGridParameterView;
                    printableLink.ShowPreviewDialog(UIBuilderConstants.OWNER_FORM);
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> Print");
            }
        }

        /// <summary>
        ///     Method to Print the view.
        /// </summary>
        /// <returns>Printable Bitmap</returns>
        public Bitmap GetPrintableBitmap(PageSettings pageSettings)
        {
            Bitmap pBitmap = null;
            try
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> Print");

                lock (_syncRoot)
                {
                    // Guard
                    if (null == _parameterView)
                    {
                        return null;
                    }

                    PrintingSystem printingSystem = new PrintingSystem();
                    PrintableComponentLink printableLink = new PrintableComponentLink()
                    {
                        PrintingSystem = printingSystem
                    };
                    printableLink.Component = _parameterView.vGridParameterView;
                    // pageSettings and its PaperSize must not be null.
                    printableLink.PaperName = pageSettings.PaperSize.PaperName;
                    printableLink.Landscape = pageSettings.Landscape;

                    // Fit to page is set before CreateDocument, so the generated pages use it.
                    printableLink.PrintingSystem.ExecCommand(PrintingSystemCommand.FitToPage);

                    printableLink.CreateDocument();

                    // The stream stays open, because a Bitmap created from a stream needs that
                    // stream for as long as the Bitmap lives.
                    MemoryStream stream = new MemoryStream();
                    printableLink.PrintingSystem.ExportToImage(stream, ImageFormat.Jpeg);
                    // Stays null when no view exists, and the method returns null.
                    pBitmap = new Bitmap(stream);
                }
            }
            finally
            {
                LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> Print");
            }

            // Return the created image
            return pBitmap;
        }

        /// <summary>
        ///     Method indicating whether the view is dirty.
        /// </summary>
        /// <returns>True/False indicating if the underlying view is dirty.</returns>
        public bool IsViewDirty()
        {
            lock (_syncRoot)
            {
                return this._isViewDirty;
            }
        }

        /// <summary>
        ///     Utility method to make the whole ParameterView ReadOnly/Edit mode.
        /// </summary>
        public bool IsViewReadOnly
        {
            get
            {
                return _isViewReadOnly;
            }
            set
            {
                // Setting the same value again skips the loop and the refresh.
                if (_isViewReadOnly == value)
                {
                    return;
                }

                _isViewReadOnly = value;
                foreach (KeyValuePair<string, List<BaseEditRowWrapper>> kvp in _mapGroupIDToBaseEditors)
                {
                    foreach (BaseEditRowWrapper editorRowWrapper in kvp.Value)
                    {
                        // The lock from login level and the view-wide flag are combined, so
                        // clearing the flag restores only the login-level state. Relation-driven
                        // states are not applied again here.
                        editorRowWrapper.IsReadOnly = !PermissionUtil.IsEditElement(editorRowWrapper.ParameterReference.EditLoginLevel, CurrentViewLoginLevel) || _isViewReadOnly;
                    }
                }

                if (null != _parameterView)
                {
                    _parameterView.vGridParameterView.Refresh();
                }
            }
        }
        
        /// <summary>
        ///     Method to set the login level for the UIBuilder's Control.
        /// </summary>
        /// <param name="loginLevel">Login level to be set for the Control.</param>
        public void SetViewLoginLevel(LoginLevel loginLevel)
        {
            lock (_syncRoot)
            {
                try
                {
                    LogWriter.Write(LogWriter.Level.Verbose, "Enter : ParameterViewController -> SetViewLoginLevel(...)");

                    // Guard
                    if (_parameterView == null)
                    {
                        // With no view, the new level is not even stored, so CurrentViewLoginLevel
                        // keeps its old value.
                        return;
                    }

                    // An unchanged level returns before any row is touched, keeping
                    // relation-driven read-only states.
                    if (this.CurrentViewLoginLevel == loginLevel)
                    {
                        return;
                    }

                    CurrentViewLoginLevel = loginLevel;
                    // When the whole node is hidden, the method returns before updating groups, so
                    // their rows keep the previous level's states.
                    if (!PermissionUtil.IsVisibleElement(_configurationViewVisibilityLoginLevel, CurrentViewLoginLevel))
                    {
                        _parameterView.Visible = false;
                        return;
                    }
                    else
                    {
                        if (!_parameterView.Visible)
                        {
                            _parameterView.Visible = true;
                        }

                        if (!_parameterView.vGridParameterView.Visible)
                        {
                            _parameterView.vGridParameterView.Visible = true;
                        }
                    }

                    // Groups below the new level are hidden as a whole, and their editors are left
                    // as they were.
                    foreach (KeyValuePair<string, ParameterGroupRowPermission> kvp in this._mapGroupIDToParameterGroupRowPermission) 
                    {
                        if (!PermissionUtil.IsVisibleElement(kvp.Value.ViewLoginLevel, CurrentViewLoginLevel))
                        {
                            kvp.Value.CategoryRow.Visible = false;
                        }
                        else
                        {
                            if (!kvp.Value.CategoryRow.Visible)
                            {
                                kvp.Value.CategoryRow.Visible = true;
                            }

                            foreach (BaseEditRowWrapper baseEditRow in _mapGroupIDToBaseEditors[kvp.Key])
                            {
                                // Recomputed from login levels alone, which replaces the
                                // relation-driven and IsViewReadOnly states of these editors.
                                baseEditRow.IsReadOnly = !PermissionUtil.IsEditElement(baseEditRow.ParameterReference.EditLoginLevel, CurrentViewLoginLevel);
                                baseEditRow.IsVisible = PermissionUtil.IsVisibleElement(baseEditRow.ParameterReference.ViewLoginLevel, CurrentViewLoginLevel);
                            }
                        }
                    }

                    if (null != _parameterView)
                    {
                        _parameterView.vGridParameterView.Refresh();
                    }
                }
                finally
                {
                    LogWriter.Write(LogWriter.Level.Verbose, "Exit : ParameterViewController -> SetViewLoginLevel(...)");
                }
            }
        }

        /// <summary>
        ///     Gets a reference to the control (VGridControl) which holds all the configuration datasource.
        /// </summary>
        /// <returns>Reference to the Users Control.</returns>
        public Control GetParameterGroupsControl()
        {
            lock (_syncRoot)
            {
                return _parameterView;
            }
        }

        /// <summary>
        ///     Method to return the collection of dynamic index wrapper. 
        /// </summary>
        /// <returns>Collection of DynamicIndex Objects.</returns>
        public ReadOnlyCollection<IIndexDataView> GetDynamicIndexViews()
        {
            // Built once and cached, so later changes to the node's indexes are not seen. A later
            // call never rebuilds it, even if the model has since changed.
            if (null == _collectionDynamicIndexes)
            {
                List<IIndexDataView> dynamicIndex = new List<IIndexDataView>();
                // A model that is not a genuine actuator, or a missing node, gives an empty
                // collection rather than null.
                if ((null != _configurationModel) 
                    && (_configurationModel.CreationMode == ModelCreationMode.Online)
                    && (null != _configurationNode))
                {
                    foreach (ActuatorIndex index in _configurationNode.GetDynamicIndexes())
                    {
                        // Only indexes marked as dynamic are added.
                        if (!index.IsDynamic)
                        {
                            continue;
                        }

                        dynamicIndex.Add(index);
                    }
                }
                // Stored even when empty, so the empty result is also cached.
                _collectionDynamicIndexes = new ReadOnlyCollection<IIndexDataView>(dynamicIndex);
            }

            return _collectionDynamicIndexes;
        }

        /// <summary>
        ///     Gets or sets the current login level for the UI BUilder Control.
        /// </summary>
        public LoginLevel CurrentViewLoginLevel
        {
            get;
            internal set;
        }

        /// <summary>
        ///     Gets the creation mode of the configuration model, used to restrict the functionality
        ///     of some of the ParameterSettings e.g. simulation configuration node.
        /// </summary>
        public ModelCreationMode ConfigModelCreationMode
        {
            get
            {
                // Valid only before Dispose, which sets _configurationModel to null.
                return this._configurationModel.CreationMode;
            }
        }

        #endregion // End of IParameterDataView Interface

        #region IDisposable Interface

        /// <summary>
        ///     Method to release any unmanaged resources.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Dispose()
        {
            // [MethodImpl(Synchronized)] locks on the instance, and this lock on _syncRoot also
            // shuts out Save, Reset and Print while teardown runs.
            lock (_syncRoot)
            {
                // Release the configuration node and model
                _configurationNode = null;
                _configurationModel = null;

                // First dispose of all the editors
                foreach (KeyValuePair<string, Dictionary<string, BaseEditRowWrapper>> kvp in _mapRowEditorWrapper)
                {
                    foreach (KeyValuePair<string, BaseEditRowWrapper> item in kvp.Value)
                    {
                        // Extra Display processing
                        if (item.Value.IsExtraDisplayShown)
                        {
                            // Removing through a new delegate works because delegates compare
                            // equal by target and method. The flag check mirrors the subscription
                            // in CreateParameterView.
                            item.Value.OnExtraDisplayShowNotification -= new EventHandler(BaseEditorRowWrapper_OnExtraDisplayShowNotification);
                        }

                        // Unsubscribe, so the editor does not keep this view alive.
                        item.Value.OnEditorValueDirty -= new EventHandler(BaseEditorRowWrapper_OnEditorValueDirty);

                        if (item.Value.IsMappedWithEditorRelation)
                        {
                            // IsMappedWithEditorRelation marks exactly the editors subscribed to
                            // boolean changes.
                            item.Value.OnBooleanStateChanged -= new EventHandler<BooleanEditorEventArgs>(EditorRowWrapper_OnBooleanStateChanged);
                        }

                        // Dispose editors.
                        item.Value.Dispose();
                    }
                }
                // Clearing the map means a second Dispose call finds no editors to dispose again.
                _mapRowEditorWrapper.Clear();

                if (null != _parameterView)
                {
                    this._parameterView.VisibleChanged -= ParameterView_VisibleChanged;
                    this._parameterView.vGridParameterView.MouseDown -= VertGridControl_MouseDown;
                    _parameterView.Dispose();
                }

                if (null != this._toolTipController)
                {
                    this._toolTipController.GetActiveObjectInfo -= new ToolTipControllerGetActiveObjectInfoEventHandler(ToolTipController_GetActiveObjectInfo);
                }

                // Dispose of the extra display control
                if (null != _extraDisplayForm)
                {
                    if (!_extraDisplayForm.IsDisposed)
                    {
                        _extraDisplayForm.Dispose();
                    }
                }
            }

            // Call this as we have override the Finalize method
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable Interface

        #region Private Nested Structure

        /// <summary>
        ///     Private nested structure holding the information about the permission associated with an individual parameter group.
        /// </summary>
        private class ParameterGroupRowPermission
        {
            /// <summary>
            ///     Public constructor to create an instance of this class.
            /// </summary>
            /// <param name="groupID">ParameterGroup ID</param>
            /// <param name="categoryRow">VGrid Category Row</param>
            /// <param name="viewLoginLevel">View permission for the group.</param>
            public ParameterGroupRowPermission(string groupID, BaseRow categoryRow, LoginLevel viewLoginLevel)
            {
                // Pairs a group's category row with its view level so SetViewLoginLevel can show
                // or hide the group by ID.
                this.GroupID = groupID;
                this.CategoryRow = categoryRow;
                this.ViewLoginLevel = viewLoginLevel;
            }

            /// <summary>
            ///     Gets or sets the ParameterGroup-ID.
            /// </summary>
            public string GroupID
            {
                get;
                set;
            }

            /// <summary>
            ///     Gets or sets the VGrid category row corresponding to the group ID.
            /// </summary>
            public BaseRow CategoryRow
            {
                get;
                set;
            }

            /// <summary>
            ///     Gets or sets the View permission corresponding to the group ID.
            /// </summary>
            public LoginLevel ViewLoginLevel
            {
                get;
                set;
            }
        }

        #endregion //Private Nested Structure
    }
}
