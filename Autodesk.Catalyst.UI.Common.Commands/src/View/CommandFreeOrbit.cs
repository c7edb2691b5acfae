/*
 * Switches the view to free orbit. Executing starts a CommandConstrainedOrbitInteractor with false
 * as its last argument, refreshes the navigation bar command's UI, and stores this command's
 * identifier as the 3D sheet's orbit type. mIsActivate links OnExecute to the next OnUpdateUI.
 * Only the update after an execution finds the orbit split button, selects this command's entry in
 * it and re-registers F4 for the orbit command, and every update then clears the flag. The command
 * is enabled only when the base allows it and the active sheet is a ModelSheet3D.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// The command to set drag motions to orbit in arcs around the seleced center of rotation.
    /// </summary>
    internal class CommandFreeOrbit : CommandForViewing
        {
        /// <summary>
        /// Set by OnExecute and cleared at the end of every OnUpdateUI, so the split-button sync
        /// below runs once per execution.
        /// </summary>
        private bool mIsActivate = false;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">An instance of the application.</param>
        public CommandFreeOrbit(Application application) :
            base(application)
            {
            }

        /// <summary>
        /// The unique identifier of this command.
        /// </summary>
        public override string UniqueIdentifier
            {
            get 
                { 
                return Names.Commands.CommandOrientOrbit; 
                }
            }

        protected override void OnExecute()
            {
          
            CommandConstrainedOrbitInteractor interactor = new CommandConstrainedOrbitInteractor(
                Application, ModelDocument, this, false);
            interactor.Begin();
            mIsActivate = true;
            // ContainsKey is checked first, so the lookup is never attempted for a navigation bar
            // command that is not registered.
            if (Application.CommandManager.Commands.ContainsKey(Names.Commands.CommandACNavigationBar))
                {
                 Command cmdNavBar = Application.CommandManager.Commands[Names.Commands.CommandACNavigationBar];
                if (cmdNavBar != null)
                    {
                    cmdNavBar.OnUpdateUI();
                    }
                }
            // The orbit type is stored only when the active sheet is 3D; for any other sheet this
            // step is skipped.
            ModelSheet3D sheet= ModelDocument.ActiveSheet as ModelSheet3D;
            if (null != sheet)
                {
                // Stores the same identifier used for the split button lookup and the F4
                // assignment below.
                sheet.OrbitType = this.UniqueIdentifier;
                }
            }

        /// <summary>
        /// Provides the state of the command.
        /// </summary>
        /// <returns>True if toggling; false if clearing.</returns>
        public override bool IsExclusive()
            {
            return false;
            }
        /// <summary>
        /// The display name of the command.
        /// </summary>
        public override string Description
            {
            get
                {
                return Resources.CommandOrbitDescription;
                }
            }

        public override void OnUpdateUI()
            {
            base.OnUpdateUI();
            RibbonControlSplitButton rButton = null;
            // Both ribbon contexts are checked in turn. If both are registered, the second lookup
            // wins and rButton refers to that context's split button.
            if (mIsActivate == true && Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Novastar.UI.Commands"))
            {
                ControlContext context = Application.ControlManager.ControlContexts["Autodesk.Catalyst.Novastar.UI.Commands"];
                rButton = context.ControlDefinitions.RibbonControls[Names.Commands.CommandOrientOrbit] as RibbonControlSplitButton;
            }
            if (mIsActivate == true && Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Freeway.UI.Commands"))
                {
                ControlContext context = Application.ControlManager.ControlContexts["Autodesk.Catalyst.Freeway.UI.Commands"];
                rButton = context.ControlDefinitions.RibbonControls[Names.Commands.CommandOrientOrbit] as RibbonControlSplitButton;
                }
            if (rButton != null)
                {
                // Finds the split-button entry whose handler is this command and makes its index
                // current.
                for (int i = 0; i < rButton.Items.Count; i++)
                    {
                    if ((rButton.Items[i] as RibbonControlButton).Handler == this)
                        {
                        rButton.CurrentIndex = i;
                        // F4 is rebound only if it is already assigned. The old entry is removed
                        // first because its key is still present, then a Shared assignment to the
                        // orbit command is added. If F4 is unassigned, no assignment is created.
                        if (Application.HotKeyManager.HotKeyAssignments.ContainsKey(Keys.F4))
                            {
                            Application.HotKeyManager.HotKeyAssignments.Remove(Keys.F4);
                            Application.HotKeyManager.HotKeyAssignments.Add(
                                Keys.F4, new HotKeyAssignment(Names.Commands.CommandOrientOrbit, Keys.F4, HotKeyMode.Shared));
                            }
                        // Stops at the first matching entry.
                        break;
                        }
                    }
                }
            // Cleared whether or not a button was found, so later updates leave the button and F4
            // alone until the next execution.
            mIsActivate = false;
            }


        public override bool Enabled
            {
            get
                {
                // Any missing link (no document, no active sheet, a sheet that is not 3D) or a
                // disabled base makes the command disabled.
                if (base.Enabled && ModelDocument != null && ModelDocument.ActiveSheet != null && ModelDocument.ActiveSheet as ModelSheet3D != null)
                    {
                    return true;
                    }
                return false;
                }
            }
    }
}
