/*
 * Binds one annotation to a browser node and carries out the node's edits on it. The constructor
 * sets the tag, the text and an icon chosen by annotation type. The check box reads and writes the
 * annotation's visibility. Rename and delete change the model between StartTransaction and Commit
 * on the application's transaction manager. Copy puts a clone on the clipboard, while cut puts the
 * annotation itself there and flags the clipboard as cut.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Transactions;
using CheckBoxState = Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// Browser node of an annotation: renamed, shown (checked) or hidden, deleted, copied and cut
    /// through the node.
    /// </summary>
    public class AnnotationNode : ModelNode
    {
        public AnnotationNode(BrowserHUD browserHUD, Annotation annotation)
            : base(browserHUD)
        {
            Annotation = annotation;
            Tag = annotation;
            // The label is the annotation's display name at construction; later renames refresh it
            // in Rename.
            Text = annotation.DisplayName;
            Icon = IconOf(annotation);
        }

        public Annotation Annotation { get; private set; }

        public override bool Deletable
        {
            get { return true; }
        }

        public override bool EnableEdit
        {
            get { return true; }
        }

        public override bool SupportClipboard
        {
            get { return true; }
        }

        /// <summary>
        /// The annotation, the annotations of the model's top definition, the definition and its
        /// instance.
        /// </summary>
        public override List<object> GeneratePath()
        {
            // Only a 3D active sheet with a top instance yields a path; otherwise null, and path
            // lookups in the browser skip this node.
            ModelSheet3D sheet = ModelDocument != null ? ModelDocument.ActiveModelSheet as ModelSheet3D : null;
            if (sheet == null || sheet.Model.ComponentInstance == null)
                return null;

            ComponentInstance instance = sheet.Model.ComponentInstance;
            // Leaf first: callers reverse it. Reversed, the key keeps instances below the top plus
            // the last object, so it reduces to just the annotation, e.g. [instance, definition,
            // annotations, annotation] becomes [annotation].
            return new List<object> { Annotation, instance.Child.Annotations, instance.Child, instance };
        }

        protected override CheckBoxState InitializeCheckState()
        {
            // A visible annotation starts checked, a hidden one unchecked.
            return Annotation.Visibility ? CheckBoxState.Checked : CheckBoxState.Unchecked;
        }

        /// <summary>
        /// Checked shows the annotation, unchecked hides it.
        /// </summary>
        protected override void OnCheckStateChange()
        {
            // Indeterminate leaves the visibility as it was.
            if (mCheckState != CheckBoxState.Indeterminate)
                Annotation.Visibility = mCheckState == CheckBoxState.Checked;
        }

        protected override void Rename(string name)
        {
            // The transaction is created and started before the name changes, so the change is
            // recorded inside it.
            TransactionForAnnotation transaction = new TransactionForAnnotation(HeadsUpDisplay.Application.TransactionManager, this, HeadsUpDisplay.Document);
            transaction.UserName = PlugIn.Statics.AnnotationTransactionNodeName;
            HeadsUpDisplay.Application.TransactionManager.StartTransaction(HeadsUpDisplay.Document, transaction);

            Annotation.DisplayName = name;
            // The text is read back from the annotation, so the node shows the name the annotation
            // actually kept.
            Text = Annotation.DisplayName;

            transaction.Commit();
        }

        /// <summary>
        /// Takes the annotation out of the model as one step of the transaction manager, and the
        /// node out of the tree.
        /// </summary>
        protected override void OnDelete()
        {
            TransactionManager transactionManager = HeadsUpDisplay.Application.TransactionManager;
            // The parent collection is read before removal, since the transaction needs it.
            Autodesk.Catalyst.Components.Model.Objects.Annotations annotations = Annotation.Parent;

            // While suspended, UnSelectNodesLeftOut returns at once, so the selection change below
            // does not unselect nodes; the PopSuspend after Commit must balance this.
            Browser.BrowserBehavior.PushSuspend();
            // The annotation leaves the selection set before it leaves the model.
            HeadsUpDisplay.Document.SelectionSet.Remove(GetRealtedObject());
            TransactionForDeleteAnnotation transaction = new TransactionForDeleteAnnotation(transactionManager, annotations, Annotation);
            transactionManager.StartTransaction(HeadsUpDisplay.Document, transaction);
            // Removed between StartTransaction and Commit so the transaction records the deletion.
            annotations.Remove(Annotation);
            transaction.Commit();
            Browser.BrowserBehavior.PopSuspend();

            // The node is dropped from the tree only after the model change is committed.
            if (Parent != null)
            {
                Parent.RemoveChild(this);
            }
        }

        /// <summary>
        /// Adds a copy of the annotation to the clipboard (the copy command emptied it first).
        /// </summary>
        public override void CopyToClipboard()
        {
            Annotation copy = Annotation.CloneForCopy(true);
            // The display name is set on the clone explicitly after cloning.
            copy.DisplayName = Annotation.DisplayName;
            HeadsUpDisplay.Application.Clipboard.Contents.Add(copy);
        }

        /// <summary>
        /// Adds the annotation itself to the clipboard, to be moved by the next paste, and hides
        /// it until then.
        /// </summary>
        public override void CutToClipboard()
        {
            HeadsUpDisplay.Application.Clipboard.Contents.Add(Annotation);
            HeadsUpDisplay.Application.Clipboard.IsCut = true;
            // The cut annotation stays in the model, only its node is unchecked.
            CheckState = CheckBoxState.Unchecked;
        }

        private static System.Drawing.Bitmap IconOf(Annotation annotation)
        {
            // The first matching test wins, so the order of these checks decides the icon when an
            // annotation matches more than one type.
            if (annotation is DetailView)
                return PlugIn.Statics.IconDetailView;
            if (annotation is ImageCallout)
                return PlugIn.Statics.IconAttachedImage;
            if (annotation is Callout)
                return PlugIn.Statics.IconCallout;
            if (annotation is ImageLabel)
                return PlugIn.Statics.IconImage;
            if (annotation is Label)
                return PlugIn.Statics.IconText;
            if (annotation is CircularArrow)
                return PlugIn.Statics.IconCircularArrow;
            if (annotation is LinearArrow)
                return PlugIn.Statics.IconLinearArrow;
            TableAnnotation table = annotation as TableAnnotation;
            if (table != null)
                return table.PublishOffCanvas ? PlugIn.Statics.IconOffCanvasTable : PlugIn.Statics.IconTable;
            // Any other annotation type gets the generic icon.
            return PlugIn.Statics.IconAnnotation;
        }
    }
}
