/*
 * Builds and refreshes scene graphics for a CanvasRows object: OnCreate wraps each child row's
 * graphics in one Group tagged with the rows object, and OnUpdate passes a child-originated update
 * on to every row's own graphics factory. Attach, detach and dirty requests go to the base class's
 * handling, and delete does nothing. A single shared instance is handed out by Instance.
 */
namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
  using Autodesk.Catalyst.Components.Annotations.Objects;
  using Autodesk.Catalyst.Components.Core.Utility;
  using Autodesk.Catalyst.Components.Display.Scene;
  using Autodesk.Catalyst.Components.Interfaces.Display;
  using Autodesk.Catalyst.Components.Model.Graphics;

  using System;

  /// <summary>
  /// Graphics factory for table annotation
  /// </summary>
  public class CanvasRowsGraphicsFactory : BaseGraphicsFactory
  {
    /// <summary>
    /// Instance of this singleton class.
    /// </summary>
    private static CanvasRowsGraphicsFactory mInstance;

    /// <summary>
    /// Gets the singleton instance of this class.
    /// </summary>
    public static CanvasRowsGraphicsFactory Instance
    {
      get
      {
        // The instance is created on first access and the same one is returned afterwards.
        if (mInstance == null)
        {
          mInstance = new CanvasRowsGraphicsFactory();
        }

        return mInstance;
      }
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="CanvasRowsGraphicsFactory"/> class from being created.
    /// </summary>
    protected CanvasRowsGraphicsFactory()
    {
    }

    /// <inheritdoc />
    protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
    {
      base.ProcessAttach(request);
    }

    /// <inheritdoc />
    protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
    {
      // Any other object type leaves request.Result unset, so no graphics are produced.
      CanvasRows canvasRows = request.DisplayNode.Object as CanvasRows;
      if (canvasRows == null)
      {
        // Just return with no changes.
        return;
      }

      // The group shares the storage provider of the rows object it represents.
      Group group = new Group(canvasRows._StorageProvider);

      // Make the node graphics.
      foreach (CanvasRow child in canvasRows.Children)
      {
        // Rows are attached in the order Children enumerates them.
        this.AttachChild(group, child);
      }

      // The group keeps a reference back to the rows object that produced it.
      group.UserData = canvasRows;
      request.Result = group;
    }

    /// <inheritdoc />
    protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
    {
      NodePath nodePath = null;
      // The cast yields null when the node found for the request is not a Group, which ends the
      // update below.
      Group group = this.GetNodeAndPathFromRequest(request, out nodePath) as Group;

      CanvasRows canvasRows = request.DisplayNode.Object as CanvasRows;
      if (group == null || canvasRows == null)
      {
        return;
      }

      // Only UPDATE_FROM_CHILD is handled; any other flag leaves the graphics unchanged.
      switch (request.Flags)
      {
        case UpdateFlags.UPDATE_FROM_CHILD:
          // Update all canvas rows
          foreach (CanvasRow child in canvasRows.Children)
          {
            // Each row is wrapped so its own factory receives a request addressed to that row.
            TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(child);
            DisplayNodeGraphicsFactoryUpdateRequest updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(parent, UpdateFlags.UPDATE_FROM_CHILD);
            // The group itself is not changed here; each row's factory refreshes its own graphics.
            parent.Object.GraphicsFactory.Update(updateRequest);
          }

          break;
      }
    }

    /// <inheritdoc />
    protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
    {
    }

    /// <inheritdoc />
    protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
    {
      base.ProcessDetach(request);
    }

    /// <inheritdoc />
    protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
    {
      base.ProcessDirty(request);
    }
  }
}
