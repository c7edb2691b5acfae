/*
 * Responds to a vertical-alignment choice in a ribbon combo box by regenerating the graphics of
 * the selected callouts. OnExecute proceeds only when the chosen item's Tag holds a
 * VerticalAlignment, and here the tag acts only as a gate. Each selected Callout gets a
 * style-changed update request sent to its graphics factory, and the document is then redrawn
 * once.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    class CommandVerticalAlignment : CommandForModel
    {
        public CommandVerticalAlignment(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandVerticalAlignment; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
        }

        protected override void OnExecute()
        {
            RibbonControlComboBoxItem item = ExecuteContext as RibbonControlComboBoxItem;

            if (item != null && item.Tag != null)
            {
                // The as-cast to a nullable yields null when Tag holds any other type, which stops
                // the command.
                VerticalAlignment? verAlignment = item.Tag as VerticalAlignment?;

                if (verAlignment != null)
                {

                    // Objects other than callouts in the active document's selection are ignored.
                    foreach (var selected in Application.ActiveDocument.SelectionSet)
                    {
                        // create the graphics update request for the callout
                        Callout c = selected.Object as Callout;
                        if (c != null)
                        {
                            // StyleChanged asks the callout's graphics factory to rebuild for a
                            // style change rather than a geometry change.
                            UpdateFlags flags = UpdateFlags.StyleChanged;
                            TypedPathedObject<IDisplayNode, IDisplayNode> typedDisplayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(c);

                            DisplayNodeGraphicsFactoryUpdateRequest displayNodeGraphicsFactoryUpdateRequest =
                            new DisplayNodeGraphicsFactoryUpdateRequest(typedDisplayNode, flags);
                            typedDisplayNode.Object.GraphicsFactory.Update(displayNodeGraphicsFactoryUpdateRequest);
                        }
                    }
                    // Redraws once after all requests, even if no callout was selected.
                    Application.ActiveDocument.Draw();
                }
            }
        }
    }
}
