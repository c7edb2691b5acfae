/*
 * Switches the display to wireframe by passing the Wireframe display option to SetDisplay, which
 * comes from CommandDisplayBase; identification is the only other thing this class adds.
 */
#region Using directives

using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;

using ModelSheet3D = Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;
#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandRenderingWireframe: CommandDisplayBase
    {
        #region Command Members
	
        public CommandRenderingWireframe(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandRenderingWireframe;
            }
        }
        

        protected override void OnExecute()
        {
            ModelSheet3D.DisplayOptions displayOptions = ModelSheet3D.DisplayOptions.Wireframe;
            // SetDisplay applies the chosen option, and this command does nothing before or after
            // it.
            SetDisplay(displayOptions);
        }
        #endregion
    }
}
