/*
 * Flips which side each selected section plane keeps. Planes count when they are selected
 * directly, or when the disc of a plane being edited is selected, and each plane is flipped once
 * even if it is selected both ways. All flips share one transaction and the document is redrawn
 * afterwards.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    /// <summary>
    /// Turns the kept side of the selected section planes over, as one undoable step. A plane
    /// being edited is selected through its disc.
    /// </summary>
    class CommandFlipSectionPlane : CommandForModel
    {
        public CommandFlipSectionPlane(Application application)
            : base(application)
        {
            UserName = Statics.FlipSectionPlaneCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandFlipSectionPlane; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            // The whole selection is scanned on each query of Enabled, so the command is enabled
            // only while at least one plane can be found.
            get { return base.Enabled && SelectedPlanes().Count > 0; }
        }

        private List<SectionPlane> SelectedPlanes()
        {
            List<SectionPlane> planes = new List<SectionPlane>();
            if (null == ModelDocument || null == ModelDocument.SelectionSet)
                return planes;
            foreach (PathedObject pathedObject in ModelDocument.SelectionSet)
            {
                SectionPlane plane = pathedObject.Object as SectionPlane;
                SectionPlaneModifierComponent component = pathedObject.Object as SectionPlaneModifierComponent;
                // A disc component is resolved to its plane only when its modifier is a
                // section-plane disc.
                if (null == plane && null != component && component.ModelModifier is SectionPlaneModifier)
                    plane = ((SectionPlaneModifier)component.ModelModifier).SectionPlane;
                // A plane selected together with its own disc appears once in the list, so it is
                // flipped once and not flipped back.
                if (null != plane && !planes.Contains(plane))
                    planes.Add(plane);
            }
            return planes;
        }

        protected override void OnExecute()
        {
            List<SectionPlane> planes = SelectedPlanes();
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (planes.Count == 0 || null == document)
                return;
            // All toggles sit in one transaction, so a single undo restores every plane at once.
            document.BeginTransaction(this, true);
            foreach (SectionPlane plane in planes)
            {
                plane.Flipped = !plane.Flipped;
            }
            document.EndTransaction();
            // The document is redrawn after the transaction has closed.
            ModelDocument.Draw();
        }
    }
}
