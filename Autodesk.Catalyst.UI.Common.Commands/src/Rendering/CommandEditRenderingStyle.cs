/*
 * Base class for commands that edit the rendering style of selected component instances.
 * GetPathedComponentInstances turns the selection into a list of pathed instances; with nothing
 * selected, it uses the active 3D sheet's model instance instead. Enabled accepts the command only
 * when the first instance in that list resolves to an application or custom style. Derived
 * commands call the protected OnExecute with an operation type and the initial and final style
 * handles. It suspends drawing, opens a multi-transaction through BeginTransaction, and commits it
 * at once through EndTransaction.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using Autodesk.Catalyst.Components.Controls.Objects;
  using Autodesk.Catalyst.Components.Core.Utility;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Model.Objects;
  using Autodesk.Catalyst.Components.Model.Settings;
  using Autodesk.Catalyst.UI.Common.Commands.Base;
  using Autodesk.Catalyst.UI.Controls.Dialog;
  using Autodesk.Catalyst.UI.Controls.Utility;

  /// <summary>
  /// Represents the base command used to edit a rendering style
  /// </summary>
  public class CommandEditRenderingStyle : CommandForModel
  {
    #region Fields

    /// <summary>
    /// These three fields are set by BeginTransaction and cleared by EndTransaction; a non-null
    /// mTransaction means a multi-transaction is open.
    /// </summary>
    TransactionForRenderingStyle mTransaction;
    Autodesk.Catalyst.Components.Framework.Transactions.TransactionForSnapshot mTransactionForSnapshot;
    Autodesk.Catalyst.Components.Framework.Transactions.TransactionForTraitSystemState mTransactionForTraitSystemState;

    #endregion

    //
    // events
    #region Events

    public static event EventHandler RenderingStyleEditingHandler;
    #endregion

    //
    // constructor
    #region Constructors

    public CommandEditRenderingStyle(Autodesk.Catalyst.Components.Framework.Objects.Application app)
      : base(app)
    {
    }
    #endregion

    //
    // properties
    #region UniqueIdentifier

    public override string UniqueIdentifier
    {
      get 
      { 
        // This is an empty identifier; CommandEditSelectedStyle overrides it with its own.
        return String.Empty;
      }
    }
    #endregion

    #region IsSelectionUsed

    public override bool IsSelectionUsed()
    {
      return true;
    }
    #endregion

    //
    // methods
    #region GetPathedComponentInstances

    protected List<PathedObject> GetPathedComponentInstances()
    {
      List<PathedObject> ret = new List<PathedObject>();

      if (null == this.ModelDocument)
      {
        // With no model document, the result is null rather than an empty list, so callers check
        // both for null and for Count.
        return null;
      }

      // The instance is added only if the active sheet is a ModelSheet3D with a model and a
      // component instance; otherwise the list stays empty.
      if (this.ModelDocument.SelectionSet.Count == 0)
      {
        // if nothing is selected, use the active model sheet
        ModelSheet3D aSheetModel3D = this.ModelDocument.ActiveSheet as ModelSheet3D;
        if (null != aSheetModel3D && null != aSheetModel3D.Model && null != aSheetModel3D.Model.ComponentInstance)
        {
          ret.Add(new PathedObject(aSheetModel3D.Model.ComponentInstance));
        }
      }
      else if (1 == this.ModelDocument.SelectionSet.Count &&
               this.ModelDocument.SelectionSet[0].Object is ComponentInstance)
      {
        // A single selected component instance is returned as it is, without any check of its
        // style.
        ret.Add(this.ModelDocument.SelectionSet[0]);
      }
      else if (1 < this.ModelDocument.SelectionSet.Count)
      {
        // With several items selected, the first must be a component instance with a defined
        // rendering style, or the whole result is null.
        ComponentInstance componentInstance = this.ModelDocument.SelectionSet[0].Object as ComponentInstance;
        if (null == componentInstance)
        {
          return null;
        }

        RenderingStyleHandle styleHandle = componentInstance.GetTraitValue(ComponentInstanceTraitName.RenderingStyle, this.ModelDocument.SelectionSet[0])
                                      as RenderingStyleHandle;
        if (null == styleHandle || StyleClassification.NotDefined == styleHandle.Classification)
        {
          return null;
        }

        RenderingStyle firstStyle = styleHandle.Style;
        ret.Add(this.ModelDocument.SelectionSet[0]);

        // Later items are kept only if their style identifier equals the first item's; an item
        // with a different or undefined style is skipped, but an item that is not a component
        // instance makes the result null. Example: instances A (style S), B (style T), C (style S)
        // give [A, C].
        for (int i = 1; i < this.ModelDocument.SelectionSet.Count; i++)
        {
          componentInstance = this.ModelDocument.SelectionSet[i].Object as ComponentInstance;
          if (null != componentInstance)
          {
            styleHandle = componentInstance.GetTraitValue(ComponentInstanceTraitName.RenderingStyle, this.ModelDocument.SelectionSet[i])
                     as RenderingStyleHandle;
            if (null != styleHandle && StyleClassification.NotDefined != styleHandle.Classification && styleHandle.Style.UniqueIdentifier == firstStyle.UniqueIdentifier)
            {
              ret.Add(this.ModelDocument.SelectionSet[i]);
            }
          }
          else
          {
            return null;
          }
        }
      }

      // A single selected item that is not a component instance matches no branch and yields an
      // empty list.
      return ret;
    }
    #endregion
    #region FireEditStyleEvent

    public void FireEditStyleEvent()
    {
      if (null != RenderingStyleEditingHandler)
      {
        // The event is static, so its handlers are raised by every instance of this class and its
        // subclasses; the event args are null.
        RenderingStyleEditingHandler(this, null);
      }
    }
    #endregion

    //
    // overrides
    #region Enabled

    public override bool Enabled
    {
      get
      {
        bool ret = false;

        if (base.Enabled)
        {
          List<PathedObject> instList = this.GetPathedComponentInstances();
          if (null != instList && 0 < instList.Count)
          {
            RenderingStyleHandle handle =
              (instList[0].Object as ComponentInstance).GetTraitValue(ComponentInstanceTraitName.RenderingStyle, instList[0]) 
              as RenderingStyleHandle;
            if (null != handle)
            {
              // a defined handle with a single reference resolves to the referenced handle
              if (handle.Classification == StyleClassification.Defined && handle.RefHandles.Count == 1)
              {
                handle = handle.RefHandles.First();
              }
              
              // Only application and custom styles enable the command; a not-defined style, or a
              // defined style with zero or several references, leaves it disabled.
              if (handle.Classification == StyleClassification.Application ||
                  handle.Classification == StyleClassification.Custom)
              {   
                ret = true;
              }
            }
          }
        }
        
        return ret;
      }
    }
    #endregion

    //
    // methods
    #region GetRenderingSettings

    protected RenderingStyleSettings GetRenderingSettings()
    {
      return RenderingStyleSettings.GetFor(this.Application.ActiveDocument);
    }
    #endregion
    #region BeginTransaction

    void BeginTransaction(RenderingStyleOperationType operType,
                          RenderingStyleHandle initial, 
                          RenderingStyleHandle final)
    {
      // begin transaction
      // set the name of the command
      // adds the operation

      RibbonControlMenuItem item = this.ExecuteContext as RibbonControlMenuItem;
      // When the command is run from a ribbon menu item, that item's text becomes the user name
      // passed to StartMultiTransaction.
      if (null != item)
      {
        this.UserName = item.Text;
      }

      // A call made while a transaction is still pending does nothing, so the first initial and
      // final handles are kept.
      if (null == this.mTransaction)
      {
        TransactionManager tranmanager = this.Application.TransactionManager;
        tranmanager.StartMultiTransaction(this.ModelDocument, this.UserName);

        this.mTransaction = new TransactionForRenderingStyle(operType, initial, final, tranmanager, this.ModelDocument);

        Autodesk.Catalyst.Components.Interfaces.Traits.TraitSystem activeTraitSystem =
            this.ModelDocument.ActiveSheet.TraitSystem;

        if (null != activeTraitSystem)
        {
          this.mTransactionForTraitSystemState =
              new Components.Framework.Transactions.TransactionForTraitSystemState(
                  tranmanager, this.ModelDocument, activeTraitSystem);

          // The active trait layer is cast with as, so the snapshot passed to the snapshot
          // transaction is null when that layer is not a Snapshot.
          Snapshot activeSnapshot = activeTraitSystem.ActiveTraitLayer as Snapshot;
          this.mTransactionForSnapshot = new Autodesk.Catalyst.Components.Framework.Transactions.TransactionForSnapshot(tranmanager, activeSnapshot);
        }
      }
    }
    #endregion
    #region EndTransaction

    void EndTransaction()
    {
      // end transaction
      // commit the transaction and raise the event

      if (null != this.mTransaction)
      {
       // The trait-system and snapshot commits run only when the active sheet has a trait system,
       // the same condition under which BeginTransaction created their transaction objects.
       Autodesk.Catalyst.Components.Interfaces.Traits.TraitSystem activeTraitSystem =
            this.ModelDocument.ActiveSheet.TraitSystem;

        TransactionManager tranmanager = this.Application.TransactionManager;
        // Each transaction object is passed to StartTransaction just before its Commit, inside the
        // multi-transaction that EndMultiTransaction closes below.
        tranmanager.StartTransaction(this.ModelDocument, this.mTransaction);

        this.mTransaction.Commit();

        if (null != activeTraitSystem)
        {
          tranmanager.StartTransaction(this.ModelDocument, this.mTransactionForTraitSystemState);
          this.mTransactionForTraitSystemState.Commit();

          Snapshot activeSnapshot = activeTraitSystem.ActiveTraitLayer as Snapshot;
          if (null != activeSnapshot)
          {
            activeSnapshot.PrepareSavedSnapshot();
          }

          tranmanager.StartTransaction(this.ModelDocument, this.mTransactionForSnapshot);
          this.mTransactionForSnapshot.Commit();
        }

        tranmanager.EndMultiTransaction();

        // Clearing the fields lets the next BeginTransaction open a new multi-transaction.
        this.mTransaction = null;
        this.mTransactionForSnapshot = null;
        this.mTransactionForTraitSystemState = null;
      }
    }
    #endregion

    //
    // methods
    protected void OnExecute(RenderingStyleOperationType operaType, 
                             RenderingStyleHandle initial, 
                             RenderingStyleHandle final)
    {
      // suspend the draw
      // create a transaction
      // end the transaction
      // resume the draw

      this.ModelDocument.DrawSuspend();

      // Begin and end run back to back, so the whole edit is recorded as one multi-transaction
      // while drawing is suspended.
      this.BeginTransaction(operaType, initial, final);

      this.EndTransaction();

      this.ModelDocument.DrawResume(true);
    }
    #region Commonly Used Color Dialog for use in Rendering Style Dialogs

    public static ColorDialog SharedColorDialog
    {
      get
      {
        // The dialog is created on first access and then reused by every caller, so settings made
        // in one style dialog, such as custom colors, carry over to the next.
        if (null == CommandEditRenderingStyle.mColorDialog)
        {
          CommandEditRenderingStyle.mColorDialog = new ColorDialog();
          CommandEditRenderingStyle.mColorDialog.AllowFullOpen = true;
          CommandEditRenderingStyle.mColorDialog.AnyColor = true;
          CommandEditRenderingStyle.mColorDialog.SolidColorOnly = false;
        }

        return CommandEditRenderingStyle.mColorDialog;
      }
    }
    private static ColorDialog mColorDialog = null;
    #endregion
  }
}
