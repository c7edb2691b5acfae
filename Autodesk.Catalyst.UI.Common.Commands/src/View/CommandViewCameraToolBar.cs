using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// Provides functionality for the CommandViewCameraToolBar.
    /// </summary>
    internal class CommandViewCameraToolBar : Command
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">An instance of the application.</param>
        public CommandViewCameraToolBar(Application application) :
            base(application)
            {
            }

        public override string UniqueIdentifier
            {
            get { return Names.Commands.CommandViewCameraToolBar; }
            }

        /// <summary>
        /// Executing has no effect. The command still supplies its identifier and reports itself as
        /// non-exclusive.
        /// </summary>
        protected override void OnExecute()
            {
            }
        
        /// <returns>True if clearing; false if toggling.</returns>
        public override bool IsExclusive()
            {
            return false;
            }
        }
    }
