/*
 * Keeps a view over a master table. View columns and view rows get their own IDs from two counters
 * and point to master columns and rows by data ID, with -1 marking user-created ones. A cell value
 * comes from the master unless an override is stored here under a "rowID_colID" string key;
 * Inventor and DWF table types send edits either to component properties or to that dictionary.
 * The view subscribes to master-table and document-close events when constructed, loaded or
 * undeleted, and unsubscribes on close or delete. Master row changes reshape the rows and raise
 * table-view events. Edits go into pending change lists that the Updates part fires as a batch,
 * and the view can be saved to storage or written out as comma-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Migrators;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Model.Utils;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Framework.Events;
using Document = Autodesk.Catalyst.Components.Framework.Objects.Document;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PartsList;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Model.Objects
{
  public partial class TableView : StorageObjectIdentified, IPreviewImageProvider
  {
    /// <summary>
    /// Document containing the TableView
    /// </summary>
    StorageObjectHandle<Document> mDocument;

    /// <summary>
    /// Name of the TableView
    /// </summary>
    string mName = String.Empty;

    /// <summary>
    /// TableView ID
    /// </summary>
    protected int mID;

    /// <summary>
    /// Column ID counter
    /// </summary>
    protected int mViewColIDCounter;

    /// <summary>
    /// Row ID counter
    /// </summary>
    protected int mViewRowIDCounter;

    /// <summary>
    /// TableMaster assoc.
    /// </summary>
    protected StorageObjectHandle<TableMaster> mMaster;

    /// <summary>
    /// The list of ViewColumns
    /// </summary>
    protected List<ViewColumn> mColumns;

    /// <summary>
    /// The list of ViewRows
    /// </summary>
    protected List<ViewRow> mRows;

    /// <summary>
    /// Overriden values keyed by row ID and col ID
    /// </summary>
    protected Dictionary<string, string> mOverrides;

    /// <summary>
    /// Whether to start collecting data
    /// </summary>
    private bool mbStartCollectingData = false;

    #region vvvv TemporaryForUI vars
    /// <summary>
    /// Store the overridden valued to be done.
    /// </summary>
    private List<PropertyChangeData> mPropertyChangeData = new List<PropertyChangeData>();
    /// <summary>
    /// Column change data
    /// </summary>
    private List<ColumnChangeData> mColumnChangeData = new List<ColumnChangeData>();
    /// <summary>
    /// Added rows
    /// </summary>
    private List<ViewRow> mAddedRows = new List<ViewRow>();
    /// <summary>
    /// Removed rows
    /// </summary>
    private List<ViewRow> mRemovedRows = new List<ViewRow>();
    /// <summary>
    /// Added columns
    /// </summary>
    private List<ViewColumn> mAddedColumns = new List<ViewColumn>();
    /// <summary>
    /// Removed columns
    /// </summary>
    private List<ViewColumn> mRemovedColumns = new List<ViewColumn>();
    #endregion ^^^^
    #region Constructors and Initialization
    /// <summary>
    /// TableView constructor
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="tableViewID"></param>
    /// <param name="tableMaster"></param>
    public TableView( Document owner, int tableViewID, TableMaster tableMaster )
      : base( owner._StorageProvider )
    {
      // The master handle must be set before BuildViewColumns and BuildViewRows, because both read
      // it through the TableMaster property.
      mDocument = owner;
      mID = tableViewID;
      mMaster = tableMaster;
      // Both ID counters start at zero and advance once per created column or row. A master with 3
      // columns gives view column IDs 0 to 2, plus ID 3 for the preview column.
      BuildViewColumns();
      BuildViewRows();
      // A freshly built view has no overrides; the dictionary is created empty after the rows
      // exist.
      mOverrides = new Dictionary<string, string>();
      // Subscribing comes last, once the row and column lists exist, because the handlers read
      // them.
      Advise();
    }

    /// <summary>
    /// Activation constructor used when loading from storage
    /// </summary>
    /// <param name="context"></param>
    public TableView( IRegisteredTypeActivationContext context )
      : base( context )
    {
    }

    /// <summary>
    /// Writes the base part inside its own pushed section, then each field under a fixed name. Load
    /// reads back the same names in the same order, so a key renamed here can no longer be found
    /// when reading.
    /// </summary>
    public override void Save( IStorageContext context )
    {
      context.CurrentStream.PushBase( "StorageObjectIdentified" );
      base.Save( context );
      context.CurrentStream.PopBase();

      context.CurrentStream.SaveHandle<Document>( "Document", mDocument );
      context.CurrentStream.SaveInt32( "TableViewID", mID );
      context.CurrentStream.SaveHandle<TableMaster>( "TableMaster", mMaster );
      context.CurrentStream.SaveInt32( "TableColumnIDCounter", mViewColIDCounter );
      context.CurrentStream.SaveInt32( "TableRowIDCounter", mViewRowIDCounter );
      context.CurrentStream.SaveList<ViewColumn>( "ViewColumns", mColumns );
      // mRows holds only the first-level rows, so this list is the roots of the row tree.
      context.CurrentStream.SaveList<ViewRow>( "ViewRows", mRows );
      context.CurrentStream.SaveDictionary<string, string>( "Overrides", mOverrides );
      context.CurrentStream.SaveString( "Name", mName );
    }

    /// <summary>
    /// The stored object version picks the layout. Versions 0 and 1 read the same fields, and
    /// version 0 also registers a migrator to run for this object. Any other version reads only the
    /// base part, leaving the fields at their initial values (an empty name and null lists).
    /// </summary>
    public override void Load( IStorageContext context )
    {

      ulong storageObjectVersion = context.CurrentObject.StorageObjectVersion;

      context.CurrentStream.PushBase( "StorageObjectIdentified" );
      base.Load( context );
      context.CurrentStream.PopBase();



      switch (storageObjectVersion) {
        

        case 0: {
          context.CurrentStream.LoadHandle<Document>( "Document", out mDocument );
          context.CurrentStream.LoadInt32( "TableViewID", out mID );
          context.CurrentStream.LoadHandle<TableMaster>( "TableMaster", out mMaster );
          context.CurrentStream.LoadInt32( "TableColumnIDCounter", out mViewColIDCounter );
          context.CurrentStream.LoadInt32( "TableRowIDCounter", out mViewRowIDCounter );
          context.CurrentStream.LoadList<ViewColumn>( "ViewColumns", out mColumns );
          context.CurrentStream.LoadList<ViewRow>( "ViewRows", out mRows );
          context.CurrentStream.LoadDictionary<string, string>( "Overrides", out mOverrides );
          context.CurrentStream.LoadString( "Name", out mName );

          // Events are subscribed only when a master handle was read back.
          if ( mMaster != null )
            Advise();

          context.RequiresMigration( TableViewMigratorAddThumbnailColumn.Instance );
          break;
        }

        case 1: {
          context.CurrentStream.LoadHandle<Document>( "Document", out mDocument );
          context.CurrentStream.LoadInt32( "TableViewID", out mID );
          context.CurrentStream.LoadHandle<TableMaster>( "TableMaster", out mMaster );
          context.CurrentStream.LoadInt32( "TableColumnIDCounter", out mViewColIDCounter );
          context.CurrentStream.LoadInt32( "TableRowIDCounter", out mViewRowIDCounter );
          context.CurrentStream.LoadList<ViewColumn>( "ViewColumns", out mColumns );
          context.CurrentStream.LoadList<ViewRow>( "ViewRows", out mRows );
          context.CurrentStream.LoadDictionary<string, string>( "Overrides", out mOverrides );
          context.CurrentStream.LoadString( "Name", out mName );

          if ( mMaster != null )
            Advise();
          break;
        }
        default:
          break;
      }


    }

    /// <summary>
    /// Hooks document close and four master-table events. The master-table event set is looked up
    /// by name and shared by all master tables, which is why each handler first checks that the
    /// event concerns this view's own master.
    /// </summary>
    private void Advise()
    {
      // UnAdvise detaches exactly these handlers, so the two lists must be kept in step; attaching
      // twice without detaching would make each handler run twice.
      Application.EventManager.DocumentEvents.OnDocumentEventClosed += DocumentEvents_OnDocumentEventClosed;
      var tmEvents = Singletons.Application.EventManager["Catalyst-Events-TableMaster"] as TableMasterEvents;
      tmEvents.OnTableMasterEventRowsUpdated += tmEvents_OnTableMasterEventRowsUpdated;
      tmEvents.OnTableMasterEventRowsDeleted += tmEvents_OnTableMasterEventRowsDeleted;
      tmEvents.OnTableMasterEventRowsAdded += tmEvents_OnTableMasterEventRowsAdded;
      tmEvents.OnTableMasterUpdateComplete += tmEvents_OnTableMasterUpdateComplete;

    }
    private void UnAdvise()
    {

      Application.EventManager.DocumentEvents.OnDocumentEventClosed -= DocumentEvents_OnDocumentEventClosed;
      var tmEvents = Singletons.Application.EventManager["Catalyst-Events-TableMaster"] as TableMasterEvents;
      tmEvents.OnTableMasterEventRowsUpdated -= tmEvents_OnTableMasterEventRowsUpdated;
      tmEvents.OnTableMasterEventRowsDeleted -= tmEvents_OnTableMasterEventRowsDeleted;
      tmEvents.OnTableMasterEventRowsAdded -= tmEvents_OnTableMasterEventRowsAdded;
      tmEvents.OnTableMasterUpdateComplete -= tmEvents_OnTableMasterUpdateComplete;
    }

    /// <summary>
    /// Maps each deleted master row to the view row that shows it, searching nested rows too, and
    /// skips master rows that have no view row. DeleteRows then raises the before-delete event and
    /// detaches the matches.
    /// </summary>
    private void tmEvents_OnTableMasterEventRowsDeleted( TableMasterEventsContext context )
    {
      if ( TableMaster != context.TableMaster )
        return;
      var deletedRows = context.AffectedRows;
      if ( deletedRows != null && deletedRows.Count > 0 ) {
        var viewRows = new List<ViewRow>();
        foreach ( DataRow dataRow in deletedRows ) {
          ViewRow viewRow = GetRow( dataRow );
          if ( viewRow != null )
            viewRows.Add( viewRow );
        }
        if ( viewRows.Count > 0 )
          DeleteRows( viewRows );
      }
    }
    /// <summary>
    /// Updated master rows need no structural change, since cell values are read from the master on
    /// demand. The handler only forwards the matching view rows in an after event.
    /// </summary>
    private void tmEvents_OnTableMasterEventRowsUpdated( TableMasterEventsContext context )
    {
      if ( TableMaster != context.TableMaster )
        return;
      var modifiedRows = context.AffectedRows;
      if ( modifiedRows != null && modifiedRows.Count > 0 ) {
        var viewRows = new List<ViewRow>();
        foreach ( DataRow dataRow in modifiedRows ) {
          ViewRow viewRow = GetRow( dataRow );
          if ( viewRow != null )
            viewRows.Add( viewRow );
        }
        if ( viewRows.Count > 0 ) {
          TableViewEventsContext fireContext = new TableViewEventsContext( Application.ApplicationInstance, this, Document, this, viewRows, EventContextTiming.After );
          PlugIn.gTableViewEvents.FireTableViewRowsUpdated( fireContext );
        }
      }
    }
    /// <summary>
    /// Each new master row gets a parts view row whose ID argument and later integer argument both
    /// take the current row counter, which then advances. With the counter at 12, two added rows
    /// get IDs 12 and 13.
    /// </summary>
    private void tmEvents_OnTableMasterEventRowsAdded( TableMasterEventsContext context )
    {
      if ( TableMaster != context.TableMaster )
        return;
      var addedRows = context.AffectedRows;
      if ( addedRows != null && addedRows.Count > 0 ) {
        var viewRows = new List<ViewRow>();
        foreach ( DataRow dataRow in addedRows ) {
          ViewRow viewRow = new ViewRow( _StorageProvider, mViewRowIDCounter, dataRow.RowID, this, mViewRowIDCounter, ViewRow.ViewRowType.Parts );
          // A row whose master row has a parent is attached under that parent's view row,
          // otherwise it becomes first-level. This relies on the parent's view row already
          // existing, because the lookup result is used directly.
          if ( dataRow.Parent != null ) {
            ViewRow parentViewRow = GetRow( dataRow.Parent );
            parentViewRow.AddChildRow( viewRow );
          }
          else
            mRows.Add( viewRow );
          viewRows.Add( viewRow );
          // Advancing after each row keeps row IDs unique and below the counter, which
          // GetCellValue uses as its bound.
          mViewRowIDCounter++;
        }
        if ( viewRows.Count > 0 ) {
          TableViewEventsContext fireContext = new TableViewEventsContext( Application.ApplicationInstance, this, Document, this, viewRows, EventContextTiming.After );
          PlugIn.gTableViewEvents.FireTableViewRowsAdded( fireContext );
        }
      }
    }
    /// <summary>
    /// Relays the master's end-of-update notice as a table-view event that carries no rows.
    /// </summary>
    private void tmEvents_OnTableMasterUpdateComplete( TableMasterEventsContext context )
    {
      if ( TableMaster != context.TableMaster )
        return;
      TableViewEventsContext fireContext = new TableViewEventsContext( Application.ApplicationInstance, this, Document, this, EventContextTiming.After );

      PlugIn.gTableViewEvents.FireTableViewUpdateComplete( fireContext );
    }

    /// <summary>
    /// Only the after-close notice for this view's own document unsubscribes; other documents and
    /// before notices are ignored.
    /// </summary>
    private void DocumentEvents_OnDocumentEventClosed( DocumentEventContext context )
    {
      if ( context.Timing == EventContextTiming.After && context.Document == Document ) {
        UnAdvise();
      }
    }

    /// <summary>
    /// A deleted view unsubscribes so it stops reacting to master changes; undeleting at the next
    /// method subscribes it again.
    /// </summary>
    protected override void _StorageStateChangedToDeleted()
    {
      base._StorageStateChangedToDeleted();
      UnAdvise();
    }

    protected override void _StorageStateChangedFromDeleted()
    {
      base._StorageStateChangedFromDeleted();
      Advise();
    }

    /// <summary>
    /// Creates a view column for each column of the master table plus the preview column
    /// </summary>
    private void BuildViewColumns()
    {
      // Creates one parts column per master column, carrying the master's column ID as the data
      // column ID.
      TableMaster tableMaster = TableMaster;
      mColumns = new List<ViewColumn>();
      if ( tableMaster.Columns != null ) {
        foreach ( DataColumn dataColumn in tableMaster.Columns ) {
          ViewColumn viewColumn = new ViewColumn( _StorageProvider, mViewColIDCounter, dataColumn.ColumnID, this, mViewColIDCounter, ViewColumn.ViewColumnType.Parts );
          mColumns.Add( viewColumn );
          mViewColIDCounter++;
        }
      }
      // The preview column has data column ID -1, so IsUserCreatedColumn treats it as
      // user-created, and it gets 0 as its later integer argument. ThumbnailColumn finds it by the
      // name Preview.
      ViewColumn previewColumn = new ViewColumn( _StorageProvider, mViewColIDCounter, -1, this, 0, ViewColumn.ViewColumnType.UserCreated ) {
        Name = "Preview",
        DisplayName = PropertyLocalization.GetPropertyDisplayName( "Preview" )
      };
      mColumns.Add( previewColumn );
      mViewColIDCounter++;
      // Runs after the preview column is added, so that column also gets a visibility index.
      SetUpViewColumns();
    }

    /// <summary>
    /// Sets the default column visibility for Inventor tables
    /// </summary>
    private void SetUpViewColumns()
    {
      TableMaster tableMaster = TableMaster;
      // For the three Inventor table types, each column's visibility index is its position in the
      // default name list, or -1 when its name is absent. For example, a column named third in the
      // list gets 2.
      if ( tableMaster.TableType == TableType.InventorList || tableMaster.TableType == TableType.InventorStructured || tableMaster.TableType == TableType.InventorStructuredFirstLevelOnly ) {
        List<string> defaultColumns = TableColumnNames.InventorPartsListDefaultColumns;
        foreach ( ViewColumn col in Columns ) {
          col.VisibilityIndex = defaultColumns.IndexOf( col.Name );
        }
      }
    }

    /// <summary>
    /// Creates a view row for each row of the master table, including children
    /// </summary>
    private void BuildViewRows()
    {
      TableMaster tableMaster = TableMaster;
      mRows = new List<ViewRow>();
      // Rows are built only when the master has at least one column and one row; otherwise the
      // view starts with an empty first-level list.
      if ( tableMaster.ColumnCount != 0 && tableMaster.RowCount != 0 ) {
        foreach ( DataRow dataRow in tableMaster.Rows ) {
          // IDs are handed out depth-first: a first-level row takes the counter, then its whole
          // subtree is numbered before the next first-level row. A root with two children gives 0,
          // 1 and 2, and the next root gets 3.
          ViewRow viewRow = new ViewRow( _StorageProvider, mViewRowIDCounter, dataRow.RowID, this, mViewRowIDCounter, ViewRow.ViewRowType.Parts );
          mRows.Add( viewRow );
          mViewRowIDCounter++;
          AddRowHierarchy( dataRow, viewRow );
        }
      }
    }

    /// <summary>
    /// Recursively mirrors the master row's children under the given view row, consuming one
    /// counter value per child.
    /// </summary>
    private void AddRowHierarchy( DataRow dRow, ViewRow parentViewRow )
    {
      foreach ( DataRow childDataRow in dRow.Rows ) {
        ViewRow childViewRow = new ViewRow( _StorageProvider, mViewRowIDCounter, childDataRow.RowID, this, mViewRowIDCounter, ViewRow.ViewRowType.Parts );
        parentViewRow.AddChildRow( childViewRow );
        mViewRowIDCounter++;
        if ( childDataRow.HasChildren() )
          AddRowHierarchy( childDataRow, childViewRow );
      }
    }

    #endregion Constructors and Initialization

    /// <summary>
    /// TableView name
    /// </summary>
    public string Name
    {
      get { return mName; }
      set { mName = value; }
    }
    /// <summary>
    /// TableView unique ID
    /// </summary>
    public int ID
    {
      get { return mID; }
    }
    /// <summary>
    /// TableView's master table
    /// </summary>
    public TableMaster TableMaster
    {
      get { return mMaster.Target; }
    }
    /// <summary>
    /// List of columns
    /// </summary>
    public List<ViewColumn> Columns
    {
      get { return mColumns; }
    }
    /// <summary>
    /// List of rows (first level and children rows)
    /// </summary>
    public List<ViewRow> Rows
    {
      get
      {
        // Builds a new flat list on each call in pre-order (each parent before its children), so
        // changing the returned list leaves the tree untouched. FirstLevelRows, by contrast,
        // returns the live list.
        List<ViewRow> result = new List<ViewRow>();
        foreach ( ViewRow viewRow in mRows ) {
          result.Add( viewRow );
          GetChildRows( viewRow, ref result );
        }
        return result;
      }
    }
    public List<ViewRow> FirstLevelRows
    {
      get { return mRows; }
    }

    /// <summary>
    /// Appends the descendants of viewRow in pre-order; a null row or list adds nothing.
    /// </summary>
    private void GetChildRows( ViewRow viewRow, ref List<ViewRow> result )
    {
      if ( viewRow == null || result == null )
        return;
      foreach ( ViewRow childRow in viewRow.Rows ) {
        result.Add( childRow );
        if ( childRow.HasChildren() )
          GetChildRows( childRow, ref result );
      }
    }

    /// <summary>
    /// Set columns visible
    /// </summary>
    /// <param name="visibleCols"></param>
    public void SetVisibleColumns( List<ViewColumn> visibleCols )
    {
      // Each column's visibility index becomes its position in visibleCols, or -1 when it is
      // missing, so the order of the given list decides the column order.
      foreach ( ViewColumn col in Columns ) {
        col.VisibilityIndex = visibleCols.IndexOf( col );
      }
    }

    /// <summary>
    /// The base behavior reports every first-level row as visible, one entry per row in mRows.
    /// SetRowVisibility does nothing here; both methods are virtual so subclasses can replace them.
    /// </summary>
    public virtual List<bool> GetRowVisibility()
    {
      List<bool> result = new List<bool>();
      for ( int i = 0; i < mRows.Count; i++ )
        result.Add( true );
      return result;
    }

    public virtual void SetRowVisibility( List<bool> rowVisibility )
    {
    }

    #region Sorting
    /// <summary>
    /// dependant columns sorted by visibility index
    /// </summary>
    public IEnumerable<ViewColumn> SortedVisibleColumns
    {
      get
      {
        // The query is deferred, so each enumeration reflects the current columns and their
        // Visible flags. orderby is a stable sort, so columns with equal indexes keep their list
        // order.
        var cols = from k in Columns where k.Visible orderby k.VisibilityIndex select k;
        return cols;
      }
    }


    /// <summary>
    /// dependant columns sorted by visibility index
    /// </summary>
    public IEnumerable<ViewColumn> SortedColumns
    {
      get
      {
        // Includes every column. Columns with index -1 sort ahead of all visible ones.
        var cols = from k in Columns orderby k.VisibilityIndex select k;
        return cols;
      }
    }
    #endregion Sorting
    /// <summary>
    /// Returns a list of additionally owned columns (e.g. for custom iProperties that were created in this table view)
    /// </summary>
    /// <returns></returns>
    public List<string> GetOwnedColumns()
    {
      // Inventor table types own the BOM property names; every other type gets null rather than an
      // empty list.
      if ( TableMaster.TableType == TableType.InventorList || TableMaster.TableType == TableType.InventorStructured || TableMaster.TableType == TableType.InventorStructuredFirstLevelOnly ) {
        return TableColumnNames.InventorBOMProperties;
      }

      return null;
    }
    /// <summary>
    /// Returns the cached property for a given ComponentDefinition if the required columns and rows are present
    /// </summary>
    /// <param name="compDef">ComponentDefinition</param>
    /// <param name="propertyKey">propertyKey should be made up of property setID and propertyID</param>
    /// <returns>Cached property value</returns>
    public string GetPropertyForComponentDefinition( ComponentDefinition compDef, string propertyKey )
    {
      // Finds the master row for the definition, then the column whose Name equals propertyKey,
      // then the view row showing that master row. Returns null when any of these lookups fails.
      DataRow dataRow = mMaster.Target.GetRow( compDef );
      if ( dataRow != null ) {
        ViewColumn viewColumn = GetColumn( propertyKey );
        ViewRow viewRow = GetRow( dataRow );
        if ( viewColumn != null && viewRow != null ) {
          // The view row that shows dataRow supplies the view row ID that GetCellValue expects.
          return GetCellValue( viewRow.RowID, viewColumn.ColumnID );
        }
      }
      return null;
    }
    /// <summary>
    /// Returns the assembly definition for the TableView
    /// </summary>
    /// <returns>AssemblyDefinition</returns>
    public ComponentDefinition AssociatedAssemblyDefinition
    {
      get { return mMaster.Target.AssemblyComponentDefinition; }
    }
    #region ViewColumn, ViewRow
    public ViewColumn GetColumn( string key )
    {
      // Compares Name with ordinal string equality and returns the first match, or null.
      foreach ( ViewColumn kCol in mColumns ) {
        if ( kCol.Name == key )
          return kCol;
      }
      return null;
    }

    public ViewColumn GetColumn( int nColumnID )
    {
      // Linear search by view column ID; returns null when the ID is absent.
      foreach ( ViewColumn col in mColumns ) {
        if ( col.ColumnID == nColumnID )
          return col;
      }
      return null;
    }

    /// <summary>
    /// A column counts as user-created when its data column ID is negative, which includes the
    /// preview column. The column ID must exist, because the lookup result is dereferenced
    /// directly.
    /// </summary>
    private bool IsUserCreatedColumn( int colID )
    {
      ViewColumn viewColumn = GetColumn( colID );
      if ( viewColumn.DataColumnID >= 0 )
        return false;
      return true;
    }

    public string GetColumnName( int colID )
    {
      // User-created columns keep their own name. Other columns take the name of their master
      // column, and an unknown master column yields an empty string.
      if ( IsUserCreatedColumn( colID ) ) {
        return GetColumn( colID ).Name;
      }
      else {
        // The view column's data column ID is passed to the master table here.
        DataColumn col = TableMaster.GetColumn( GetColumn( colID ).DataColumnID );
        if ( col != null )
          return col.Name;
      }
      return string.Empty;

    }

    public string GetColumnDisplayName( int colID )
    {
      // Uses the same routing as GetColumnName, but for display names.
      if ( IsUserCreatedColumn( colID ) ) {
        return GetColumn( colID ).DisplayName;
      }
      else {
        DataColumn col = TableMaster.GetColumn( GetColumn( colID ).DataColumnID );
        if ( col != null )
          return col.DisplayName;
      }
      return string.Empty;
    }

    internal void OnPostSetColumnDisplayName( int colID, string displayName, string oldValue )
    {

      // The rename is always recorded for the ColumnsUpdated event in EndUpdate. Only
      // master-backed columns of Inventor or DWF tables also push the new display name down to
      // component properties.
      ColumnChangeData changeData = new ColumnChangeData( colID, displayName, oldValue );
      mColumnChangeData.Add( changeData );

      ViewColumn col = GetColumn( colID );
      if ( col != null && col.DataColumnID >= 0 ) {
        if ( TableMaster.TableType == TableType.InventorList || TableMaster.TableType == TableType.InventorStructured || TableMaster.TableType == TableType.InventorStructuredFirstLevelOnly ) {
          UpdateInventorPropertyDisplayName( col.DataColumnID, displayName );
        }
        else if ( TableMaster.TableType == TableType.DWFPartsOnly || TableMaster.TableType == TableType.DWFStructured ) {
          UpdateDWFPropertyDisplayName( col.DataColumnID, displayName );
        }
      }


    }

    /// <summary>
    /// Applies the display name to the matching property of the referenced component definitions
    /// </summary>
    private void UpdateInventorPropertyDisplayName( int colID, string displayName )
    {
      // colID here is a master data column ID. The method walks every row in the tree and every
      // component definition its master row references; within a definition only the first
      // property set holding the key is renamed, because of the break.
      foreach ( ViewRow viewRow in Rows ) {
        string propertyKey = TableMaster.GetColumnKey( colID );
        DataRow dataRow = viewRow.DataRow;
        if ( dataRow == null )
          continue;
        List<ComponentDefinition> arCompDefs = dataRow.GetReferencedComponentDefinitions();
        foreach ( ComponentDefinition compDef in arCompDefs ) {
          foreach ( PropertySet set in compDef.PropertySets ) {
            if ( set.Properties.ContainsKey( propertyKey ) ) {
              Property prop = set.Properties.Obtain( propertyKey );
              if ( prop != null ) {
                prop.DisplayName = displayName;
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Applies the display name to the matching property of the referenced component instances
    /// </summary>
    private void UpdateDWFPropertyDisplayName( int colID, string displayName )
    {
      // Performs the same walk as the Inventor version, but over the component instances each
      // master row references.
      foreach ( ViewRow viewRow in Rows ) {
        string propertyKey = TableMaster.GetColumnKey( colID );
        DataRow dataRow = viewRow.DataRow;
        if ( dataRow == null )
          continue;
        List<ComponentInstance> arCompInstances = dataRow.GetReferencedComponentInstances();
        foreach ( ComponentInstance compInst in arCompInstances ) {
          foreach ( PropertySet set in compInst.PropertySets ) {
            if ( set.Properties.ContainsKey( propertyKey ) ) {
              Property prop = set.Properties.Obtain( propertyKey );
              if ( prop != null ) {
                prop.DisplayName = displayName;
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// These are live pending lists. BeginUpdate clears the added and removed row lists but not the
    /// column lists.
    /// </summary>
    public List<ViewRow> AddedRows { get { return mAddedRows; } }

    public List<ViewRow> RemovedRows { get { return mRemovedRows; } }

    public List<ViewColumn> AddedColumns { get { return mAddedColumns; } }

    public List<ViewColumn> RemovedColumns { get { return mRemovedColumns; } }

    /// <summary>
    /// Adds a new user created row
    /// </summary>
    /// <returns>The new row</returns>
    public ViewRow AddRow()
    {
      // A user-created row has data row ID -1, is added at first level, and is recorded as added
      // for the RowsAdded event in EndUpdate.
      ViewRow viewRow = new ViewRow( _StorageProvider, mViewRowIDCounter, -1, this, mViewRowIDCounter, ViewRow.ViewRowType.UserCreated );
      mRows.Add( viewRow );
      mAddedRows.Add( viewRow );
      mViewRowIDCounter++;
      return viewRow;
    }

    /// <summary>
    /// Adds a row built elsewhere without touching the row counter. The caller must keep its ID
    /// unique, since GetRow returns the first row with a matching ID.
    /// </summary>
    public void AddRow( ViewRow vr )
    {
      mRows.Add( vr );
      mAddedRows.Add( vr );
    }

    public void RemoveRow( ViewRow vr )
    {
      // Only queues the row. EndUpdate later raises the delete event, clears the row's overrides
      // and removes it from the first-level list.
      mRemovedRows.Add( vr );
    }

    public void AddColumn( ViewColumn vc )
    {
      // A temporary UI column becomes a user-created column and takes the next column ID; any
      // other column keeps the ID it carries. Every row in the tree then gets a cell for that ID.
      if ( vc.ColumnType == ViewColumn.ViewColumnType.TemporaryForUI ) {
        vc.ColumnType = ViewColumn.ViewColumnType.UserCreated;
        vc.ColumnID = mViewColIDCounter;
        mViewColIDCounter++;
      }
      mColumns.Add( vc );
      foreach ( ViewRow viewRow in Rows ) {
        viewRow.AddViewCellForColumnID( vc.ColumnID );
      }
      mAddedColumns.Add( vc );
    }

    public void RemoveColumn( ViewColumn vc )
    {
      // Drops the column's cell from every row first, then removes the column itself. Overrides
      // keyed by this column ID stay in mOverrides.
      foreach ( ViewRow viewRow in Rows ) {
        viewRow.RemoveViewCellForColumnID( vc.ColumnID );
      }
      mColumns.Remove( vc );
      mRemovedColumns.Add( vc );
    }

    public int NextColID()
    {
      // Returns the current counter and then increments it, which reserves that ID; for example 5
      // is returned and the counter becomes 6.
      return mViewColIDCounter++;
    }

    /// <summary>
    /// Deletes the rows which are not user created and have lost their data row
    /// </summary>
    /// <returns>True if any row was deleted</returns>
    public bool RemoveInvalidRows()
    {
      // Scans the whole tree. User-created rows never count as invalid, even though they have no
      // data row.
      List<ViewRow> invalidRows = new List<ViewRow>();
      foreach ( ViewRow viewRow in Rows ) {
        if ( viewRow.RowType != ViewRow.ViewRowType.UserCreated && viewRow.DataRow == null )
          invalidRows.Add( viewRow );
      }
      if ( invalidRows.Count > 0 ) {
        DeleteRows( invalidRows );
        return true;
      }
      return false;
    }

    /// <summary>
    /// Fires the before-delete event first, while the rows are still in place. It then erases each
    /// row's overrides for every current column and detaches the row. Unlike the removal path in
    /// EndUpdate, no change records are added.
    /// </summary>
    private void DeleteRows( List<ViewRow> rowsToDelete )
    {
      if ( rowsToDelete == null || rowsToDelete.Count == 0 )
        return;
      TableViewEventsContext fireContext = new TableViewEventsContext( Application.ApplicationInstance, this, Document, this, rowsToDelete, EventContextTiming.Before );
      PlugIn.gTableViewEvents.FireTableViewRowsDeleted( fireContext );
      foreach ( ViewRow row in rowsToDelete ) {
        foreach ( ViewColumn col in Columns ) {
          int columnID = col.ColumnID;
          string key = row.RowID.ToString() + "_" + columnID.ToString();
          if ( mOverrides.ContainsKey( key ) )
            mOverrides.Remove( key );
        }
        // A child row is removed through its parent; a first-level row is removed only if it is
        // still in the list.
        if ( row.Parent != null )
          row.Parent.RemoveChildRow( row );
        else if ( mRows.Contains( row ) )
          mRows.Remove( row );
      }
    }
    #endregion

    #region Overrides and original value

    /// <summary>
    /// Gets the original value (not overridden value) on given cell
    /// </summary>
    /// <param name="rowID"></param>
    /// <param name="colID"></param>
    /// <returns>Original value</returns>
    public string GetCellOriginalValue( int rowID, int colID )
    {
      // Returns null when the column or row is user-created. Otherwise it returns the master value
      // read with the flag set to true, and falls back to a local override only when that value is
      // null.
      ViewColumn viewColumn = GetColumn( colID );
      ViewRow viewRow = GetRow( rowID, true );
      if ( viewColumn.DataColumnID < 0 || viewRow.DataRowID < 0 )
        return null;
      string originalValue = TableMaster[viewColumn.DataColumnID, viewRow.DataRowID, true];

      if ( originalValue != null )
        return originalValue;

      string key = rowID.ToString() + "_" + colID.ToString();
      if ( mOverrides.ContainsKey( key ) )
        return mOverrides[key];
      return null;

    }

    /// <summary>
    /// Gets the overridden value on a given cell if one exists.
    /// </summary>
    /// <param name="rowID"></param>
    /// <param name="colID"></param>
    /// <returns>Overridden value on cell; NULL if no override is set</returns>
    public string GetCellValue( int rowID, int colID )
    {
      // IDs at or above the counters were never issued, so they return null without any lookup.
      // With the row counter at 10, row ID 10 returns null.
      if ( rowID >= mViewRowIDCounter || colID >= mViewColIDCounter )
        return null;

      ViewColumn viewColumn = GetColumn( colID );
      ViewRow viewRow = GetRow( rowID, true );

      // For Inventor BOM property columns and for any DWF table, a local override wins over the
      // master value.
      bool isInventorList = (TableMaster.TableType == TableType.InventorList || TableMaster.TableType == TableType.InventorStructured || TableMaster.TableType == TableType.InventorStructuredFirstLevelOnly);
      bool isBOMPropertyColumn = isInventorList && IsBOMPropertyColumn( colID );
      bool isDWF = (TableMaster.TableType == TableType.DWFPartsOnly || TableMaster.TableType == TableType.DWFStructured);

      if ( isBOMPropertyColumn || isDWF ) {
        string overrideKey = rowID.ToString() + "_" + colID.ToString();
        if ( mOverrides.ContainsKey( overrideKey ) )
          return mOverrides[overrideKey];
      }

      // A master-backed cell then returns the master value read with the flag set to false when
      // that value is non-null; otherwise the result is null. Cells of user-created rows or
      // columns fall back to the local override only.
      if ( viewRow.DataRow != null && !IsUserCreatedColumn( colID ) ) {
        string val = TableMaster[viewColumn.DataColumnID, viewRow.DataRowID, false];
        if ( val != null )
          return val;
      }
      else {
        string key = rowID.ToString() + "_" + colID.ToString();
        if ( mOverrides.ContainsKey( key ) )
          return mOverrides[key];
      }

      return null;
    }



    /// <summary>
    /// Removing a local override records a change from the override text to the cell's original
    /// value. Otherwise, if the master's two readings of the cell differ, the master override on
    /// the data row is removed and that difference is recorded. The definition attached to the
    /// change is the first one the data row references; the second branch expects a master-backed
    /// row that references at least one.
    /// </summary>
    public void RemoveOverride( int rowID, int colID )
    {
      ViewRow viewRow = GetRow( rowID, true );
      ViewColumn viewColumn = GetColumn( colID );

      string overrideKey = rowID.ToString() + "_" + colID.ToString();
      if ( mOverrides.ContainsKey( overrideKey ) ) {
        string oldValue = mOverrides[overrideKey];
        mOverrides.Remove( overrideKey );
        string newValue = GetCellOriginalValue( rowID, colID );
        DataRow dataRow = viewRow.DataRow;
        ComponentDefinition compDef = null;
        if ( dataRow != null ) {
          List<ComponentDefinition> arCompDefs = dataRow.GetReferencedComponentDefinitions();
          compDef = arCompDefs[0];
        }
        PropertyChangeData changeData = new PropertyChangeData( this, rowID, colID, compDef, null, GetColumnName( colID ), newValue, oldValue );
        mPropertyChangeData.Add( changeData );
      }
      else {
        TableMaster tableMaster = TableMaster;
        string origVal = tableMaster[viewColumn.DataColumnID, viewRow.DataRowID, false];
        string newVal = tableMaster[viewColumn.DataColumnID, viewRow.DataRowID, true];
        // string.Compare treats two nulls as equal, so a cell that reads null both ways records
        // nothing.
        if ( string.Compare( origVal, newVal ) != 0 ) {
          tableMaster.RemoveOverride( viewRow.DataRowID, viewColumn.DataColumnID );
          DataRow dataRow = viewRow.DataRow;
          ComponentDefinition compDef = null;
          List<ComponentDefinition> arCompDefs = dataRow.GetReferencedComponentDefinitions();
          compDef = arCompDefs[0];
          PropertyChangeData changeData = new PropertyChangeData( this, rowID, colID, compDef, null, GetColumnName( colID ), newVal, origVal );
          mPropertyChangeData.Add( changeData );

        }
      }
    }
    /// <summary>
    /// Returns whether the cell at the given row and col ID has an override or not
    /// </summary>
    /// <param name="rowID"></param>
    /// <param name="colID"></param>
    /// <returns>True if the cell has an override. False if it does not.</returns>
    public bool HasOverride( int rowID, int colID )
    {
      ViewRow viewRow = GetRow( rowID, true );
      ViewColumn viewColumn = GetColumn( colID );

      // User-created rows and columns (data column ID -1) never report an override.
      if ( viewRow.DataRow == null || viewColumn.DataColumnID == -1 )
        return false;

      string key = rowID.ToString() + "_" + colID.ToString();
      if ( mOverrides.ContainsKey( key ) )
        return true;

      // With no local override, the cell reports one only if the master row holds an override
      // under the column's key.
      TableMaster tableMaster = TableMaster;
      DataRow dataRow = viewRow.DataRow;
      if ( dataRow != null ) {
        string colKey = tableMaster.GetColumnKey( viewColumn.DataColumnID );
        if ( colKey != null )
          return dataRow.HasOverride( colKey );
      }

      return false;
    }
    #endregion Overrides and original value

    /// <summary>
    /// Gets the master column key for the view column's data column ID and checks it against the
    /// BOM property names. string.Compare here is culture-sensitive and case-sensitive.
    /// </summary>
    public bool IsBOMPropertyColumn( int colID )
    {
      ViewColumn viewColumn = GetColumn( colID );
      string columnKey = TableMaster.GetColumnKey( viewColumn.DataColumnID );
      List<string> ownedColumns = TableColumnNames.InventorBOMProperties;
      if ( ownedColumns.Exists( property => string.Compare( property, columnKey ) == 0 ) )
        return true;
      return false;
    }

    /// <summary>
    /// Sets the given value as an override onto the cell at the given row and col ID
    /// </summary>
    /// <param name="rowID">Row ID</param>
    /// <param name="colID">Col ID</param>
    /// <param name="value">New override value</param>
    public void SetCellValue( int rowID, int colID, object value )
    {
      // For Inventor BOM property columns, and for cells of user-created rows or columns, the
      // value is kept as text in mOverrides. Other Inventor columns set the override on the first
      // property set, in the first referenced definition, that holds the key. DWF parts-only
      // tables set it on every referenced instance, or in mOverrides when the row references none.
      // Master-backed cells of other table types, including DWFStructured, are neither stored nor
      // recorded.
      ViewRow viewRow = GetRow( rowID,true );
      ViewColumn viewColumn = GetColumn( colID );
      DataRow dataRow = viewRow.DataRow;

      // Only master-backed columns, with a data column ID of 0 or more, take this branch.
      if ( dataRow != null && viewColumn.DataColumnID >= 0 ) {

        bool isInventorList = (TableMaster.TableType == TableType.InventorList ||
          TableMaster.TableType == TableType.InventorStructured || TableMaster.TableType == TableType.InventorStructuredFirstLevelOnly);

        if ( isInventorList && IsBOMPropertyColumn( colID ) ) {
          ComponentDefinition compDef = null;
          List<ComponentDefinition> arCompDefs = dataRow.GetReferencedComponentDefinitions();
          compDef = arCompDefs[0];
          object origValue = null;
          string key = rowID.ToString() + "_" + colID.ToString();


          // A null value deletes the override, and a non-null value is stored through ToString, so
          // the integer 3 becomes "3". The previous text, or null, becomes the old value in the
          // change record.
          if ( mOverrides.ContainsKey( key ) ) {
            origValue = mOverrides[key];
            if ( value != null )
              mOverrides[key] = value.ToString();
            else
              mOverrides.Remove( key );
          }
          else if ( value != null )
            mOverrides.Add( key, value.ToString() );

          PropertyChangeData changeData = new PropertyChangeData( this, rowID, colID, compDef, null, GetColumnName( colID ), value, origValue );
          mPropertyChangeData.Add( changeData );
          return;
        }


        // The master's column key for this cell is the property key searched for in property sets.
        string tmPropertyKey = TableMaster.GetColumnKey( viewColumn.DataColumnID );

        if ( isInventorList ) {
          ComponentDefinition compDef = null;
          List<ComponentDefinition> arCompDefs = dataRow.GetReferencedComponentDefinitions();
          compDef = arCompDefs[0];

          // Only the first property set holding the key is changed, and a change is recorded only
          // when such a set is found.
          foreach ( PropertySet set in compDef.PropertySets ) {
            if ( set.Properties.ContainsKey( tmPropertyKey ) ) {
              Property prop = set.Properties[tmPropertyKey];
              object origValue = prop.OverrideValue;
              prop.OverrideValue = value;

              PropertyChangeData changeData = new PropertyChangeData( this, rowID, colID, compDef, null, GetColumnName( colID ), value, origValue );
              mPropertyChangeData.Add( changeData );

              break;
            }
          }
        }
        else if ( TableMaster.TableType == TableType.DWFPartsOnly ) {
          List<ComponentInstance> arCompInstances = dataRow.GetReferencedComponentInstances();
          // A DWF row with no referenced instances keeps the value locally, in the same way as a
          // user-created cell.
          if ( arCompInstances.Count == 0 ) {
            object origValue = null;
            string key = rowID.ToString() + "_" + colID.ToString();
            if ( mOverrides.ContainsKey( key ) ) {
              origValue = mOverrides[key];
              if ( value != null )
                mOverrides[key] = value.ToString();
              else
                mOverrides.Remove( key );
            }
            else if ( value != null )
              mOverrides.Add( key, value.ToString() );

            PropertyChangeData changeData = new PropertyChangeData( this, rowID, colID, null, null, GetColumnName( colID ), value, origValue );
            mPropertyChangeData.Add( changeData );
          }
          else {
            // Each instance holding the key records its own change, with the instance attached
            // instead of a definition.
            foreach ( ComponentInstance compInst in arCompInstances ) {
              foreach ( PropertySet set in compInst.PropertySets ) {
                if ( set.Properties.ContainsKey( tmPropertyKey ) ) {
                  Property prop = set.Properties[tmPropertyKey];
                  object origValue = prop.OverrideValue;
                  prop.OverrideValue = value;

                  PropertyChangeData changeData = new PropertyChangeData( this, rowID, colID, null, compInst, GetColumnName( colID ), value, origValue );
                  mPropertyChangeData.Add( changeData );

                  break;
                }
              }
            }
          }

        }
      }
      else {
        // Cells of user-created rows or columns always keep their value in mOverrides.
        object origValue = null;
        string key = rowID.ToString() + "_" + colID.ToString();
        if ( mOverrides.ContainsKey( key ) ) {
          origValue = mOverrides[key];
          if ( value != null )
            mOverrides[key] = value.ToString();
          else
            mOverrides.Remove( key );
        }
        else if ( value != null )
          mOverrides.Add( key, value.ToString() );


        PropertyChangeData changeData = new PropertyChangeData( this, rowID, colID, null, null, GetColumnName( colID ), value, origValue );
        mPropertyChangeData.Add( changeData );
      }
    }

    /// <summary>
    /// Saves all first-level rows and all columns as comma-separated text.
    /// </summary>
    /// <param name="savePath"></param>
    public bool SaveFullTable( string savePath )
    {
      // Returns false only when the file can't be created. The header lists every column's display
      // name in list order, followed by one line per first-level row; child rows are not written.
      // Values are written unquoted, and a null value leaves an empty field.
      FileInfo saveHandle = new FileInfo( savePath );
      StreamWriter writer = null;
      try {
        writer = saveHandle.CreateText();
      }
      catch ( Exception ) {
        return false;
      }

      //save header
      int count = 0;
      foreach ( ViewColumn col in mColumns ) {
        writer.Write( col.DisplayName );
        // The last column ends the line instead of adding a comma, so three columns write A,B,C
        // and then a newline.
        if ( count == mColumns.Count - 1 )
          writer.Write( writer.NewLine );
        else
          writer.Write( "," );
        count++;
      }

      for ( int i = 0; i < mRows.Count; i++ ) {
        for ( int j = 0; j < mColumns.Count; j++ ) {
          ViewRow row = mRows[i];
          ViewColumn col = mColumns[j];
          string val = GetCellValue( row.RowID, col.ColumnID );
          writer.Write( val );
          if ( j == mColumns.Count - 1 )
            writer.Write( writer.NewLine );
          else
            writer.Write( "," );

        }
      }
      // Closing flushes the buffered text to the file.
      writer.Close();
      return true;
    }

    /// <summary>
    /// Saves the visible rows and columns.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="visibleRows"></param>
    /// <param name="visibleColumns"></param>
    /// <returns></returns>
    public bool SaveCurrentView( StreamWriter writer,
                                IEnumerable<ViewRow> visibleRows,
                                Dictionary<ViewColumn, int> visibleColumns )
    {
      // Any null argument returns false. The caller owns the writer, which is left open.
      if ( writer == null || visibleRows == null || visibleColumns == null ) {
        return false;
      }

      // Sort the visible columns.
      var visibleSortedColumns = from keyValuePair in visibleColumns
                                 orderby keyValuePair.Value ascending
                                 select keyValuePair;

      //save header
      int count = 0;
      // Columns are written in ascending order of their dictionary value. The query is deferred,
      // so each Count() call and each row's loop sorts the dictionary again.
      foreach ( var kv in visibleSortedColumns ) {
        var key = kv.Key;
        writer.Write( key.DisplayName );
        if ( count == visibleSortedColumns.Count() - 1 )
          writer.Write( writer.NewLine );
        else
          writer.Write( "," );
        count++;
      }

      // Write the table content.
      foreach ( ViewRow visibleRow in visibleRows ) {
        // Rows are written in the order the caller supplies them, including any child rows it
        // passes.
        int innerCount = 0;
        foreach ( var kv in visibleSortedColumns ) {

          var key = kv.Key;

          writer.Write( GetCellValue( visibleRow.RowID, key.ColumnID ) );
          // The line ends against the dictionary's count, which matches the sorted count because
          // the query doesn't filter.
          if ( innerCount == visibleColumns.Count() - 1 )
            writer.Write( writer.NewLine );
          else
            writer.Write( "," );

          innerCount++;
        }
      }
      return true;
    }

    /// <summary>
    /// Gets the associated ViewRow in FirstLevelRows. If not found, then search rows recursively.
    /// </summary>
    /// <param name="associatedComponentDef"></param>
    /// <returns></returns>
    public ViewRow GetRow( ComponentDefinition associatedComponentDef )
    {
      // A null definition yields null. Each first-level row that has a master row is tested
      // against the definitions it references, then its descendants through GetChildRow. A
      // first-level row without a master row is skipped together with its children.
      if ( associatedComponentDef == null )
        return null;
      List<ComponentDefinition> arCompDefs = null;
      ViewRow retVal = null;

      foreach ( ViewRow viewRow in FirstLevelRows ) {
        if ( viewRow.DataRow != null ) {
          arCompDefs = viewRow.DataRow.GetReferencedComponentDefinitions();
          // Matching uses Equals, so it depends on ComponentDefinition's equality.
          if ( arCompDefs.Exists( componentDef => componentDef.Equals( associatedComponentDef ) ) ) {
            retVal = viewRow;
            break;
          }
          else {
            ViewRow vrChild = viewRow.GetChildRow( associatedComponentDef );
            if ( vrChild != null ) {
              retVal = vrChild;
              break;
            }
          }
        }
      }
      return retVal;
    }
    /// <summary>
    /// Gets the associated ViewRow in FirstLevelRows. If not found, then search rows recursively
    /// </summary>
    /// <param name="associatedComponentInst"></param>
    /// <returns></returns>
    public ViewRow GetRow( ComponentInstance associatedComponentInst )
    {
      // Runs the same search by component instance, starting from mRows, which is the same list
      // FirstLevelRows returns.
      if ( associatedComponentInst == null )
        return null;
      List<ComponentInstance> arCompInsts = null;
      ViewRow retVal = null;

      foreach ( ViewRow viewRow in mRows ) {
        if ( viewRow.DataRow != null ) {
          arCompInsts = viewRow.DataRow.GetReferencedComponentInstances();
          if ( arCompInsts.Exists( componentInst => componentInst.Equals( associatedComponentInst ) ) ) {
            retVal = viewRow;
            break;
          }
          else {
            ViewRow vrChild = viewRow.GetChildRow( associatedComponentInst );
            if ( vrChild != null ) {
              retVal = vrChild;
              break;
            }
          }
        }
      }
      return retVal;
    }
    public ViewRow GetRow( int rowID, bool searchDescendant = true )
    {
      //search first level rows, then search children rows
      ViewRow retVal = null;
      // Each first-level row is tested, then its subtree, before moving on to the next one, so the
      // first match in depth-first order wins. With searchDescendant false, only first-level rows
      // are compared.
      foreach ( ViewRow viewRow in FirstLevelRows ) {
        if ( viewRow.RowID == rowID ) {
          retVal = viewRow;
          break;
        }
        if ( searchDescendant ) {
          ViewRow vr = viewRow.GetChildRow( rowID, searchDescendant );
          if ( vr != null ) {
            retVal = vr;
            break;
          }
        }
      }
      return retVal;
    }
    public ViewRow GetRow( DataRow dr, bool searchDescendant = true )
    {
      //search first level rows, then search children rows
      ViewRow retVal = null;
      // Matches the master row by reference. A null dr matches the first row with no master row,
      // such as a user-created row.
      foreach ( ViewRow viewRow in FirstLevelRows ) {
        if ( viewRow.DataRow == dr ) {
          retVal = viewRow;
          break;
        }
        if ( searchDescendant ) {
          ViewRow vr = viewRow.GetChildRow( dr, searchDescendant );
          if ( vr != null ) {
            retVal = vr;
            break;
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// Returns all the selected rows, and their children
    /// </summary>
    /// <param name="selectedRowIDs"></param>
    /// <returns></returns>
    public List<ViewRow> GetSelectedRowsInFlatList( List<int> selectedRowIDs )
    {
      // Null input gives null. Unknown IDs are skipped and duplicate IDs appear twice. The result
      // holds exactly the rows named by the IDs, in the given order; a child is included only when
      // its own ID is listed.
      if ( selectedRowIDs == null )
        return null;
      List<ViewRow> returnViewRows = new List<ViewRow>();
      foreach ( int viewRowID in selectedRowIDs ) {
        ViewRow viewRow = GetRow( viewRowID,true );
        if ( viewRow != null )
          returnViewRows.Add( viewRow );

      }
      return returnViewRows;
    }

    /// <summary>
    /// Resolves the stored handle on each access.
    /// </summary>
    public Document Document { get { return mDocument.Target; } }

    /// <summary>
    /// Returns the static ApplicationInstance, which is the same object for every view.
    /// </summary>
    public Application Application { get { return Application.ApplicationInstance; } }

    public IEnumerable<ColumnChangeData> ColumnChangeData { get { return mColumnChangeData; } }

    public ViewColumn ThumbnailColumn
    {
      get
      {
        // Returns the first column named Preview, as created by BuildViewColumns, and throws
        // InvalidOperationException when no such column exists.
        foreach ( ViewColumn viewColumn in mColumns ) {
          if ( viewColumn.Name == "Preview" ) {
            return viewColumn;
          }
        }

        throw new InvalidOperationException();
      }
    }
  }
}
