/*
 * Switches the active 3D sheet to shaded-with-edges display through the base class's SetDisplay,
 * which also redraws. Its identifier is also the key under which CommandDisplayBase looks up the
 * display split button in the Freeway context, and its fallback key per sheet.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Model.Objects;

    internal class CommandRenderingShadedWithEdges : CommandDisplayBase
    {
        public CommandRenderingShadedWithEdges(Application application) : base(application)
        {
        }

        #region Properties

        public override string UniqueIdentifier
        {
            get { return global::Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRenderingShadedWithEdges; }
        }

        #endregion Properties

        #region Implementation

        protected override void OnExecute()
        {
            SetDisplay(ModelSheet3D.DisplayOptions.ShadedWithEdges);
        }

        #endregion
    }
}
