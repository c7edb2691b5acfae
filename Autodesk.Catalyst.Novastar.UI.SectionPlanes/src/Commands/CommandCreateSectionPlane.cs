using System.Drawing;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Transactions;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using Components = Autodesk.Catalyst.Components;

    /// <summary>
    /// Base of the commands that create a section plane: each makes the plane, which goes into a
    /// new section group of the active model as one undoable step and is selected.
    /// </summary>
    abstract class CommandCreateSectionPlane : CommandForModel
    {
        protected CommandCreateSectionPlane(Components.Framework.Objects.Application application)
            : base(application)
        {
            UserName = Statics.CreateSectionPlaneCommandUserName;
        }

        public override bool Enabled
        {
            get { return base.Enabled && null != Owner; }
        }

        /// <summary>
        /// The component definition of the active 3D sheet's model, which owns the section groups.
        /// </summary>
        protected ComponentDefinition Owner
        {
            get
            {
                ModelSheet3D sheet = ModelDocument.ActiveSheet as ModelSheet3D;
                return null != sheet && null != sheet.Model ? sheet.Model.ComponentDefinition : null;
            }
        }

        protected abstract SectionPlane CreateSectionPlane(ComponentDefinition owner);

        /// <summary>
        /// The group the new plane goes into; null makes a new group named as the plane.
        /// </summary>
        protected virtual SectionGroup TargetGroup
        {
            get { return null; }
        }

        protected static StdMaterial CreateDefaultCapMaterial(IStorageProvider provider)
        {
            return new StdMaterial(provider, Color.LightGray);
        }

        protected override void OnExecute()
        {
            ComponentDefinition owner = Owner;
            SectionPlane sectionPlane = CreateSectionPlane(owner);
            if (null == sectionPlane)
                return;

            SectionGroup group = TargetGroup;
            bool newGroup = null == group;
            if (newGroup)
                group = new SectionGroup(owner) { DisplayName = sectionPlane.DisplayName };

            ModelDocument.DrawSuspend();
            // The new plane becomes the selection.
            ModelDocument.SelectionSet.Clear();
            TransactionManager manager = Application.TransactionManager;
            Transaction transaction = new TransactionForCreateSectionPlane(manager, owner.SectionPlanes, group, sectionPlane, newGroup);
            transaction.UserName = UserName;
            manager.StartTransaction(ModelDocument, transaction);
            transaction.Commit();
            ModelDocument.DrawResume(true);
        }
    }

    /// <summary>
    /// Adding a section plane (and its new group) is the reverse of deleting it: redo adds the
    /// plane and selects it, undo marks it deleted again.
    /// </summary>
    class TransactionForCreateSectionPlane : TransactionForDeleteSectionPlane
    {
        public TransactionForCreateSectionPlane(TransactionManager manager, Components.Model.Objects.SectionPlanes sectionPlanes, SectionGroup group, SectionPlane sectionPlane, bool newGroup)
            : base(manager, sectionPlanes, group, sectionPlane, newGroup)
        {
        }

        public override void Redo()
        {
            base.Undo();
        }

        public override void Undo()
        {
            base.Redo();
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Commit()
        {
            Redo();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
