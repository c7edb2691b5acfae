/*
 * Works out which section group to edit and opens the matching editor for it. The command looks
 * for the group first on the ribbon control that runs it, then in the selection, and is enabled
 * only when a group is found. A united group of exactly two planes goes to the cross-section
 * interactor. Any other group gets one disc per plane: picking a disc hands over to the
 * single-plane editor, and picking a face moves the first plane. CommandCreateSectionPlaneForGroup
 * reuses the same lookup to choose the group that receives a new plane.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using Components = Autodesk.Catalyst.Components;

    /// <summary>
    /// Edits the section group that is selected or that the ribbon control carries: a
    /// three-quarter section with its handles, any other group by its planes.
    /// </summary>
    class CommandEditSectionGroup : CommandForModel
    {
        public CommandEditSectionGroup(Application application)
            : base(application)
        {
            UserName = Statics.EditSectionGroupCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandEditSectionGroup; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool Enabled
        {
            // SectionGroupOf runs on every query of Enabled, so the command greys out as soon as
            // neither the ribbon control nor the selection holds a group.
            get { return base.Enabled && null != SectionGroupOf(ExecuteContext, ModelDocument); }
        }

        /// <summary>
        /// The group carried by the ribbon control that runs the command, else the first one
        /// selected.
        /// </summary>
        internal static SectionGroup SectionGroupOf(object executeContext, ModelDocument document)
        {
            // The ribbon control's tag takes precedence, so a control tied to one group edits that
            // group whatever is selected.
            RibbonControl control = executeContext as RibbonControl;
            if (null != control && control.Tag is SectionGroup)
                return (SectionGroup)control.Tag;
            // With no document or no selection set there is nothing to search, and the result is
            // null rather than an exception.
            if (null == document || null == document.SelectionSet)
                return null;
            // Only the first group in selection order counts; later selected groups are ignored.
            foreach (PathedObject pathedObject in document.SelectionSet)
            {
                if (pathedObject.Object is SectionGroup)
                    return (SectionGroup)pathedObject.Object;
            }
            return null;
        }

        protected override void OnExecute()
        {
            SectionGroup group = SectionGroupOf(ExecuteContext, ModelDocument);
            // The group can be gone between the Enabled check and execution, so a missing group
            // just ends the command.
            if (null == group)
                return;
            // Only a united group with exactly two planes counts as a three-quarter section; a
            // united group of three planes, or a non-united pair, is edited plane by plane.
            if (group.United && group.Count == 2)
                new CommandEditCrossSectionGroupInteractor(Application, ModelDocument, this, group).Begin();
            else
                new CommandEditSectionGroupInteractor(Application, ModelDocument, this, group).Begin();
        }
    }

    /// <summary>
    /// Shows the discs of a group's planes: a picked face redefines the first plane of the group
    /// (one undoable step); a picked disc edits that plane.
    /// </summary>
    class CommandEditSectionGroupInteractor : CommandPickFacesInteractor
    {
        private SectionGroup mGroup;
        /// <summary>
        /// Holds the discs this interactor created, so that only they are removed on end and only
        /// they count as its own when picked.
        /// </summary>
        private List<SectionPlaneModifier> mModifiers = new List<SectionPlaneModifier>();

        public CommandEditSectionGroupInteractor(Application application, ModelDocument document, CommandForModel command, SectionGroup group)
            : base(application, document, command)
        {
            mGroup = group;
        }

        public SectionGroup SectionGroup
        {
            get { return mGroup; }
        }

        public override SupportUIInteract UIInteract
        {
            get { return SupportUIInteract.Done; }
        }

        protected override string Prompt
        {
            get { return Properties.Resources.CommandEditSectionGroupStatusBarText; }
        }

        public override void OnBegin()
        {
            // Every disc in the group gets the same scene-based radius, so all planes draw at a
            // consistent size.
            double radius = CommandEditSectionPlaneInteractor.SceneRadius(ModelDocument);
            foreach (SectionPlane plane in mGroup)
            {
                SectionPlaneModifier modifier = new SectionPlaneModifier(ModelDocument, plane, radius);
                mModifiers.Add(modifier);
                // Each disc goes both into the local list and into the document's modifiers before
                // base.OnBegin, so the discs are already visible and pickable when face picking
                // starts.
                ModelDocument.Modifiers.Add(modifier);
            }
            base.OnBegin();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            // The base interactor ends first; the discs are then taken out of the document, and
            // the list is cleared so that a later OnBegin starts from an empty list.
            base.OnEnd(reason);
            foreach (SectionPlaneModifier modifier in mModifiers)
            {
                ModelDocument.Modifiers.Remove(modifier);
            }
            mModifiers.Clear();
        }

        protected override void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // The picked object counts only if it is a disc component; any other pick, or a
            // missing selection, leaves component null.
            SectionPlaneModifierComponent component = null != context.Selection && null != context.Selection.PathedObject
                ? context.Selection.PathedObject.Object as SectionPlaneModifierComponent : null;
            SectionPlaneModifier modifier = null != component ? component.ModelModifier as SectionPlaneModifier : null;
            // Discs that belong to another interactor are passed to the base handling like any
            // other pick, not opened for editing.
            if (null != modifier && mModifiers.Contains(modifier))
            {
                new CommandEditSectionPlaneInteractor(Application, ModelDocument, (CommandForModel)Command, modifier.SectionPlane, modifier).Begin();
                return;
            }
            base.selectionEvents_OnSelectionEventSelect(context);
        }

        protected override void OnFacePicked(Point3d position, Vector3d normal)
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            // Without an illustration document no transaction can be opened, and with no discs
            // there is no plane to move, so the pick is ignored.
            if (null == document || 0 == mModifiers.Count)
                return;
            // A picked face always redefines the first plane of the group, whichever disc was last
            // touched.
            SectionPlaneModifier modifier = mModifiers[0];
            // Position and normal change inside one transaction, so a single undo restores both.
            document.BeginTransaction(Command, true);
            modifier.SectionPlane.Position = position;
            modifier.SectionPlane.Normal = normal;
            document.EndTransaction();
            // The disc's plane is refreshed after the transaction from the same position and
            // normal, so it matches the stored plane.
            modifier.Plane = new Plane(position, normal);
            modifier.UpdateGraphics();
            // Snapshots that depend on this group are gathered and refreshed after the plane has
            // moved.
            SectionPlaneUtility.UpdateSnapshots(SectionPlaneUtility.CollectSnapshots(mGroup, ModelDocument));
        }
    }

    /// <summary>
    /// Adds a new plane, facing the front through the centre of the scene, to the group that is
    /// selected or that the ribbon control carries.
    /// </summary>
    class CommandCreateSectionPlaneForGroup : CommandCreateSectionPlane
    {
        public CommandCreateSectionPlaneForGroup(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateSectionPlaneForGroup; }
        }

        public override bool Enabled
        {
            // Like the edit command, this command stays disabled unless SectionGroupOf finds a
            // group.
            get { return base.Enabled && null != TargetGroup; }
        }

        protected override SectionGroup TargetGroup
        {
            get { return CommandEditSectionGroup.SectionGroupOf(ExecuteContext, ModelDocument); }
        }

        protected override SectionPlane CreateSectionPlane(ComponentDefinition owner)
        {
            Components.Display.Scene.Scene scene = ModelDocument.ActiveModelSheet.Scene;
            // The new plane passes through the centre of the scene's bounds, faces the front
            // orientation and gets the default cap material; its display name is chosen from the
            // owner's existing planes.
            return new SectionPlane(owner, scene.ComputeBounds(true).Center, scene.OrientationFront, CreateDefaultCapMaterial(ModelDocument._StorageProvider))
            {
                DisplayName = SectionPlaneUtility.GetDefaultName(owner.SectionPlanes, Statics.RibbonGroupSectionPlane)
            };
        }
    }
}
