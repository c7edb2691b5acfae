using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application; 

namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// Toggle display of axes grid command.
    /// </summary>
    internal class CommandViewAxes : Autodesk.Catalyst.UI.Common.Commands.Base.CommandForModel
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">ths application</param>
        public CommandViewAxes(Application application)
            : base(application)
            {
            }

        /// <summary>
        /// Gets the unique identifier of the command.
        /// </summary>
        public override string UniqueIdentifier
            {
            get
                {
                return Names.Commands.CommandViewAxes;
                }
            }

        /// <summary>
        /// the command has been executed.
        /// </summary>
        protected override void OnExecute()
            {
            ModelDocument modelDocument = this.ModelDocument;
            // Only a 3D sheet has a grid here. On any other sheet the toggle is skipped, but the
            // document is still redrawn.
            ModelSheet3D modelSheet = modelDocument.ActiveModelSheet as ModelSheet3D;
            if (null != modelSheet)
                {
                Grid grid = modelSheet.ActiveGrid;
                // Flips the flag, so running the command twice restores the original state.
                grid.Axis = !grid.Axis;
                }
            
            // Redraws unconditionally so the grid change appears immediately.
            modelDocument.Draw();
            }

        /// <summary>
        /// Is the command exclusive?
        /// </summary>
        /// <returns>whether this is exclusive</returns>
        public override bool IsExclusive()
            {
            // Not exclusive, so toggling the axes does not take over from the command that is
            // running.
            return false;
            }
        }
    }
