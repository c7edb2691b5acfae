/*
 * Starts a constrained orbit interaction on the active model document and keeps the ribbon in step
 * with it. OnExecute begins a CommandConstrainedOrbitInteractor, passing true as its last
 * argument, and records this command's identifier as the OrbitType of a 3D sheet. While such an
 * interactor is active and constrained, OnUpdateUI selects this command's entry in the orbit split
 * button and rebinds F4 to it. The command is non-exclusive and is enabled only when the active
 * sheet is a ModelSheet3D.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandConstrainedOrbit : CommandForViewing
    {
        public CommandConstrainedOrbit(Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandConstrainedOrbit;
            }
        }

        protected override void OnExecute()
        {
            var interactorOrbitCamera = new CommandConstrainedOrbitInteractor(Application, ModelDocument, this, true);
            interactorOrbitCamera.Begin();
            // Sheets that are not ModelSheet3D keep their OrbitType unchanged.
            var modelSheet3D = ModelDocument.ActiveSheet as ModelSheet3D;
            if (modelSheet3D != null)
            {
                modelSheet3D.OrbitType = UniqueIdentifier;
            }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            if (ModelDocument == null || ModelDocument.Interactors == null || ModelDocument.Interactors.ActiveInteractor == null)
                return;

            var activeInteractor = ModelDocument.Interactors.ActiveInteractor as CommandConstrainedOrbitInteractor;
            // The ribbon is synced only for a constrained interactor of this type; any other
            // active interactor leaves it untouched.
            if (activeInteractor == null || !activeInteractor.IsConstrained)
                return;

            RibbonControlSplitButton ribbonControl = null;
            // The split button is looked up in the first of two named control contexts that is
            // registered; if neither is present, nothing on the ribbon changes.
            if (Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Novastar.UI.Commands"))
            {
                var context = Application.ControlManager.ControlContexts["Autodesk.Catalyst.Novastar.UI.Commands"];
                ribbonControl = context.ControlDefinitions.RibbonControls[Names.Commands.CommandOrientOrbit] as RibbonControlSplitButton;
            }
            else if (Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Freeway.UI.Commands"))
            {
                var context = Application.ControlManager.ControlContexts["Autodesk.Catalyst.Freeway.UI.Commands"];
                ribbonControl = context.ControlDefinitions.RibbonControls[Names.Commands.CommandOrientOrbit] as RibbonControlSplitButton;
            }

            if (ribbonControl != null)
            {
                // Items are scanned in order, and the first whose Handler is this command instance
                // becomes the split button's CurrentIndex; the loop stops at that match.
                for (int i = 0; i < ribbonControl.Items.Count; i++)
                {
                    var listItem = ribbonControl.Items[i] as RibbonControlButton;
                    if (listItem.Handler == this)
                    {
                        ribbonControl.CurrentIndex = i;
                        // F4 is rebound only when it already has an assignment: the existing entry
                        // is removed and replaced by one that points at this command with the
                        // default hot-key mode.
                        if (Application.HotKeyManager.HotKeyAssignments.ContainsKey(Keys.F4))
                        {
                            Application.HotKeyManager.HotKeyAssignments.Remove(Keys.F4);
                            Application.HotKeyManager.HotKeyAssignments.Add(Keys.F4, new HotKeyAssignment(Names.Commands.CommandConstrainedOrbit, Keys.F4, default(HotKeyMode)));
                        }
                        break;
                    }
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                if (!base.Enabled || ModelDocument == null || ModelDocument.ActiveSheet == null
                    || !(ModelDocument.ActiveSheet is ModelSheet3D))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
