/*
 * Switches the 3D sheet display to wireframe with model edges. Executing the command passes
 * WireframeModelEdges to SetDisplay, which it inherits from CommandDisplayBase, and the command is
 * identified by its own entry in Names.Commands.
 */
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application; 


namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// Wireframe with model edges.
    /// </summary>
    class CommandRenderingWireframeModelEdges : CommandDisplayBase
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">the application</param>
        public CommandRenderingWireframeModelEdges(Application application)
            : base(application)
            {
            }

        /// <summary>
        /// Unique Identifier.
        /// </summary>
        public override string UniqueIdentifier
            {
            get
                {
                return Names.Commands.CommandRenderingWireframeModelEdges;
                }
            }

        /// <summary>
        /// The command has been executed.
        /// </summary>
        protected override void OnExecute()
            {
            // How the option is applied and redrawn is left to SetDisplay; this override only
            // chooses which display option to use.
            this.SetDisplay(ModelSheet3D.DisplayOptions.WireframeModelEdges);
            }
        }
    }
