/*
 * Creates and edits a three-quarter section. The interactor collects three face normals in order
 * (front, right, top), turns them into two plane normals perpendicular to the top normal, and
 * places both planes through the centre of the scene bounds. The first time, the command builds a
 * united SectionGroup in one multi-transaction; later picks move the planes inside a document
 * transaction. While a group of two planes exists, a CrossSectionPlaneModifier shows its handles,
 * and picks are ignored unless that modifier is reselecting.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using Components = Autodesk.Catalyst.Components;

    /// <summary>
    /// Creates a three-quarter section: two planes, facing the front and the right faces the user
    /// picks, that meet in a line along the normal of the top face through the scene's centre, and
    /// cut away the quarter between them.
    /// </summary>
    class CommandCreateThreeQuarterSectionPlane : CommandCreateSectionPlane
    {
        public CommandCreateThreeQuarterSectionPlane(Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateThreeQuarterSectionPlane; }
        }

        protected override void OnExecute()
        {
            // The interactor starts with no group; the group is created once three faces have been
            // picked.
            new CommandCreateThreeQuarterSectionPlaneInteractor(Application, ModelDocument, this, null).Begin();
        }

        protected override SectionPlane CreateSectionPlane(ComponentDefinition owner)
        {
            // Never supplies a plane, because OnExecute is overridden and the planes come from
            // Create instead.
            return null;
        }

        /// <summary>
        /// Adds the group of the two planes as one undoable step.
        /// </summary>
        internal SectionGroup Create(Point3d position, Vector3d primaryNormal, Vector3d secondaryNormal)
        {
            // The group's name is taken from the owner's planes as they stand before the two new
            // planes are added.
            ComponentDefinition owner = Owner;
            SectionGroup group = new SectionGroup(owner)
            {
                DisplayName = SectionPlaneUtility.GetDefaultName(owner.SectionPlanes, Statics.RibbonGroupSectionThreeQuarter),
                United = true
            };
            TransactionManager manager = Application.TransactionManager;
            // Every plane transaction in the loop sits inside one multi-transaction under the
            // command's user name, so creating both planes undoes as one step.
            manager.StartMultiTransaction(ModelDocument, UserName);
            // Only the first plane's transaction is told the group is new; the second is added to
            // that same group.
            bool newGroup = true;
            foreach (Vector3d normal in new[] { primaryNormal, secondaryNormal })
            {
                SectionPlane plane = new SectionPlane(owner, position, normal, CreateDefaultCapMaterial(ModelDocument._StorageProvider))
                {
                    DisplayName = SectionPlaneUtility.GetDefaultName(owner.SectionPlanes, Statics.RibbonGroupSectionPlane)
                };
                // Each plane gets the next free default plane name, worked out just before its own
                // transaction commits, so the two names differ.
                Transaction transaction = new TransactionForCreateSectionPlane(manager, owner.SectionPlanes, group, plane, newGroup);
                manager.StartTransaction(ModelDocument, transaction);
                transaction.Commit();
                newGroup = false;
            }
            // Closes the multi-transaction only after both commits.
            manager.EndMultiTransaction();
            return group;
        }
    }

    /// <summary>
    /// Picks the front, right and top faces of a three-quarter section, then shows its handles.
    /// Picking the handle that redefines the planes starts over with the faces.
    /// </summary>
    class CommandCreateThreeQuarterSectionPlaneInteractor : CommandPickFacesInteractor
    {
        private SectionGroup mGroup;
        private CrossSectionPlaneModifier mModifier;
        /// <summary>
        /// Holds the front, right and top normals in that order, indexed by mStep.
        /// </summary>
        private Vector3d[] mNormals = new Vector3d[3];
        /// <summary>
        /// Counts the picks 0, 1 and 2 and goes back to 0 after the third, which also chooses the
        /// prompt text.
        /// </summary>
        private int mStep;

        public CommandCreateThreeQuarterSectionPlaneInteractor(Application application, ModelDocument document, CommandForModel command, SectionGroup group)
            : base(application, document, command)
        {
            mGroup = group;
        }

        public SectionGroup SectionGroup
        {
            get { return mGroup; }
        }

        public CrossSectionPlaneModifier Modifier
        {
            get { return mModifier; }
        }

        public override SupportUIInteract UIInteract
        {
            get { return SupportUIInteract.Done; }
        }

        protected override string Prompt
        {
            get
            {
                // Shows the ready text while handles are shown and not in reselect mode, and
                // otherwise the prompt for the next face.
                if (null != mModifier && !mModifier.IsReselecting)
                    return PlugIn.Statics.Ready;
                return mStep == 0 ? PlugIn.Statics.CommandCreateThreeQuarterSectionPlaneStatusBarText1
                    : mStep == 1 ? PlugIn.Statics.CommandCreateThreeQuarterSectionPlaneStatusBarText2
                    : PlugIn.Statics.CommandCreateThreeQuarterSectionPlaneStatusBarText3;
            }
        }

        public override void OnBegin()
        {
            // An edit interactor gets an existing group and shows its handles at once; a new one
            // waits for faces.
            if (null != mGroup)
                ShowModifier();
            base.OnBegin();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            // Removes the handles once the interaction ends, for any reason.
            base.OnEnd(reason);
            HideModifier();
        }

        protected override void OnFacePicked(Point3d position, Vector3d normal)
        {
            // Picks while the handles are active and not reselecting are ignored, so clicking the
            // model does not redefine the planes by accident.
            if (null != mModifier && !mModifier.IsReselecting)
                return;
            // Stores this pick's normal and advances; nothing is built until all three faces are
            // picked.
            mNormals[mStep++] = normal;
            if (mStep < 3)
                return;
            // Reset before building, so the next round of picks starts again from the front face.
            mStep = 0;

            // The planes meet through the scene's centre, along the top face's normal; each faces
            // its face, turned square to that line.
            Vector3d axis = mNormals[2];
            // Crossing the axis with the front normal and then crossing back with the axis removes
            // the part of that normal along the axis. For example, axis (0,0,1) and front normal
            // (1,0,1) give (0,1,0) and then (1,0,0).
            Vector3d primary = axis.crossProduct(mNormals[0]).crossProduct(axis).normal();
            Vector3d secondary = axis.crossProduct(mNormals[1]).crossProduct(axis).normal();
            // Both planes pass through the centre of the scene bounds, not through the picked
            // points.
            Point3d center = ModelDocument.ActiveModelSheet.Scene.ComputeBounds(true).Center;
            // The first full set of picks creates the group; later sets move the planes of the
            // group already held.
            if (null == mGroup)
            {
                mGroup = ((CommandCreateThreeQuarterSectionPlane)Command).Create(center, primary, secondary);
            }
            else
            {
                Novastar.Components.Documents.Objects.IllustrationDocument document = ModelDocument as Novastar.Components.Documents.Objects.IllustrationDocument;
                // Both planes are changed inside one document transaction, so the move undoes as
                // one step.
                document.BeginTransaction(Command, true);
                int index = 0;
                foreach (SectionPlane plane in mGroup)
                {
                    plane.Position = center;
                    // Planes are assigned in enumeration order, the first getting the primary
                    // normal and the rest the secondary normal.
                    plane.Normal = index++ == 0 ? primary : secondary;
                }
                document.EndTransaction();
            }
            // The handles are rebuilt so they follow the planes' new position and normals.
            HideModifier();
            ShowModifier();
        }

        private void ShowModifier()
        {
            // Takes the first two planes of the group and keeps counting, so the count shows
            // whether the group holds exactly two.
            SectionPlane[] planes = new SectionPlane[2];
            int count = 0;
            foreach (SectionPlane plane in mGroup)
            {
                if (count < 2)
                    planes[count] = plane;
                count++;
            }
            // A group with fewer or more than two planes gets no handles, and mModifier stays as
            // HideModifier left it.
            if (count != 2)
                return;
            // Crossing the two plane normals gives the direction of the line where the planes
            // meet, which the modifier uses as its axis.
            Vector3d axis = planes[0].Normal.crossProduct(planes[1].Normal);
            // The modifier is sized by the scene radius and registered with the document's
            // modifiers so it is drawn and picked.
            mModifier = new CrossSectionPlaneModifier(ModelDocument, planes[0], planes[1], axis, CommandEditSectionPlaneInteractor.SceneRadius(ModelDocument));
            ModelDocument.Modifiers.Add(mModifier);
        }

        private void HideModifier()
        {
            // Setting the field to null afterwards lets OnFacePicked and Prompt treat the
            // interactor as having no handles.
            if (null != mModifier)
                ModelDocument.Modifiers.Remove(mModifier);
            mModifier = null;
        }
    }

    /// <summary>
    /// Edits an existing three-quarter section with the handles of its planes.
    /// </summary>
    class CommandEditCrossSectionGroupInteractor : CommandCreateThreeQuarterSectionPlaneInteractor
    {
        public CommandEditCrossSectionGroupInteractor(Application application, ModelDocument document, CommandForModel command, SectionGroup group)
            : base(application, document, command, group)
        {
        }
    }
}
