/*
 * Runs when a ribbon control tied to a section group is activated. It clears the document's
 * current selection and then hands the group to an interactor, which lets the user choose which
 * component instances the group should include. The command itself saves nothing: the interactor
 * writes the new contents when it commits.
 */
#region

using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Controls.Objects;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    public class CommandSectionGroupRedefineComponents : CommandRedefineSavedSelection
    {
        public CommandSectionGroupRedefineComponents(Application app)
            : base(app)
        {
        }

        public override string UniqueIdentifier
        {
            // The identifier comes from the plug-in's shared globals, so it must stay in step with
            // the entry used for the ribbon button.
            get { return Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandSectionGroupRedefineComponents; }
        }

        protected override void OnExecute()
        {
            // Find the RibbonControl component that triggered the execution.

            var ribbonControl = ExecuteContext as RibbonControl;
            // Any other execute context does nothing at all, and the selection is left as it was.
            if (null != ribbonControl && ribbonControl.Tag is SectionGroup)
            {
                // Clear the current selection in the document.

                if (null != ModelDocument && null != ModelDocument.SelectionSet)
                {
                    // The selection is cleared before the interactor is created, so Begin starts
                    // from an empty document selection.
                    ModelDocument.SelectionSet.Clear();
                }

                // Create an interactor to redefine the components of the section group.
                var sectionGroup = ribbonControl.Tag as SectionGroup;
                var ci = new CommandSectionGroupRedefineComponentsInteractor(Application, ModelDocument, this, sectionGroup);
                // The command returns right after Begin. The interactor's CommitTransactions
                // override records the result later.
                ci.Begin();
            }
        }
    }
}
