/*
 * Places text and image labels by clicking in the 3D sheet. Two repeatable, exclusive commands
 * start a CommandLabelInteractor, and only the image command passes it a picture. The interactor
 * listens to the application's selection events from OnBegin until OnEnd. Each click, whether on
 * an object or on empty space, makes a label at the world point under the cursor. The label is
 * then added to the model's annotations, selected, and its creation recorded as a transaction.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Starts placing text labels: each click puts one at the point clicked.
    /// </summary>
    internal class CommandForCreateLabel : CommandForModel
    {
        public CommandForCreateLabel(Application application)
            : base(application)
        {
            UserName = Resources.RibbonGroupLabel;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandForCreateLabel; }
        }

        public override bool IsExclusive()
        {
            return true;
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        protected override void OnExecute()
        {
            // Passing a null texture is what makes the interactor create plain text labels.
            new CommandLabelInteractor(Application, ModelDocument, this, null).Begin();
        }
    }

    /// <summary>
    /// Starts placing image labels, of the picture given as the execute context (from the image
    /// gallery) or else of the default picture.
    /// </summary>
    internal class CommandImageLabel : CommandForModel
    {
        public CommandImageLabel(Application application)
            : base(application)
        {
            UserName = Resources.ImageButtonText;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandImageLabel; }
        }

        public override bool IsExclusive()
        {
            return true;
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        protected override void OnExecute()
        {
            Texture texture = ExecuteContext as Texture;
            // Cleared once read, so the picture belongs to this run only; a later run whose
            // context has not been set again finds null and uses the default image.
            ExecuteContext = null;
            // The default picture is built from the document's storage provider, which requires
            // the model document to be a StorageObject.
            new CommandLabelInteractor(Application, ModelDocument, this, texture ?? new Texture(((StorageObject)ModelDocument)._StorageProvider, Statics.DefaultImage)).Begin();
        }
    }

    /// <summary>
    /// Puts a label, or an image label when given a picture, where the user clicks, as one undo
    /// step, and selects it.
    /// </summary>
    internal class CommandLabelInteractor : CommandForModelInteractor
    {
        /// <summary>
        /// Null for text labels; otherwise the picture that every label placed during this
        /// interaction shows.
        /// </summary>
        private readonly Texture mTexture;

        public CommandLabelInteractor(Application application, ModelDocument document, CommandForModel command, Texture texture)
            : base(application, document, command)
        {
            mTexture = texture;
        }

        public override bool ClearSelectionOnEnd()
        {
            // Returning false keeps the label just placed selected after the interaction ends.
            return false;
        }

        public override void OnBegin()
        {
            base.OnBegin();
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            // Both events go to the same handler, so a click on empty space places a label as
            // well; OnEnd must remove both subscriptions.
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelection;
            selectionEvents.OnSelectionEventSelectEmpty += selectionEvents_OnSelection;
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            // Removed before the base ends the interaction, matching the two additions in OnBegin;
            // left subscribed, later clicks would keep creating labels.
            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelection;
            selectionEvents.OnSelectionEventSelectEmpty -= selectionEvents_OnSelection;
            base.OnEnd(reason);
        }

        private void selectionEvents_OnSelection(SelectionEventContext context)
        {
            System.Windows.Forms.MouseEventArgs mouse = context.MouseEventContext.MouseEventArgs;
            // Mouse coordinates are window pixels, and WindowToWorld maps them through the sheet's
            // current view. For example, a click at (320, 240) lands on the model point drawn at
            // that pixel.
            Point3d position = ModelSheet3D.Scene.View.WindowToWorld(new Point2d(mouse.X, mouse.Y));
            ComponentDefinition definition = ModelSheet3D.Model.ComponentDefinition;
            Label label = mTexture != null ? new ImageLabel(definition, position, mTexture) : new Label(definition, position);

            TransactionManager manager = Application.TransactionManager;
            // The label is added and selected before the transaction is started and committed, so
            // the transaction is handed an annotation already in the collection.
            definition.Annotations.Add(label);
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(label));
            TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(manager, definition.Annotations, label);
            // The undo entry takes the command's name, i.e. the label or image button text set in
            // the command's constructor.
            transaction.UserName = Command.UserName;
            manager.StartTransaction(Document, transaction);
            transaction.Commit();
            context.Handled = true;
            Document.Draw();
        }
    }
}
