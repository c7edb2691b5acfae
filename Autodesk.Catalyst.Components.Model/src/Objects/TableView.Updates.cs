/*
 * Brackets a batch of table edits. BeginUpdate empties the pending change lists and raises the
 * collecting flag. EndUpdate lowers the flag and raises one table-view event for each non-empty
 * list, marking the document dirty when cells changed. Removed rows are announced before they are
 * dropped, and their overrides become change records.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Utils;

namespace Autodesk.Catalyst.Components.Model.Objects
{
  public partial class TableView
  {
    public void BeginUpdate()
    {
      mPropertyChangeData.Clear();
      mbStartCollectingData = true;
      mColumnChangeData.Clear();
      mAddedRows.Clear();
      mRemovedRows.Clear();
    }

    /// <summary>
    /// Events fire in a fixed order: cell edits, column renames, added rows, removed rows. No list
    /// is cleared here, so each keeps its contents until the next BeginUpdate.
    /// </summary>
    public void EndUpdate()
    {
      mbStartCollectingData = false;
      if ( mPropertyChangeData.Count > 0 ) {
        Document.Dirty();
        TableViewEventsContext preContext = new TableViewEventsContext( Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance, this, Document, this, mPropertyChangeData, Interfaces.Framework.Events.EventContextTiming.After );
        PlugInImplementation.PlugIn.gTableViewEvents.FireTableViewCellsEditting( preContext );
      }

      if ( mColumnChangeData.Count > 0 ) {
        TableViewEventsContext context = new TableViewEventsContext( Application, this, Document, this, mColumnChangeData, Interfaces.Framework.Events.EventContextTiming.After );
        PlugInImplementation.PlugIn.gTableViewEvents.FireTableViewColumnsUpdated( context );
      }
      if ( mAddedRows.Count > 0 ) {
        TableViewEventsContext context = new TableViewEventsContext( Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance, this, Document, this, mAddedRows, Interfaces.Framework.Events.EventContextTiming.After );
        PlugInImplementation.PlugIn.gTableViewEvents.FireTableViewRowsAdded( context );

      }
      if ( mRemovedRows.Count > 0 ) {
        TableViewEventsContext context = new TableViewEventsContext( Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance, this, Document, this, mRemovedRows, Interfaces.Framework.Events.EventContextTiming.Before );
        PlugInImplementation.PlugIn.gTableViewEvents.FireTableViewRowsDeleted( context );
        // Each override keyed "rowID_colID" (for example "4_7" for row 4 and column 7) becomes a
        // change record with a null new value and is then erased. These records are added after
        // the cell edit event has fired, so they surface only through ActivePropertyChangeData.
        // Only first-level rows leave mRows here.
        foreach ( ViewRow row in mRemovedRows ) {
          foreach ( ViewColumn col in Columns ) {
            int columnID = col.ColumnID;
            string key = row.RowID.ToString() + "_" + columnID.ToString();
            if ( mOverrides.ContainsKey( key ) ) {
              PropertyChangeData changeData = new PropertyChangeData( this, row.RowID, columnID, null, null, GetColumnName( columnID ), null, mOverrides[key] );
              mPropertyChangeData.Add( changeData );
              mOverrides.Remove( key );
            }

          }
          mRows.Remove( row );
        }
      }
    }

    public IEnumerable<PropertyChangeData> ActivePropertyChangeData { get { return mPropertyChangeData; } }
  }
}
