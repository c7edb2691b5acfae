#region Using directives


using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.Base
{
    /// <summary>
    /// Command for modeling interactor.
    /// </summary>
    public abstract class CommandForModelingInteractor : CommandForModelInteractor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandForModelingInteractor"/> class.
        /// </summary>
        /// <param name="application">Application.</param>
        /// <param name="parent">Parent.</param>
        /// <param name="command">Command.</param>
        public CommandForModelingInteractor(Application application, ModelDocument parent, CommandForModeling command)
            : base(application, parent, command)
        {
        }
    }
}
