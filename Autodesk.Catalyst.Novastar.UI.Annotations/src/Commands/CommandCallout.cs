/*
 * CommandCallout is an exclusive, repeatable command, and running it begins a
 * CommandCalloutInteractor. From OnBegin to OnEnd the interactor sends each selection click to
 * Place. Place alternates between storing an anchor in fields kept across clicks and building a
 * callout through the overridable CreateCallout. The detail-view interactor reuses this flow: it
 * overrides only what CreateCallout returns, and it passes a leader type that Place forces on each
 * result.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Globals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Starts an interactive callout placement: a click on the model gives the leader's anchor,
    /// a second click the callout's place.
    /// </summary>
    internal class CommandCallout : CommandForModel
    {
        public CommandCallout(Application application)
            : base(application)
        {
            // Place copies Command.UserName into each create transaction, so this text names the
            // undo step.
            UserName = Resources.CommandCalloutText;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCallout; }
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
            new CommandCalloutInteractor(Application, ModelDocument, this).Begin();
        }
    }

    /// <summary>
    /// Places callouts one after the other. The first click fixes the anchor, on the part picked
    /// (the leader then follows the part) or on the point of empty space; the second click places
    /// the callout there and adds it to the document as one undo step, selected.
    /// </summary>
    internal class CommandCalloutInteractor : CommandForModelInteractor
    {
        /// <summary>
        /// Null when the three-argument constructor is used. Then Place keeps whatever leader type
        /// CreateCallout gives.
        /// </summary>
        private readonly LeaderType? mLeaderType;
        /// <summary>
        /// False while waiting for the anchor click and true while waiting for the placement click.
        /// Each call to Place flips it.
        /// </summary>
        private bool mAnchorPlaced;
        /// <summary>
        /// World point of the first click. It starts at the origin but is read only after
        /// mAnchorPlaced has been set.
        /// </summary>
        private Point3d mAnchor = Point3d.kOrigin;
        /// <summary>
        /// Part picked at the first click, or null when that click hit empty space or gave no pick
        /// item. When it is set, every leader's arrow head is tied to it.
        /// </summary>
        private PathedObject mAnchorObject;

        public CommandCalloutInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }

        public CommandCalloutInteractor(Application application, ModelDocument document, CommandForModel command, LeaderType leaderType)
            : this(application, document, command)
        {
            mLeaderType = leaderType;
        }

        /// <summary>
        /// Returns false. Place has just put the new callout into the selection.
        /// </summary>
        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        public override void OnBegin()
        {
            base.OnBegin();
            // The handlers added here are removed in OnEnd. The two must stay paired, or clicks
            // would still reach an ended interactor.
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventSelectEmpty += selectionEvents_OnSelectionEventSelectEmpty;
            OnUpdateStatusBar();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventSelectEmpty -= selectionEvents_OnSelectionEventSelectEmpty;
            base.OnEnd(reason);
        }

        /// <summary>
        /// The callout the interactor makes.
        /// </summary>
        protected virtual Callout CreateCallout(ComponentDefinition componentDefinition, Point3d anchorPt, Point3d secondPt)
        {
            // Overridable factory. If it returns null, Place adds nothing for the second click,
            // and the anchor has already been cleared.
            return new Callout(componentDefinition, anchorPt, secondPt);
        }

        protected virtual void OnUpdateStatusBar()
        {
        }

        /// <summary>
        /// When the click gives a model pick item, the exact world point on the surface and the
        /// part's full path are used, and the event is marked handled. Any other selection click is
        /// treated like a click on empty space.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            ModelSelection selection = context.Selection as ModelSelection;
            if (selection != null && selection.PickItem != null)
            {
                Place(selection.PickItem.PointWorld, selection.PickItem.PathedObjectFull);
                context.Handled = true;
            }
            else
            {
                PlaceAt(context);
            }
        }

        private void selectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
            PlaceAt(context);
        }

        private void PlaceAt(SelectionEventContext context)
        {
            // Converts the mouse position through the sheet view's WindowToWorld. No part is
            // attached, so the leader follows nothing.
            System.Windows.Forms.MouseEventArgs mouse = context.MouseEventContext.MouseEventArgs;
            Place(ModelSheet3D.Scene.View.WindowToWorld(new Point2d(mouse.X, mouse.Y)), null);
        }

        private void Place(Point3d point, PathedObject pickedObject)
        {
            // First click of a pair: keep the point and part and wait. For example, a click on a
            // part at P and then a click on empty space at Q give a callout anchored at P, tied to
            // that part, and placed at Q.
            if (!mAnchorPlaced)
            {
                mAnchor = point;
                mAnchorObject = pickedObject;
                mAnchorPlaced = true;
                return;
            }
            // Reset before building, so the next click starts a new pair even when CreateCallout
            // returns null below.
            mAnchorPlaced = false;

            ComponentDefinition definition = ModelSheet3D.Model.ComponentDefinition;
            Callout callout = CreateCallout(definition, mAnchor, point);
            if (callout == null)
            {
                return;
            }
            // The leader type is forced only when the four-argument constructor supplied one, and
            // only if the callout's type differs.
            if (mLeaderType.HasValue && callout.LeaderType != mLeaderType.Value)
            {
                callout.LeaderType = mLeaderType.Value;
            }
            if (mAnchorObject != null)
            {
                // The arrow head of each leader is tied to the part, not just the first leader's.
                foreach (Leader leader in callout.Leaders)
                {
                    leader.ArrowHead.SetAssociatedObject(mAnchorObject);
                }
            }

            TransactionManager manager = Application.TransactionManager;
            // The callout is added and selected before the transaction starts. The transaction is
            // given the same collection and callout and is committed at once as one undo step.
            definition.Annotations.Add(callout);
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(callout));
            TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(manager, definition.Annotations, callout);
            transaction.UserName = Command.UserName;
            manager.StartTransaction(Document, transaction);
            transaction.Commit();
            Document.Draw();
            // Runs after every completed callout, when the interactor is again waiting for an
            // anchor.
            OnUpdateStatusBar();
        }
    }

    /// <summary>
    /// Places detail views as callouts whose leader is of the type given.
    /// </summary>
    internal class CommandCreateDetailViewInteractor : CommandCalloutInteractor
    {
        public CommandCreateDetailViewInteractor(Application application, ModelDocument document, CommandForModel command, LeaderType leaderType)
            : base(application, document, command, leaderType)
        {
        }

        protected override Callout CreateCallout(ComponentDefinition componentDefinition, Point3d anchorPt, Point3d secondPt)
        {
            // Built with the shared DVStyleSettings instance. Place then applies the leader type
            // passed to the constructor.
            return new DetailView(componentDefinition, anchorPt, secondPt, DVStyleSettings.Instance);
        }
    }
}
