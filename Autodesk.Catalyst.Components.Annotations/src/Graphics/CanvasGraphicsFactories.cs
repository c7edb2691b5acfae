/*
 * Turns table display nodes into scene groups. A row group attaches one child per cell, a column
 * group attaches its title text block, and a cell group attaches its representor's display node. A
 * preview image representor gets a placed group holding an image sprite. Each factory casts the
 * request's object to the type it draws and leaves request.Result unset when the cast fails.
 * Column and cell factories copy Visible onto the group both at creation and on each update, so
 * changing visibility needs only an update, not a rebuild.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// Draws a row of a table: its cells.
    /// </summary>
    public class CanvasRowGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly CanvasRowGraphicsFactory Instance = new CanvasRowGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            CanvasRow row = request.DisplayNode.Object as CanvasRow;
            if (row == null)
                return;
            Group group = new Group(row._StorageProvider);
            // UserData links the scene group back to the row object it was built from.
            group.UserData = row;
            // Cells are attached in the order row.Cells yields them.
            foreach (CanvasCell cell in row.Cells)
                AttachChild(group, cell);
            request.Result = group;
        }

        /// <summary>
        /// Attaching and detaching child nodes are handled by the base class helpers.
        /// </summary>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ProcessAttach(request);
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ProcessDetach(request);
        }
    }

    /// <summary>
    /// Draws the header of a column: its title, shown while the column is visible.
    /// </summary>
    public class CanvasColumnGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly CanvasColumnGraphicsFactory Instance = new CanvasColumnGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            CanvasColumn column = request.DisplayNode.Object as CanvasColumn;
            if (column == null)
                return;
            Group group = new Group(column._StorageProvider);
            group.UserData = column;
            // A hidden column still gets its group and title, only with visibility off, so showing
            // it later needs no rebuild.
            group.Attributes.SetVisibility(column.Visible);
            AttachChild(group, column.TextBlock);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            Group group = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            CanvasColumn column = request.DisplayNode.Object as CanvasColumn;
            // Visibility is refreshed only when both the group and the column are found; the base
            // update runs either way.
            if (group != null && column != null)
                group.Attributes.SetVisibility(column.Visible);
            base.OnUpdate(request);
        }
    }

    /// <summary>
    /// Draws a cell of a table: what its representor shows, while its column is visible.
    /// </summary>
    public class CanvasCellGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly CanvasCellGraphicsFactory Instance = new CanvasCellGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            CanvasCell cell = request.DisplayNode.Object as CanvasCell;
            if (cell == null)
                return;
            Group group = new Group(cell._StorageProvider);
            group.UserData = cell;
            group.Attributes.SetVisibility(cell.Visible);
            // A cell without a representor, or whose representor has no display node yet, gets an
            // empty group.
            if (cell.Representor != null && cell.Representor.DisplayNode != null)
                AttachChild(group, cell.Representor.DisplayNode);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            Group group = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            CanvasCell cell = request.DisplayNode.Object as CanvasCell;
            if (group != null && cell != null)
                group.Attributes.SetVisibility(cell.Visible);
            base.OnUpdate(request);
        }
    }
}

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// Draws the picture of a cell of a visual parts list.
    /// </summary>
    public class PreviewImageGraphicsFactory : BaseGraphicsFactory
    {
        public static readonly PreviewImageGraphicsFactory Instance = new PreviewImageGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            CanvasCellPreviewDetailViewRepresentor representor = request.DisplayNode.Object as CanvasCellPreviewDetailViewRepresentor;
            if (representor == null)
                return;
            // The group is translated to the representor's x and y with z fixed at 0, so the
            // picture lies in the canvas plane.
            Group group = ProfileGraphics.CreatePlacedGroup(representor._StorageProvider, representor,
                new Core.Math.Point3d(representor.Position.x, representor.Position.y, 0));
            // Without a preview image the placed group is still returned, just with nothing in it.
            if (representor.PreviewImage != null)
                group.AddNode(new Instance(new Display.Geometry.ImageSprite(representor._StorageProvider, representor.PreviewImage)));
            request.Result = group;
        }
    }
}
