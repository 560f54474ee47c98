using System.Collections.ObjectModel;
using Dorrero.InsightII.DataClient.Models.DataLoggers.EventlogViewer;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities.MemoryMappedIO;

namespace Dorrero.InsightII.EventLogControls
{
    /// <summary>
    /// The event log host as its views (list, time line, trace) and the CSV export see it: the
    /// event definitions, the decoded entries, the shared browse position and the display modes.
    /// </summary>
    public interface IEventLogViewController
    {
        ReadOnlyCollection<AnalogEvent> DefinedAnalogEvents { get; }
        ReadOnlyCollection<DigitalEvent> DefinedDigitalEvents { get; }
        IFieldDataProvider DataLoggerSource { get; }
        ReadOnlyCollection<EventParameterGroup> EventParameterGroups { get; }
        int CurrentZeroBasedIndex { get; }
        int MaxZeroBasedIndex { get; }
        bool ShowActiveStatus { get; set; }
        bool IsPointsAroundMid { get; set; }
        GenericMemoryMappedArray<ListViewRowEntry> DataSourceForListView { get; }
        int ListViewDataSourceLength { get; }
        GenericMemoryMappedArray<EventDataEntry> DataSourceMain { get; }
        int DataSourceMainLength { get; }

        EventLogMetaData GetEventLogConstants();
        void UpdateView();
        EventDataEntry GetEventEntry(int zeroBasedTickIndex);
        EventDataEntry GetEventEntry(DigitalEvent digitalEvent, bool isSearchForNextEntry, int lastSearchIndex);
        void UpdateZeroBasedIndex(int newZeroBasedTickIndex, IEventLogView notifyingView);
        void OnListviewFilterChange(bool resetTraceViewTracker);
    }

    /// <summary>
    /// A view of the event log that follows the shared browse position.
    /// </summary>
    public interface IEventLogView
    {
        void UpdateView(bool updateToNextEntry);
    }

    /// <summary>
    /// Supplies the items a filter or look-up can choose from.
    /// </summary>
    internal interface IFilterInfoProvider
    {
        object[] GetFilterItems();
    }
}
