/*
 * Creates a rendering style from scratch. EditStyleForm is opened with no existing style; if the
 * user confirms and the form produced a style, that style is wrapped in a RenderingStyleHandle
 * classified as a Style and passed to the base class's OnExecute as a New operation with no prior
 * handle.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Controls.Utility;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class CommandCreateNewStyle : CommandEditRenderingStyle
    {
        public CommandCreateNewStyle(Components.Framework.Objects.Application app) : base(app)
        {
        }

        protected override void OnExecute()
        {
            var styleForm = new EditStyleForm(null /* rendering style */, ModelDocument, SharedColorDialog);

            if (styleForm.ShowDialog(Application.MDIParent.Window) == DialogResult.OK && styleForm.Style != null)
            {
                RenderingStyleHandle renderingStyleHandle = new RenderingStyleHandle(styleForm.Style);
                renderingStyleHandle.Classification = StyleClassification.Style;
                OnExecute(RenderingStyleOperationType.New, null, renderingStyleHandle);
            }
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandCreateNewStyle; }
        }

        /// <summary>
        /// The empty override means the base class's UI update logic does not run for this command.
        /// </summary>
        public override void OnUpdateUI()
        {
        }
    }
}
