using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    /// <summary>
    /// Sets the hatching of the section caps of the parts a section plane cuts: the parts picked
    /// while the command runs take the style chosen on the ribbon tab or the canvas panel, and
    /// Done keeps the changes as one undoable step, Cancel drops them.
    /// </summary>
    class CommandHatchingStyle : CommandForModel
    {
        public CommandHatchingStyle(Application application)
            : base(application)
        {
            UserName = Statics.RibbonButtonHatchingStyle;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandHatchingStyle; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Enabled while some section plane cuts the model.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                    return false;
                Autodesk.Catalyst.Components.Model.Objects.SectionPlanes sectionPlanes = SectionPlaneUtility.GetSectionPlanes(Application);
                if (null == sectionPlanes)
                    return false;
                foreach (SectionGroup group in sectionPlanes)
                {
                    if (group.Visibility && group.Count > 0)
                        return true;
                }
                return false;
            }
        }

        protected override void OnExecute()
        {
            new CommandHatchingStyleInteractor(Application, ModelDocument, this).Begin();
        }
    }
}
