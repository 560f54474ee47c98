// Stand-in for DevExpress WinForms editor registration, view infos and painters, written from this project's callers.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>
    /// Registers seven editor kinds by name with their editor and repository item types, and looks
    /// a kind up by name, where the one added last wins; painters draw through the item's
    /// DrawValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        /// <summary>
        /// The method name is ignored here; DevExpress uses it to find the static method that
        /// registers the custom editor.
        /// </summary>
        public UserRepositoryItemAttribute(string registerMethodName) { }
    }

    /// <summary>Binds an editor name to the editor control, repository item, view info and painter of that kind.</summary>
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter,
            bool designTimeVisible, Image image, Type accessibleType)
        {
            Name = name;
            EditorType = editorType;
            PropertiesType = propertiesType;
            ViewInfoType = viewInfoType;
            Painter = painter;
        }

        internal string Name { get; }
        internal Type EditorType { get; }
        internal Type PropertiesType { get; }
        internal Type ViewInfoType { get; }
        internal BaseEditPainter Painter { get; }

        internal BaseEdit CreateEditor() => (BaseEdit)Activator.CreateInstance(EditorType);

        internal RepositoryItem CreateItem() => (RepositoryItem)Activator.CreateInstance(PropertiesType);
    }

    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
        /// <summary>The editor registered last under this name.</summary>
        public EditorClassInfo this[string name] => this.LastOrDefault(info => info.Name == name);
    }

    public class EditorRegistrationInfo
    {
        EditorRegistrationInfo()
        {
            Add("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit));
            Add("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit));
            Add("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox));
            Add("SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit));
            Add("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit));
            Add("RadioGroup", typeof(RadioGroup), typeof(RepositoryItemRadioGroup));
            Add("ZoomTrackBar", typeof(ZoomTrackBarControl), typeof(RepositoryItemZoomTrackBar));
        }

        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();

        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();

        void Add(string name, Type editorType, Type propertiesType) =>
            Editors.Add(new EditorClassInfo(name, editorType, propertiesType, null, null, true, null, null));
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Where and what value an editor draws.</summary>
    public class BaseEditViewInfo
    {
        internal RepositoryItem Item { get; set; }

        public Rectangle Bounds { get; set; }
        public object EditValue { get; set; }

        public virtual void CalcViewInfo(Graphics g) { }
    }

    public class ButtonEditViewInfo : BaseEditViewInfo { }

    public class CheckEditViewInfo : BaseEditViewInfo { }

    public class RadioGroupViewInfo : BaseEditViewInfo { }

    public class ZoomTrackBarViewInfo : BaseEditViewInfo { }
}

namespace DevExpress.XtraEditors.Drawing
{
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds)
        {
            ViewInfo = viewInfo;
            Cache = cache;
        }

        internal BaseEditViewInfo ViewInfo { get; }
        internal GraphicsCache Cache { get; }
    }

    /// <summary>Draws an editor's value as its view info describes it.</summary>
    public class BaseEditPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo viewInfo = info.ViewInfo;
            viewInfo.Item.DrawValue(info.Cache.Graphics, viewInfo.Bounds, viewInfo.EditValue, viewInfo.Item.Appearance, Control.DefaultFont);
        }
    }

    public class ButtonEditPainter : BaseEditPainter { }

    public class CheckEditPainter : BaseEditPainter { }

    public class RadioGroupPainter : BaseEditPainter { }

    public class TrackBarPainter : BaseEditPainter { }

    public class ZoomTrackBarPainter : TrackBarPainter { }
}
