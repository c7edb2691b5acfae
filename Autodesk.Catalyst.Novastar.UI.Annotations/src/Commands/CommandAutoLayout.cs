/*
 * Repositions every visible callout on the active 3D model sheet, using a layout algorithm that
 * each concrete subclass picks: horizontal, vertical or square. OnExecute suspends drawing and
 * sets the undo name. When the document is an IllustrationDocument, it also wraps DoAutoLayout in
 * a document transaction. DoAutoLayout gathers each callout's primary leader start point and
 * bounding size and hands them to the algorithm. It then moves each callout the algorithm placed,
 * in its own callout transaction, and rebuilds its graphics. Enabled uses the same callout filter
 * as DoAutoLayout, so the command is available only when at least one callout qualifies.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using System;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System.Drawing;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands {
    /// <summary>
    /// Subclasses supply only the algorithm, the undo name and the identifier; collecting callouts,
    /// transactions and redraw are shared here.
    /// </summary>
    abstract class CommandAutoLayout : CommandForModel {

        #region Properties

		/// <summary>
		/// Each subclass builds a new algorithm instance on every read, so DoAutoLayout reads it
		/// once into a local and uses that same instance for Init, Run and the results.
		/// </summary>
		protected abstract LayoutAlgorithm LayoutAlgorithm { get; }
		
		/// <summary>
		/// Copied into UserName before the layout runs; the vertical and square subclasses return
		/// UserName itself, so for them the name stays unchanged.
		/// </summary>
		protected abstract String UndoName { get; }
		
		#endregion Properties

        public CommandAutoLayout(Application application) : base(application) {
        }

        internal void DoAutoLayout() {
            
			// These three lists are parallel: entry i of infos and sizeInfos describes
			// callouts[i], and the algorithm's anchor indexes point back into this order.
			List<Callout> callouts = new List<Callout>();
			List<Point3d> infos = new List<Point3d>();
			List<Size> sizeInfos = new List<Size>();

			// Get info for all of the callouts
			if (Application.ActiveDocument != null && ModelDocument != null) {
				var ms3d = ModelDocument.ActiveModelSheet as ModelSheet3D;
                if (ms3d != null) {
					foreach (Annotation anno in ms3d.Model.ComponentDefinition.Annotations) {
						// Detail views, non-callout annotations and hidden annotations are
						// skipped; IsEnabled applies the same test and has to be kept in step with
						// this one.
						if (anno is DetailView || !(anno is Autodesk.Catalyst.Components.Annotations.Objects.Callout) || !anno.Visibility)
							continue;

						Autodesk.Catalyst.Components.Annotations.Objects.Callout curCallout = anno as Autodesk.Catalyst.Components.Annotations.Objects.Callout;

							callouts.Add(curCallout);
							infos.Add(curCallout.Leaders.PrimaryLeader.StartPoint);
							sizeInfos.Add(curCallout.CircumscribedBoundingBox);
					}
				}
			}
			
			// Calculate new callout positions
            LayoutAlgorithm evaluator = LayoutAlgorithm;
			if (evaluator == null) {
				return;
			}
            // With no active document or 3D sheet the lists reach the algorithm empty.
            evaluator.Init(infos, sizeInfos);
			// A false result from Run leaves every callout where it was.
			if (evaluator.Run() == false)
				return;
			
			// Apply the new layout to callouts
			int count = evaluator.TargetPositions.Count;
			for (int i = 0; i < count; i++) {
				Point3d p = evaluator.TargetPositions[i];
				// Targets need not cover every callout or follow collection order:
				// TargetAnchorIndexes[i] names the callout for TargetPositions[i], so an anchor
				// index of 2 moves callouts[2] to that position.
				int index = evaluator.TargetAnchorIndexes[i];
                var manager = Application.TransactionManager;
				TransactionForCallout transactionforcallout = new TransactionForCallout(manager, callouts[index]);
				// OnExecute sets UserName before calling this method, so each callout transaction
				// carries the command's undo name.
				transactionforcallout.UserName = UserName;
                manager.StartTransaction(ModelDocument, transactionforcallout);
				// The new position is set between StartTransaction and Commit, one transaction per
				// moved callout.
				callouts[index].Position = p;
				transactionforcallout.Commit();

				TypedPathedObject<IDisplayNode, IDisplayNode> pathedcallout = new TypedPathedObject<IDisplayNode, IDisplayNode>(callouts[index]);
				// The callout's display approximation is rebuilt so it is redrawn at the new
				// position, and then its snapshots are updated.
				DisplayNodeGraphicsFactoryUpdateRequest updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedcallout, UpdateFlags.ApproximationRebuid);
				pathedcallout.Object.GraphicsFactory.Update(updateRequest);
				AnnotationUtility.UpdateSnapshotsForAnnotation(callouts[index]);
			}
		}

        /// <summary>
        /// Returns true at the first visible callout that is not a detail view; no layout is
        /// computed.
        /// </summary>
        private bool IsEnabled() {
            if (Application.ActiveDocument != null && ModelDocument != null) {
                var ms3d = ModelDocument.ActiveModelSheet as ModelSheet3D;
                if (ms3d != null) {
                    foreach (Annotation anno in ms3d.Model.ComponentDefinition.Annotations) {
                        if (anno is DetailView || !(anno is Autodesk.Catalyst.Components.Annotations.Objects.Callout) || !anno.Visibility)
                            continue;
                        else
                            return true;
                    }
                }
            }
            return false;
        }

        #region Properties

        public override string UniqueIdentifier {
            get { return Globals.CommandAutoLayout; }
        }

        public override bool Enabled {
            get { return base.Enabled && IsEnabled(); }
        }

        #endregion Properties

        #region Methods
        public override bool IsSelectionUsed() {
            return true;
        }

        public override bool IsExclusive() {
            return false;
        }

		protected override void OnExecute() {
			if (ModelDocument == null) {
				return;
			}
			// Drawing is suspended for the whole layout and resumed, after an explicit Draw, only
			// once every callout has moved.
			AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(ModelDocument);
			busyCursor.Start();
			ModelDocument.DrawSuspend();
			var doc = ModelDocument as IllustrationDocument;
			// Set before DoAutoLayout because every callout transaction copies UserName.
			UserName = UndoName;
			if (doc != null) {
				// For an IllustrationDocument the per-callout transactions run between
				// BeginTransaction and EndTransaction; for other documents each one stands alone.
				doc.BeginTransaction(this, true);
			}
			DoAutoLayout();
			if (doc != null) {
				doc.EndTransaction();
			}
            this.ModelDocument.Draw();
			ModelDocument.DrawResume(true);
			busyCursor.Stop();
		} 
		#endregion Methods
    }

	/// <summary>
	/// Rearrange callout's position and make sure no callout overlaps, align horizontal.
	/// </summary>
	class CommandAutoLayoutHorizontal : CommandAutoLayout {

		/// <summary>
		/// A new horizontal square-layout instance is created on every read.
		/// </summary>
		protected override LayoutAlgorithm LayoutAlgorithm {
            get { return new SquareLayoutAlgorithms(ModelDocument, SquareLayoutIndentify.Horizontal); }
		}

		protected override string UndoName {
            get { return Properties.Resources.AutoLayoutHorizontalButtonText; }
		}

		public override string UniqueIdentifier {
			get { return Globals.CommandAutoLayoutHorizontal; }
		}

		public CommandAutoLayoutHorizontal(Application application)
			: base(application) {
		}
	}

	/// <summary>
	/// Rearrange callout's position and make sure no callout overlaps, align vertical.
	/// </summary>
	class CommandAutoLayoutVertical : CommandAutoLayout {

		protected override LayoutAlgorithm LayoutAlgorithm {
            get { return new SquareLayoutAlgorithms(this.ModelDocument, SquareLayoutIndentify.Vertical); }
		}

		/// <summary>
		/// Returns the current UserName, so OnExecute's assignment leaves the command's existing
		/// name in place.
		/// </summary>
		protected override string UndoName {
			get { return this.UserName; }
		}

		public override string UniqueIdentifier {
			get { return Globals.CommandAutoLayoutVertical; }
		}

		public CommandAutoLayoutVertical(Application application)
			: base(application) {
		}
	}

	/// <summary>
	/// Works like the horizontal and vertical commands but with the Square layout mode; its undo
	/// name is likewise the current UserName.
	/// </summary>
	class CommandAutoLayoutSquare : CommandAutoLayout {

		protected override LayoutAlgorithm LayoutAlgorithm {
            get { return new SquareLayoutAlgorithms(ModelDocument, SquareLayoutIndentify.Square); }
		}

		protected override string UndoName {
			get { return this.UserName; }
		}

		public override string UniqueIdentifier {
			get { return Globals.CommandAutoLayoutSquare; }
		}

		public CommandAutoLayoutSquare(Application application)
			: base(application) {
		}
	}
}
