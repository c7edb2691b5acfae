/*
 * Defines a view command identified by the standard toolbar name whose own execution does nothing;
 * it only reports that it is not exclusive.
 */
#region Using directives

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandViewStandardToolBar Class

    internal class CommandViewStandardToolBar : Command
    {
        #region Public Methods

        public CommandViewStandardToolBar(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Members
        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewStandardToolBar;
            }
        }

        /// <summary>
        /// The body is empty, so running the command changes no state in this class.
        /// </summary>
        protected override void OnExecute()
        {
        }

        /// <summary>
        /// True if this command should be ungrouped from other adjacent commands in the container.
        /// </summary>
        public override bool IsExclusive() { return false; }
        #endregion
    }

    #endregion
}
