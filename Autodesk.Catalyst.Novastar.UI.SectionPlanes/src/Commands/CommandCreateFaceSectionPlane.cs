/*
 * Creates a section plane from a single face pick. OnExecute hands control to a face-pick
 * interactor, and when a face is picked the interactor passes the pick point and normal back to
 * the command. The command stores them in fields and runs the base creation, whose
 * CreateSectionPlane override builds the plane from those stored values.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using Components = Autodesk.Catalyst.Components;

    /// <summary>
    /// Creates a section plane on a face the user picks, cutting away what lies in front of it.
    /// </summary>
    class CommandCreateFaceSectionPlane : CommandCreateSectionPlane
    {
        /// <summary>
        /// Holds the last pick, which CreateSectionPlane reads; it stays unset until a face is
        /// picked.
        /// </summary>
        private Point3d mPosition;
        private Vector3d mNormal;

        public CommandCreateFaceSectionPlane(Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateFaceSectionPlane; }
        }

        protected override void OnExecute()
        {
            // Creation does not happen here; it waits until the interactor reports a pick.
            new CommandCreateFaceSectionPlaneInteractor(this).Begin();
        }

        protected override SectionPlane CreateSectionPlane(ComponentDefinition owner)
        {
            // The new plane takes the stored point and normal and a default cap material from the
            // document's storage. Its display name is the next free default name for a face
            // section among the owner's planes.
            return new SectionPlane(owner, mPosition, mNormal, CreateDefaultCapMaterial(ModelDocument._StorageProvider))
            {
                DisplayName = SectionPlaneUtility.GetDefaultName(owner.SectionPlanes, Statics.RibbonGroupSectionFace)
            };
        }

        /// <summary>
        /// Creates the plane on the face picked at the point.
        /// </summary>
        internal void CreateOnFace(Point3d position, Vector3d normal)
        {
            // Stored before base.OnExecute so the plane is built from this pick and not from an
            // earlier one.
            mPosition = position;
            mNormal = normal;
            base.OnExecute();
        }

        private class CommandCreateFaceSectionPlaneInteractor : CommandPickFacesInteractor
        {
            public CommandCreateFaceSectionPlaneInteractor(CommandCreateFaceSectionPlane command)
                : base(command.Application, command.ModelDocument, command)
            {
            }

            protected override string Prompt
            {
                get { return Statics.CommandCreateFaceSectionPlaneStatusBarText; }
            }

            protected override void OnFacePicked(Point3d position, Vector3d normal)
            {
                ((CommandCreateFaceSectionPlane)Command).CreateOnFace(position, normal);
                // Ends after the first pick, so one run of the command makes one plane.
                End();
            }
        }
    }
}
