using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Context of the camera events: the camera that changed and the document of its sheet.
    /// </summary>
    public class CameraEventContext : DocumentEventContext
    {
        private Camera mCamera;

        public Camera Camera { get { return mCamera; } }

        public CameraEventContext(Application application, Camera camera, Document document)
            : base(application, camera, document)
        {
            mCamera = camera;
        }
    }

    /// <summary>
    /// Context of the component instance events. The sender is the object that raised the event:
    /// the instance itself, or the bodies or collection it belongs to.
    /// </summary>
    public class ComponentInstanceEventContext : DocumentEventContext
    {
        private ComponentInstance mInstance;

        public ComponentInstance Instance { get { return mInstance; } }

        public ComponentInstanceEventContext(Application application, object sender, Document document,
            ComponentInstance instance)
            : base(application, sender, document)
        {
            mInstance = instance;
        }

        public ComponentInstanceEventContext(Application application, object sender, Document document,
            ComponentInstance instance, EventContextTiming timing)
            : base(application, sender, document, timing)
        {
            mInstance = instance;
        }
    }

    /// <summary>
    /// Context of the section plane events.
    /// </summary>
    public class SectionPlaneEventContexts : DocumentEventContext
    {
        private SectionPlane mSectionPlane;

        public SectionPlane SectionPlane { get { return mSectionPlane; } }

        public SectionPlaneEventContexts(Application application, object sender, Document document, SectionPlane sectionPlane)
            : base(application, sender, document)
        {
            mSectionPlane = sectionPlane;
        }
    }

    /// <summary>
    /// Context of the section group events.
    /// </summary>
    public class SectionGroupEventContexts : DocumentEventContext
    {
        private SectionGroup mSectionGroup;

        public SectionGroup SectionGroup { get { return mSectionGroup; } }

        public SectionGroupEventContexts(Application application, object sender, Document document, SectionGroup sectionGroup)
            : base(application, sender, document)
        {
            mSectionGroup = sectionGroup;
        }
    }

    /// <summary>
    /// Context of a change to the instances a section group cuts: which group, which instances and
    /// how they changed. The instances are null for IncludeAll and ExcludeAll.
    /// </summary>
    public class SectionGroupIncludedInstanceContext : SectionGroupEventContexts
    {
        public enum OperationType
        {
            Include,
            Exclude,
            IncludeAll,
            ExcludeAll,
            InCludeAll = IncludeAll
        }

        private List<PathedStorageObject> mInstances;
        private OperationType mOperationType;

        public List<PathedStorageObject> Instances { get { return mInstances; } }

        public OperationType OperaType { get { return mOperationType; } }

        public SectionGroupIncludedInstanceContext(Application application, object sender, Document document,
            SectionGroup sectionGroup, List<PathedStorageObject> instances, OperationType operationType)
            : base(application, sender, document, sectionGroup)
        {
            mInstances = instances;
            mOperationType = operationType;
        }
    }

    /// <summary>
    /// Context of the image events: the image added to or removed from a component definition.
    /// </summary>
    public class ImagesEventContext : DocumentEventContext
    {
        private Image mImage;

        public Image Image { get { return mImage; } }

        public ImagesEventContext(Application application, object sender, Document document, Image image)
            : base(application, sender, document)
        {
            mImage = image;
        }
    }

    /// <summary>
    /// Context of the table master events: the table and the rows that were added, updated or
    /// deleted.
    /// </summary>
    public class TableMasterEventsContext : DocumentEventContext
    {
        private TableMaster mTableMaster;
        private List<DataRow> mAffectedRows;

        public TableMaster TableMaster { get { return mTableMaster; } }

        public List<DataRow> AffectedRows { get { return mAffectedRows; } }

        public TableMasterEventsContext(Application application, object sender, Document document,
            TableMaster tableMaster, List<DataRow> affectedRows, EventContextTiming timing)
            : base(application, sender, document, timing)
        {
            mTableMaster = tableMaster;
            mAffectedRows = affectedRows;
        }
    }
}

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Context of the table view events: the view and what changed in it, rows, columns or
    /// property values, whichever the event is about.
    /// </summary>
    public class TableViewEventsContext : DocumentEventContext
    {
        private TableView mTableView;
        private List<ViewRow> mRows;
        private List<ColumnChangeData> mColumnChangeData;
        private List<PropertyChangeData> mPropertyChangeData;

        public TableView TableView { get { return mTableView; } }

        public List<ViewRow> Rows { get { return mRows; } }

        public List<ColumnChangeData> ColumnChangeData { get { return mColumnChangeData; } }

        public List<PropertyChangeData> PropertyChangeData { get { return mPropertyChangeData; } }

        public TableViewEventsContext(Application application, object sender, Document document,
            TableView tableView, EventContextTiming timing)
            : base(application, sender, document, timing)
        {
            mTableView = tableView;
        }

        public TableViewEventsContext(Application application, object sender, Document document,
            TableView tableView, List<ViewRow> rows, EventContextTiming timing)
            : this(application, sender, document, tableView, timing)
        {
            mRows = rows;
        }

        public TableViewEventsContext(Application application, object sender, Document document,
            TableView tableView, List<ColumnChangeData> columnChangeData, EventContextTiming timing)
            : this(application, sender, document, tableView, timing)
        {
            mColumnChangeData = columnChangeData;
        }

        public TableViewEventsContext(Application application, object sender, Document document,
            TableView tableView, List<PropertyChangeData> propertyChangeData, EventContextTiming timing)
            : this(application, sender, document, tableView, timing)
        {
            mPropertyChangeData = propertyChangeData;
        }
    }
}
