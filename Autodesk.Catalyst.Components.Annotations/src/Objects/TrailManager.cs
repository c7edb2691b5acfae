namespace Autodesk.Catalyst.Components.Annotations.Objects
{
  using Autodesk.Catalyst.Components.Annotations.Transactions;
  using Autodesk.Catalyst.Components.Core.Utility;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Model.Events;
  using Autodesk.Catalyst.Components.Model.Objects;

  /// <summary>
  /// Trail manager performs global Trail configuration
  /// </summary>
  public class TrailManager
  {
    /// <summary>
    /// static instance
    /// </summary>
    private static TrailManager mInstance = null;

    /// <summary>
    /// True if it should have a halo around the text, thus masking lines behind the text.
    /// </summary>
    private bool mHalo = false;

    /// <summary>
    /// If trail can contain up to 2 internal bends automatically
    /// </summary>
    private bool mAutoElbow = true;

    /// <summary>
    /// at which distance is the haloGap set
    /// </summary>
    private float mHaloGap = 1.0f;

    /// <summary>
    /// Constructor
    /// </summary>
    public TrailManager()
    {
    }

    /// <summary>
    /// Returns the singleton instance of trail manager
    /// </summary>
    public static TrailManager Instance
    {
      get
      {
        // Created on first use without a lock; the public constructor also allows instances other
        // than this one.
        if (TrailManager.mInstance == null)
        {
          TrailManager.mInstance = new TrailManager();
        }

        return TrailManager.mInstance;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether trail can have maximum 2 elbows
    /// automatically
    /// </summary>
    public bool AutoElbow
    {
      get
      {
        return this.mAutoElbow;
      }

      set
      {
        this.mAutoElbow = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether trail should have Halo
    /// When true, the leader should have a halo so that lines behind the
    /// text string are not visible.
    /// </summary>
    public bool Halo
    {
      get
      {
        return this.mHalo;
      }

      set
      {
        this.mHalo = value;
      }
    }

    /// <summary>
    /// Gets or sets the distance multilpier for halo
    /// Defines the distance multilpier.
    /// </summary>
    public float HaloGap
    {
      get
      {
        return this.mHaloGap;
      }

      set
      {
        this.mHaloGap = value;
      }
    }

    /// <summary>
    /// Advises for notification
    /// </summary>
    public void Advise()
    {
      // Make leader move notifications to us.
      ComponentInstanceEvents componentInstanceEvents = Framework.Objects.Application.ApplicationInstance.EventManager["Catalyst-Events-ComponentInstance"] as ComponentInstanceEvents;
      // Calling this more than once subscribes the handler again, so one event would then create
      // and check trails several times.
      componentInstanceEvents.OnComponentInstanceEventTrailVisibilityInitialValue += this.componentInstanceEvents_OnComponentInstanceTrailVisibilityInitialValue;
    }

    /// <summary>
    /// Event handler for component events
    /// </summary>
    /// <param name="context">an object of type PathedComponentInstanceEventContext</param>
    private void componentInstanceEvents_OnComponentInstanceTrailVisibilityInitialValue(PathedComponentInstanceEventContext context)
    {
      // Create an object for the trail.
      Document document = Application.ApplicationInstance.ActiveDocument;

      // The cast result is used without a null check, so an active sheet that is not a
      // ModelSheet3D will throw here.
      ModelSheet3D modelSheet = document.ActiveSheet as ModelSheet3D;
      ComponentDefinition activeModel = modelSheet.Model.ComponentDefinition;

      // Don't create a leader if there is already one for this reference.
      // The reference is: leader on component instance(s) with given path.   
      bool bFound = false;
      PathedObject myPathedComponentInstance = null;
      if (context.Path != null)
      {
        // With no path the instance is matched against trails whose path is null, so unpathed and
        // pathed instances get separate trails.
        myPathedComponentInstance = context.Path.ConvertToType<PathedObject, object, object>(modelSheet);
      }

      foreach (Annotation an in activeModel.Annotations)
      {
        if (an is TrailAnnotation)
        {
          TrailAnnotation theTrail = an as TrailAnnotation;
          // A trail counts as existing only when both the instance and its path match, so the same
          // part reached by two paths gets two trails.
          if (theTrail.TargetComponentInstance == context.Instance)
          {
            if (theTrail.PathTargetComponentInstance == myPathedComponentInstance)
            {
              bFound = true;
              break;
            }
          }
        }
      }

      // A new trail is added only when no matching one was found, so repeated events for one
      // instance do not stack trails.
      if (!bFound == true)
      {
        // Create it.
        PathedObject thePath = context.Path;
        TrailAnnotation newTrail = new TrailAnnotation(activeModel, thePath);

        // The trail is added to the model before the transaction is recorded, so the transaction
        // describes an add that has already happened.
        activeModel.Annotations.Add(newTrail);

        // Now give full notice of this creation that other's might need to hook this new TrailAnnotation 
        // in the way they expect.
        TransactionManager transactionManager = Application.ApplicationInstance.TransactionManager;
        // A transaction is recorded only inside a multi-step operation; otherwise the trail is
        // added without an undo entry.
        bool creatingTransaction = transactionManager.IsMultiTransaction();
        if (creatingTransaction)
        {
          // For undo/redo.  
          TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(transactionManager, activeModel.Annotations, newTrail);
          transactionManager.StartTransaction(document, transaction);
          transaction.Commit();
        }
      }
    }
  }
}
