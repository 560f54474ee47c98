/*
 * A disposable Windows Forms parameter view. It saves, resets, prints or renders itself to a
 * bitmap and reports unsaved changes. It also exposes its control, its model creation mode and a
 * login level that callers can set and read back.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Drawing;

namespace Dorrero.InsightII.Interfaces
{
    public interface IParameterDataView : IDisposable
    {
        string ID { get; }
        string HelpID { get; }
        Int32 Identifier { get; }

        void Save();
        void Reset();
        void Print();
        Bitmap GetPrintableBitmap( PageSettings pageSettings);
        bool IsViewDirty();

        bool IsViewReadOnly { get; set; }
        void SetViewLoginLevel(LoginLevel loginLevel);
        ModelCreationMode ConfigModelCreationMode { get; }
        Control GetParameterGroupsControl();
        /// <summary>
        /// The dynamic index views come back as a ReadOnlyCollection, so callers cannot add or
        /// remove entries through it.
        /// </summary>
        ReadOnlyCollection<IIndexDataView> GetDynamicIndexViews();
        LoginLevel CurrentViewLoginLevel { get; }
    }
}
