#region Using directives

using Autodesk.Catalyst.Components.Framework.Objects;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.Base
{
    /// <summary>
    /// Command for modeling.
    /// </summary>
    public abstract class CommandForModeling : CommandForModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandForModeling"/> class.
        /// </summary>
        /// <param name="application">Application.</param>
        public CommandForModeling(Application application)
            : base(application)
        {
        }
    }
}
