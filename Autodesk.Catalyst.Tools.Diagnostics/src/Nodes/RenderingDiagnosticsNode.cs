/*
 * Rendering diagnostics: a reload lists the active display system's id along with orbit and pick
 * statistics. Two context operations toggle the display of retained renders and open a realistic
 * render options window. GetOperations extends the base list, and each callback reads application
 * state at the moment it runs.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    using System;
    using System.Collections.Generic;

    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Names;

    using Autodesk.Catalyst.Tools.Diagnostics.UI;

    public class RenderingDiagnosticsNode : DiagnosticsNode
    {
        /// <summary>
        /// The form is created on first use and then kept. Later requests show the same form again,
        /// with its document reassigned each time so it follows the current model document.
        /// </summary>
        private RealisticRenderOptionsForm mOptionsForm;

        public RenderingDiagnosticsNode()
            : base("Rendering")
        {
        }

        public override void LoadChildren()
        {
            this.Nodes.Clear();

            // A label-only node whose text is the active display system's UID.
            this.Nodes.Add(new DiagnosticsNode(Components.Display.PlugIn.Factory.Instance.ActiveSystemUID));
            this.Nodes.Add(new OrbitStatisticsDiagnosticsNode("Orbit Statistics", false));
            // Same statistics node type as above; only the label and the true flag differ.
            this.Nodes.Add(new OrbitStatisticsDiagnosticsNode("Degrade Orbit Statistics", true));
            this.Nodes.Add(new PickStatisticsDiagnosticsNode());
        }

        public override void GetOperations(List<DiagnosticNodeOperation> operations)
        {
            base.GetOperations(operations);

            DiagnosticNodeOperation op;

            op = new DiagnosticNodeOperation();
            op.DisplayText = "Toggle Retained Render Display";
            op.Callback = this.OnToggleRetainedDisplay;
            operations.Add(op);

            op = new DiagnosticNodeOperation();
            op.DisplayText = "Show Realistic Render Options";
            op.Callback = this.OnShowRealistic;
            operations.Add(op);
        }

        private void OnToggleRetainedDisplay(object sender, EventArgs ctx)
        {
            // Acts only when the display settings entry is the display plug-in's Settings type.
            // Otherwise the click does nothing and writes no line.
            if (Application.Settings[Components.Interfaces.Names.Settings.DisplaySettings.UniqueIdentifier] is Components.Display.PlugIn.Settings)
            {
                Components.Display.PlugIn.Settings displaySetting = Application.Settings[Components.Interfaces.Names.Settings.DisplaySettings.UniqueIdentifier] as Components.Display.PlugIn.Settings;
                displaySetting.HideRetainedRenders = !displaySetting.HideRetainedRenders;
                // Reports the new visible state, which is the inverse of HideRetainedRenders:
                // after hiding, it prints False.
                this.WriteDiagnosticLine("Display Retained Set to: " + !displaySetting.HideRetainedRenders);
            }
        }

        private void OnShowRealistic(object sender, EventArgs ctx)
        {
            if (this.mOptionsForm == null)
            {
                this.mOptionsForm = new RealisticRenderOptionsForm();
            }

            this.mOptionsForm.ActiveDocument = this.ModelDocument;
            this.mOptionsForm.Show(this.Application.MDIParent.Window);
        }
    }
}
