//////////////////////////////////////////////////////////////////////
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Components.Framework.Services;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.Tools
{
    /// <summary>
    /// Section command with a unique identifier but an empty execute, so running it has no effect.
    /// </summary>
    internal class CommandSection : Command
    {
        #region Public Methods

        /// <summary>
        /// The constructor only passes the application to the base Command. The class declares no
        /// fields of its own.
        /// </summary>
        public CommandSection(Application application)
            : base(application)
        {
        }

        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                // The identifier is read from the shared Names.Commands table rather than written
                // as a literal, so it matches other uses of the same name.
                return Names.Commands.CommandSection;
            }
        }

        #endregion

        /// <summary>
        /// The override has an empty body. The base Command's handling around OnExecute still
        /// applies, but this class adds no action of its own when the command runs.
        /// </summary>
        protected override void OnExecute()
        {
        }

    }
}
