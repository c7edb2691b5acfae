using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.Windows
    {
    /// <summary>
    /// Cascade windows command.
    /// </summary>
    internal class CommandCascade : Command
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCascade" /> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandCascade(Application application) : base(application)
            {
            }
        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        public override string UniqueIdentifier
            {
            get
                {
                return Names.Commands.CommandCascade;
                }
            }

        /// <summary>
        /// Gets if this is enabled.
        /// </summary>
        public override bool Enabled
            {
            get
                {
                // A null active document fails the "is" test, so the command is disabled when no
                // document is open as well as for non-model documents.
                return base.Enabled && this.Application.ActiveDocument is ModelDocument;
                }
            }

        /// <summary>
        /// The command has been executed.
        /// </summary>
        protected override void OnExecute()
            {
            // Arranges every child of the MDI parent, although the enabled check looks only at the
            // active document.
            this.Application.MDIParent.ArrangeChildren(MdiLayout.Cascade); 
            }
        }
    }
