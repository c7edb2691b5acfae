/*
 * Records one new, edited or deleted rendering style of a document as an undoable transaction.
 * Commit applies the change by calling Redo and then hands the transaction to its
 * TransactionManager; Undo performs the opposite list and classification change. Both Redo and
 * Undo end by firing the edit-style event of the command registered under CommandCreateNewStyle,
 * when that command is a CommandEditRenderingStyle. Edits go through EditStyle, which also
 * rebuilds the local styles derived from the edited one.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class TransactionForRenderingStyle : Transaction
    {
        RenderingStyleOperationType m_operType;
        RenderingStyleHandle m_initialStyle;
        RenderingStyleHandle m_finalStyle;
        /// <summary>
        /// Position of the deleted style, recorded by Redo before removal and used by Undo to
        /// reinsert it there.
        /// </summary>
        int m_deletedStyleIndex;

        public TransactionForRenderingStyle(RenderingStyleOperationType type, RenderingStyleHandle initial, RenderingStyleHandle final, TransactionManager manager, Document doc) :
            base( manager, doc )
        {
            m_finalStyle = final;
            m_initialStyle = initial;
            m_operType = type;
        }

        public override void Undo()
        {
            switch (m_operType)
            {
                case RenderingStyleOperationType.Delete:
                    // The restored handle takes back the classification of the initial handle,
                    // undoing the Discard set by Redo.
                    m_finalStyle.Classification = m_initialStyle.Classification;
                    Document.RenderingStyleHandles.InsertBefore(m_finalStyle, m_deletedStyleIndex);
                    break;
                case RenderingStyleOperationType.Edit:
                    this.EditStyle(m_initialStyle);
                    break;
                case RenderingStyleOperationType.New:
                    Document.RenderingStyleHandles.Remove(m_finalStyle);
                    m_finalStyle.Classification = StyleClassification.Discard;
                    break;
                default:
                    break;
            }

            // Only a command that is a CommandEditRenderingStyle is notified; any other command
            // registered under that identifier is left alone.
            Command command = Document.Application.CommandManager.Commands[Names.Commands.CommandCreateNewStyle];

            if (command is CommandEditRenderingStyle)
            {
                (command as CommandEditRenderingStyle).FireEditStyleEvent();
            }

        }

        public override void UndoForDiscard()
        {
            throw new NotImplementedException();
        }

        public override void Redo()
        {
            switch (m_operType)
            {
                case RenderingStyleOperationType.Delete:
                    m_deletedStyleIndex = Document.RenderingStyleHandles.Indexof(m_finalStyle);
                    Document.RenderingStyleHandles.Remove(m_finalStyle);
                    m_finalStyle.Classification = StyleClassification.Discard;
                    break;
                case RenderingStyleOperationType.Edit:
                    this.EditStyle(m_finalStyle);
                    break;
                case RenderingStyleOperationType.New:
                    m_finalStyle.Classification = StyleClassification.User;
                    Document.RenderingStyleHandles.AddStyle(m_finalStyle);
                    break;
                default:
                    break;
            }

            Command command = Document.Application.CommandManager.Commands[Names.Commands.CommandCreateNewStyle];

            if (command is CommandEditRenderingStyle)
            {
                (command as CommandEditRenderingStyle).FireEditStyleEvent();
            }
        }

        /// <summary>
        /// Gives the document's style with the same UniqueIdentifier as the given handle's style
        /// that style, then rebuilds every local style derived from it. It returns without change
        /// when the handle or its style is null, or when no document style matches.
        /// </summary>
        private void EditStyle(RenderingStyleHandle basicStyleHandle)
        {
            RenderingStyleHandle updateStyleHandle = null;

            if (basicStyleHandle == null || basicStyleHandle.Style == null)
            {
                return;
            }

            // Get the defined style.  This needs to be updated.
            foreach (RenderingStyleHandle style in Document.RenderingStyleHandles)
            {
                if (style.Style.UniqueIdentifier == basicStyleHandle.Style.UniqueIdentifier)
                {
                    updateStyleHandle = style;
                    break;
                }
            }

            // If this defined style exists,
            // loop the local styles of all entities and replace those styles that base on this style.
            if (updateStyleHandle != null)
            {
                updateStyleHandle.Style = basicStyleHandle.Style; // update reference style
                // Each RefHandle holds a local style derived from the updated one and gets a fresh
                // clone of the new base. For example, a local copy with a red color override stays
                // red after its base is edited to blue, while its other properties follow the new
                // base.
                foreach (RenderingStyleHandle localStyleHandle in updateStyleHandle.RefHandles)
                {
                    RenderingStyle localStyle = localStyleHandle.Style;
                    if (localStyle != null)
                    {
                        RenderingStyle newLocalStyle = basicStyleHandle.Style.Clone();
                        // Opacity is kept only when the local style had the opacity override and
                        // the clone supports it; OpacityOverride returns a new style, whose
                        // override flag is then set.
                        if (newLocalStyle is ISupportOverrideOpacity && localStyle.IsOverride(OverrideMask.OpacityOverride))
                        {
                            float opacity = (localStyle as ISupportOverrideOpacity).Opacity;
                            newLocalStyle = (newLocalStyle as ISupportOverrideOpacity).OpacityOverride(opacity);
                            newLocalStyle.SetOverride(OverrideMask.OpacityOverride);
                        }
                        // Same rule for color, applied to the result of the opacity step so both
                        // overrides can survive.
                        if (newLocalStyle is ISupportOverrideColor && localStyle.IsOverride(OverrideMask.ColorOverride))
                        {
                            System.Drawing.Color color = (localStyle as ISupportOverrideColor).Color;
                            newLocalStyle = (newLocalStyle as ISupportOverrideColor).ColorOverride(color);
                            newLocalStyle.SetOverride(OverrideMask.ColorOverride);
                        }
                        localStyleHandle.Style = newLocalStyle; // update local style
                    }
                }
            }
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            Redo();

            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            throw new NotImplementedException();
        }
    }
}
