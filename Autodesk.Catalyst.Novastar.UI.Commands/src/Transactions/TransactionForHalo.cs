/*
 * An undoable transaction for changing the halo flag of either an annotation or an annotative
 * dimension. Which of the two it handles depends on the constructor; only that one of mAnnotation
 * and mDimension is set. The constructor records the halo value and its override flag before the
 * change. The caller then changes the halo, and Commit reads the new value and registers the
 * transaction with the manager. Undo and Redo swap between the two values, rebuild the object's
 * graphics and mark the related detail-view snapshots dirty.
 */
using System;

using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;
using AnnotationTraits = Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    public class TransactionForHalo : Transaction
    {
        /// <summary>
        /// Must be constructed before the halo is changed, because the current value and override
        /// flag are captured here as the undo state.
        /// </summary>
        public TransactionForHalo(TransactionManager transMgr, Annotation annotation) : base(transMgr, (Document) annotation.Document) 
        {
            mHaloInit = annotation.Halo;
            mAnnotation = annotation;

            mHaloOverridden = annotation.IsNonTraitPropertyOverridden(Annotation.HaloProperty);
        }

        /// <summary>
        /// For a dimension the halo lives in DimensionProperties, but its override flag is still
        /// keyed by Annotation.HaloProperty.
        /// </summary>
        public TransactionForHalo(TransactionManager transMgr, AnnotativeDimension dimension)
            : base(transMgr, (Document)dimension.Document)
        {
            mHaloInit = dimension.DimensionProperties.Halo;
            mDimension = dimension;

            mHaloOverridden = dimension.IsNonTraitPropertyOverridden(Annotation.HaloProperty);
        }

        /// <summary>
        /// Restores both the initial halo value and the override flag captured at construction.
        /// </summary>
        public override void Undo()
        {
            if (mAnnotation != null)
            {
                mAnnotation.Halo = mHaloInit;
                mAnnotation.SetNonTraitPropertyOverridden(Annotation.HaloProperty, mHaloOverridden);

                UpdateGraphics(mAnnotation);
            }
            else if (mDimension != null)
            {
                mDimension.DimensionProperties.Halo = mHaloInit;
                mDimension.SetNonTraitPropertyOverridden(Annotation.HaloProperty, mHaloOverridden);

                UpdateGraphics(mDimension);
            }

            DirtyDetailViewSnapshot();
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Reapplies the final value and always marks the halo as overridden, whatever
        /// mHaloOverridden held. Only Undo restores the captured flag.
        /// </summary>
        public override void Redo()
        {
            if (mAnnotation != null)
            {
                mAnnotation.Halo = mHaloFinal;
                mAnnotation.SetNonTraitPropertyOverridden(Annotation.HaloProperty, true);

                UpdateGraphics(mAnnotation);
            }
            else if (mDimension != null)
            {
                mDimension.DimensionProperties.Halo = mHaloFinal;
                mDimension.SetNonTraitPropertyOverridden(Annotation.HaloProperty, true);

                UpdateGraphics(mDimension);
            }

            DirtyDetailViewSnapshot();
        }

        /// <summary>
        /// The transaction reports a size of zero.
        /// </summary>
        public override uint Size { get { return 0; } }

        /// <summary>
        /// Must run after the caller has changed the halo. For example, if the halo was false and
        /// was set to true, then mHaloInit is false and mHaloFinal is true, so Undo gives false and
        /// Redo gives true.
        /// </summary>
        public override void Commit()
        {
            if (mAnnotation != null)
            {
                mHaloFinal = mAnnotation.Halo;
            }
            else if (mDimension != null)
            {
                mHaloFinal = mDimension.DimensionProperties.Halo;
            }

            DirtyDetailViewSnapshot();

            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Reverts the object first, then tells the manager the transaction was aborted.
        /// </summary>
        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Wraps the node in a path and asks its own graphics factory to rebuild its graphics with
        /// RebuildGraphics.
        /// </summary>
        private void UpdateGraphics(Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode node)
        {
            Autodesk.Catalyst.Components.Core.Utility.TypedPathedObject<Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode> path = new Autodesk.Catalyst.Components.Core.Utility.TypedPathedObject<Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode>(node);
            Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest request = new Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest(path, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.RebuildGraphics);
            node.GraphicsFactory.Update(request);
        }

        /// <summary>
        /// Does nothing unless the object has a trait system whose active layer is a Snapshot. When
        /// it does, every visibility trait in that snapshot that is owned by a DetailView has its
        /// detail-view snapshot marked dirty.
        /// </summary>
        private void DirtyDetailViewSnapshot()
        {
            Snapshot snapshot = null;
            if (mAnnotation != null && mAnnotation.TraitSystem != null)
            {
                snapshot = mAnnotation.TraitSystem.ActiveTraitLayer as Snapshot;
            }
            else if (mDimension != null && mDimension.TraitSystem != null)
            {
                snapshot = mDimension.TraitSystem.ActiveTraitLayer as Snapshot;
            }

            if (snapshot != null)
            {
                foreach (Autodesk.Catalyst.Components.Interfaces.Traits.ITrait trait in snapshot)
                {
                    if (trait.Type == AnnotationTraits.VisibilityTraitType.Instance)
                    {
                        if (trait.Owner is DetailView)
                        {
                            DetailViewSnapshot detailViewSnapshot = (trait.Owner as DetailView).DetailViewSnapshot;
                            if (detailViewSnapshot != null)
                                detailViewSnapshot.Dirty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The halo before the change, read in the constructor.
        /// </summary>
        private bool mHaloInit;
        /// <summary>
        /// The halo after the change; it is set only by Commit.
        /// </summary>
        private bool mHaloFinal;
        /// <summary>
        /// Whether the halo was overridden before the change; Undo puts this back.
        /// </summary>
        private bool mHaloOverridden;
        Autodesk.Catalyst.Components.Model.Objects.Annotation mAnnotation;
        AnnotativeDimension mDimension;
    }
}
