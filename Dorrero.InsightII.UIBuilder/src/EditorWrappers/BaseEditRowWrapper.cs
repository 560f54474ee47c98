/*
 * Wraps a vertical-grid row together with the Parameter or ActionButton it edits, and provides the
 * shared behaviour the concrete editor wrappers build on. A parameter-backed wrapper registers
 * itself as an observer of the parameter's index when it is constructed, so value changes arrive
 * through OnIndexValueChanged, and it also listens for unit-system toggles on the parameter.
 * Subclasses supply the row through GetBaseEditorRow, and visibility, read-only state, value and
 * background colour are all read and written through that row. Editors raise dirty, extra-display
 * and boolean-state events through the protected Notify methods. CommitChanges or Reset then clear
 * the dirty state and repaint the row red when the parameter still has an error state.
 */
using DevExpress.Utils;
using DevExpress.XtraVerticalGrid.Rows;
using Dorrero.InsightII.DataClient;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Dorrero.InsightII.UIBuilder.EditorWrappers
{
    abstract class BaseEditRowWrapper : IIndexDataObserver, IDisposable
    {
        #region EventHandlers
        /// <summary>
        /// Raised by NotifyEditorValueDirty after the row is marked dirty and the parameter's error
        /// display is turned off.
        /// </summary>
        public event EventHandler OnEditorValueDirty;
        /// <summary>
        /// Raised by NotifyShowExtraDisplay; the check and combo wrappers call it only when
        /// IsExtraDisplayShown is set.
        /// </summary>
        public event EventHandler OnExtraDisplayShowNotification;
        /// <summary>
        /// Raised by NotifyBooleanStateChange; the check and combo wrappers raise it only when
        /// IsMappedWithEditorRelation is true, passing the parameter and its boolean value.
        /// </summary>
        public event EventHandler<BooleanEditorEventArgs> OnBooleanStateChanged;
        #endregion

        #region Private Enums
        private enum RowStateColor
        {
            Normal,
            Error,
            Dirty
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Last colour state applied; SetErrorAppearance reads it to skip repainting a row already
        /// shown in error. It starts as Normal, the enum's default value.
        /// </summary>
        private RowStateColor _currRowStateColor;
        /// <summary>
        /// Subclass constructors overwrite this with the row's own background colour.
        /// </summary>
        protected Color _defaultRowColor = Color.White;
        protected Color _dirtyRowColor = Color.Yellow;

        //Following two members are added to avoid duplicate code on dispose mechanism
        protected bool _isDisposing = false;
        /// <summary>
        /// Dispose sets _isDisposing before, and _isDisposed after, calling the abstract
        /// Dispose(bool), so subclasses can tell which phase they are in.
        /// </summary>
        protected bool _isDisposed = false;
        //bool flag to remember original state of readonly setting.
        protected bool _isPermanentReadOnly = false;
        /// <summary>
        /// Backing field for IsMappedWithEditorRelation; the setter accepts true only for boolean
        /// indices.
        /// </summary>
        private bool _isMappedWithEditorRelation = false;
        protected Parameter _parameter;
        /// <summary>
        /// Set only by the ActionButton constructor, in which case _parameter stays null.
        /// </summary>
        protected ActionButton _actionButton;
        #endregion

        #region Constructor
        /// <summary>
        /// ctr
        /// </summary>
        /// <param name="parameter">Parameter reference, canoot be null</param>
        protected BaseEditRowWrapper(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter", "Parameter refrerence cannot be null.");
            }

            _parameter = parameter;
            // Detached again in Dispose(); the ActionButton constructor never attaches it.
            _parameter.OnUnitSystemValueToggle += Parameter_OnUnitSystemValueToggle;
            //Never Show Extra displays automatically.
            IsExtraDisplayShown = false;
            IsMappedWithEditorRelation = false;
            // A dynamic or read-only index makes the row permanently read-only, because the
            // IsReadOnly setter ORs this flag in and so callers cannot clear it.
            _isPermanentReadOnly = parameter.IndexReference.IsDynamic || parameter.IndexReference.IsReadOnly;
            _parameter.DisplayErrorStateIfExisting = true;
            IsInnerRowDirty = false;
            // From here on, index value changes reach OnIndexValueChanged.
            SubscribeIndex();
        }
        /// <summary>
        /// This path leaves _parameter null, so the wrapper subscribes to no index and no
        /// unit-system toggle.
        /// </summary>
        protected BaseEditRowWrapper(ActionButton actionButton)
        {
            if (actionButton == null)
            {
                throw new ArgumentNullException("actionButton", "Action Button refrerence cannot be null.");
            }

            _actionButton = actionButton;
        }
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Every property and appearance helper in this class reads and writes through the row
        /// returned here.
        /// </summary>
        public abstract BaseRow GetBaseEditorRow();

        /// <summary>
        /// sets default editor values if applicatble
        /// </summary>
        protected abstract void SetDefaultValues();
        #endregion

        #region Public Methods
        #region IIndexDataObserver Implementation
        /// <summary>
        /// Called by the index as one of its observers; the check wrapper marshals this call
        /// through SYNC_INVOKER when it arrives off the UI thread.
        /// </summary>
        public abstract void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue);
        #endregion
        #endregion

        #region Public Properties
        /// <summary>
        /// Set by NotifyEditorValueDirty and cleared by CommitChanges.
        /// </summary>
        public bool IsInnerRowDirty { get; set; }
        public Parameter ParameterReference
        {
            get { return _parameter; }
        }
        public bool IsMappedWithEditorRelation
        {
            get
            {
                return _isMappedWithEditorRelation;
            }
            set
            {
                // Throws only when setting true on a non-boolean index; setting false is accepted
                // for any type.
                if (_parameter.IndexReference.IndexDataType != DataTypeDefinition.Boolean && value == true)
                {
                    throw new InvalidOperationException("Editor relations can only be mapped with boolean editors.");
                }
                _isMappedWithEditorRelation = value;
            }
        }
        public bool IsExtraDisplayShown { get; set; }
        public virtual bool IsReadOnly
        {
            get
            {
                return GetBaseEditorRow().Properties.RowEdit.ReadOnly;
            }
            set
            {
                // Example: with _isPermanentReadOnly true, assigning false still stores true.
                GetBaseEditorRow().Properties.RowEdit.ReadOnly = value || _isPermanentReadOnly;
            }
        }
        public bool IsVisible
        {
            get
            {
                return GetBaseEditorRow().Visible;
            }

            set
            {
                GetBaseEditorRow().Visible = value;
            }
        }
        public virtual object EditorValue
        {
            get { return GetBaseEditorRow().Properties.Value; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Clears the dirty flag once the value has been accepted; a parameter that still has an
        /// error state is repainted red.
        /// </summary>
        public void CommitChanges()
        {
            ResetDirtyAppearance();
            IsInnerRowDirty = false;
            if (_parameter.HasErrorState)
            {
                SetErrorAppearance();
            }
        }

        /// <summary>
        /// Resets the index, clears the parameter's dirty flag and re-enables its error display. If
        /// an error state remains, the editor is given its default value and shown in error.
        /// </summary>
        public void Reset()
        {
            _parameter.IndexReference.Reset();
            _parameter.DisplayErrorStateIfExisting = true;
            _parameter.IsDirty = false;
            ResetDirtyAppearance();
            if (_parameter.HasErrorState)
            {
                // Defaults are written before recolouring; subclasses detach their change handler
                // while writing, so no dirty notification fires.
                SetDefaultValues();
                SetErrorAppearance();
            }
        }
        /// <summary>
        /// Applies login-level permissions: a permitted element is made visible and may also be
        /// made read-only, while any other element is hidden. Read-only is never cleared here.
        /// </summary>
        public void SetCurrentViewLoginLevel(Dorrero.InsightII.Interfaces.LoginLevel currentViewLoginLevel)
        {
            //Step 1: For current login level determine if visibility if possible.
            if (PermissionUtil.IsVisibleElement(_parameter.ViewLoginLevel, currentViewLoginLevel))
            {
                // A hidden row is made visible, then checked for read-only as a visible one is.
                if (!IsVisible)
                {
                    IsVisible = true;
                }
                //Step 2: For Current Visibility is present determine if readonly is required.
                if (!PermissionUtil.IsEditElement(_parameter.EditLoginLevel, currentViewLoginLevel))
                {
                    IsReadOnly = true;
                }
            }
            else
            {
                GetBaseEditorRow().Visible = false;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// To be called on fail safe/error set values only.
        /// </summary>
        protected void SetErrorAppearance()
        {
            // Skips the repaint when the error appearance is applied more than once.
            if (_currRowStateColor == RowStateColor.Error)
            {
                return;
            }
            SetAppearanceColor(Color.Red);
            _currRowStateColor = RowStateColor.Error;
        }
        /// <summary>
        /// A multi-editor row colours the row and each of its cell editors; any other row colours
        /// the row and its single editor. UseBackColor must be set, because DevExpress appearances
        /// ignore BackColor without it.
        /// </summary>
        private void SetAppearanceColor(Color color)
        {
            //MultiEditorRow
            if (GetBaseEditorRow() is MultiEditorRow)
            {
                MultiEditorRow multiRow = GetBaseEditorRow() as MultiEditorRow;
                multiRow.Appearance.BackColor = color;
                multiRow.Appearance.Options.UseBackColor = true;

                foreach (MultiEditorRowProperties rowProp in multiRow.PropertiesCollection)
                {
                    rowProp.RowEdit.Appearance.BackColor = color;
                    rowProp.RowEdit.Appearance.Options.UseBackColor = true;
                }
            }
            else
            {
                GetBaseEditorRow().Appearance.BackColor = color;
                GetBaseEditorRow().Appearance.Options.UseBackColor = true;
                GetBaseEditorRow().Properties.RowEdit.Appearance.BackColor = color;
                GetBaseEditorRow().Properties.RowEdit.Appearance.Options.UseBackColor = true;
            }
        }

        protected void SignalDirtyAppearance()
        {
        }

        protected void ResetDirtyAppearance()
        {
        }


        protected virtual void NotifyBooleanStateChange(BooleanEditorEventArgs boolEditorEventArgs)
        {
            if (OnBooleanStateChanged != null)
            {
                OnBooleanStateChanged(this, boolEditorEventArgs);
            }
        }

        protected virtual void NotifyShowExtraDisplay()
        {
            if (OnExtraDisplayShowNotification != null)
            {
                OnExtraDisplayShowNotification(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Turns off the parameter's error display and marks the row dirty before listeners are
        /// told.
        /// </summary>
        protected virtual void NotifyEditorValueDirty()
        {
            _parameter.DisplayErrorStateIfExisting = false;
            IsInnerRowDirty = true;
            if (OnEditorValueDirty != null)
            {
                OnEditorValueDirty(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Example: DisplayName "Speed" with prefix "X" gives "Speed (X)"; a null or empty prefix
        /// gives just "Speed".
        /// </summary>
        protected string BuildCaptionString()
        {
            String prefix = _parameter.GetPrefixString();
            string captionString = string.Empty;
            if (string.IsNullOrEmpty(prefix))
            {
                captionString = _parameter.DisplayName;
            }
            else
            {
                captionString = string.Format("{0} ({1})", _parameter.DisplayName, prefix);
            }

            return captionString;
        }
        /// <summary>
        /// The edit handlers call UnSubscribeIndex and then this method around their own parameter
        /// write, so that write does not come back through OnIndexValueChanged.
        /// </summary>
        protected void SubscribeIndex()
        {
            _parameter.IndexReference.AddObserver(this);
        }

        protected void UnSubscribeIndex()
        {
            _parameter.IndexReference.RemoveObserver(this);
        }

        /// <summary>
        /// Subclasses release their grid-editor handlers here; Dispose() calls it once with true.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected abstract void Dispose(bool isDisposing);

        protected abstract void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e);
        #endregion
      
        #region IDisposable Implementation
        /// <summary>
        /// Detaches the unit-toggle handler before subclass cleanup; the null check covers wrappers
        /// built from an ActionButton.
        /// </summary>
        public void Dispose()
        {
            _isDisposing = true;
            if (_parameter != null)
            {
                _parameter.OnUnitSystemValueToggle -= Parameter_OnUnitSystemValueToggle;
            }
            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
