/*
 * Toggles the grid of the active 3D model sheet and keeps the command's pressed state in step with
 * the grid's visibility. The private Grid property resolves the grid through
 * ModelDocument.ActiveModelSheet. It yields null when there is no document or the sheet is not 3D,
 * and then both OnExecute and OnUpdateUI do nothing.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// Provides functionality for the CommandViewGrid.
    /// </summary>
    internal class CommandViewGrid : CommandForModel
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">An instance of the application.</param>
        public CommandViewGrid(Application application) :
            base(application)
            {
            }

        private Grid Grid
            {
            get
                {
                // Returns null at the first missing link, so callers only need one null check.
                if (ModelDocument == null)
                    {
                    return null;
                    }
                ModelSheet3D sheet3D = ModelDocument.ActiveModelSheet as ModelSheet3D;
                if (sheet3D == null)
                    {
                    return null;
                    }
                return sheet3D.ActiveGrid;
                }
            }
        
        public override string UniqueIdentifier
            {
            get { return Names.Commands.CommandViewGrid; }
            }
        
        protected override void OnExecute()
            {
            Grid grid = Grid;
            if (grid != null)
                {
                grid.Visible = !grid.Visible;
                // The axis is set to the grid's new visibility: showing the grid turns the axis
                // on, and hiding it turns the axis off.
                grid.Axis = grid.Visible;
                // The active document is redrawn only when a grid was actually toggled.
                Application.ActiveDocument.Draw();
                }
            }

        /// <returns>True if clearing; false if toggling.</returns>
        public override bool IsExclusive()
            {
            return false;
            }

        public override void OnUpdateUI()
            {
            base.OnUpdateUI();
            Grid grid = Grid;
            if (grid != null)
                {
                // With no grid, Pressed keeps its earlier value.
                Pressed = (grid.Visible);
                }
            }
        }
    }
