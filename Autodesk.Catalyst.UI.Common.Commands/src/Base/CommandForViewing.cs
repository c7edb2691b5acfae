/*
 * Base class for viewing commands that act on the active camera of the model document's active
 * model sheet. It reports itself as neither exclusive nor interrupting. It brackets camera work in
 * two pairs: a transition with a change nested inside it, and an operation through
 * IOperationWrapper. Each begin method has a matching end method that callers pair with it. When
 * the sheet has no active camera, every one of these methods does nothing.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Base
{
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Interfaces.Names;
  using Autodesk.Catalyst.Components.Model.Messages;
  using Autodesk.Catalyst.Components.Model.Objects;

  public abstract class CommandForViewing : CommandForModel, IOperationWrapper
  {
    //
    // constructor
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandForViewing"/> class using the specified application.
    /// </summary>
    /// <param name="application">The application.</param>
    public CommandForViewing(Components.Framework.Objects.Application application)
      : base(application)
    {
    }
    #endregion

    //
    // overrides
    #region IsExclusive

    public override bool IsExclusive()
    {
      return false;
    }
    #endregion
    #region IsInterrupting
    public override bool IsInterrupting()
    {
      return false;
    }
    #endregion

    //
    // methods
    #region BeginCameraTransition

    internal void BeginCameraTransition()
    {
      Camera camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;

      if (null != camera)
      {
        camera.BeginTransition(this);
        // The change opens inside the transition, and EndCameraTransition closes them in reverse
        // order: the change first, then the transition.
        camera.BeginChange(true);
      }
    }
    #endregion
    #region EndCameraTransition

    internal void EndCameraTransition()
    {
      Camera camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;

      if (null != camera)
      {
        camera.EndChange();
        camera.EndTransition();
      }
    }
    #endregion

    public override bool IsSelectOtherGlyphAllowed
    {
      get
      {
        // we do not want to change the pivot point while in
        // the middle of viewing
        return false;
      }
    }

    #region IOperationWrapper Members

    public void BeginOperation()
    {
      // The camera is read from the active sheet on each call rather than stored, so
      // BeginOperation and EndOperation act on whichever camera is active at that moment.
      Camera camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;

      if (null != camera)
      {
        camera.BeginOperation();
      }
    }

    public void EndOperation()
    {
      Camera camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;

      if (null != camera)
      {
        camera.EndOperation();
      }
    }
    #endregion
  }
}
