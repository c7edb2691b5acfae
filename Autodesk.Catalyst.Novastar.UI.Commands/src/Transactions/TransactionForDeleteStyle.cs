/*
 * Keeps what is needed to undo and redo the deletion of a style handle. The constructor must run
 * while the style still exists, because it copies the handle's users and, for each style set in
 * the document that maps the handle to a style, that style. Undo rebuilds in dependency order: the
 * handle goes into the manager, then the styles into their sets, then the users, then the default.
 * Redo tears down in reverse, with the default and the users moved to the replacement and the
 * handle removed last. Abort and UndoForDiscard both restore through Undo.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    /// <summary>
    /// Records the deletion of a style: made before anything changes, it keeps the style sets that
    /// hold the style and the style's users; undone, the style comes back into its sets, to its
    /// users and, when it was, as the default of its kind. The users of a deleted style use the
    /// replacement style.
    /// </summary>
    public class TransactionForDeleteStyle : Transaction
    {
        private IStyleHandle mDeletedStyleHandle;
        private IStyleHandle mReplacementStyleHandle;
        private bool mChangedDefaultStyleHandle;
        /// <summary>
        /// A copy taken at construction, so it stays fixed while the deletion moves the live users
        /// to the replacement.
        /// </summary>
        private List<IStyleOwner> mUsers;
        /// <summary>
        /// The keys are only the sets that held the style, and each value is the very style that
        /// set held, so Undo puts back the same object.
        /// </summary>
        private Dictionary<StyleSet, Style> mStyleSets = new Dictionary<StyleSet, Style>();

        public TransactionForDeleteStyle(TransactionManager transactionMgr, IllustrationDocument doc, IStyleHandle deletedStyleHandle,
            IStyleHandle replacementStyleHandle, bool changedDefaultStyleHandle)
            : base(transactionMgr, doc)
        {
            mDeletedStyleHandle = deletedStyleHandle;
            mReplacementStyleHandle = replacementStyleHandle;
            mChangedDefaultStyleHandle = changedDefaultStyleHandle;
            mUsers = new List<IStyleOwner>(deletedStyleHandle.Users);
            foreach (StyleSet styleSet in doc.StyleManager.StyleSets.Values)
            {
                Style style;
                // Sets without the handle are left out, so Undo and Redo touch only the sets that
                // held it.
                if (styleSet.GetStyleFromHandle(deletedStyleHandle, out style))
                {
                    mStyleSets[styleSet] = style;
                }
            }
        }

        private StyleManager StyleManager
        {
            get { return (Document as IllustrationDocument).StyleManager; }
        }

        public override void Undo()
        {
            // The handle must be back in the manager before the sets, users and default refer to
            // it again.
            StyleManager.AddStyleHandle(mDeletedStyleHandle);
            foreach (KeyValuePair<StyleSet, Style> styleSet in mStyleSets)
            {
                styleSet.Key.AddStyle(mDeletedStyleHandle, styleSet.Value);
            }
            foreach (IStyleOwner user in mUsers)
            {
                user.SetStyleHandle(mDeletedStyleHandle);
            }
            if (mChangedDefaultStyleHandle)
            {
                // The default is restored only when the deletion had changed it; otherwise it is
                // left alone.
                StyleManager.SetDefaultStyleHandle(mDeletedStyleHandle);
            }
        }

        public override void Redo()
        {
            if (mChangedDefaultStyleHandle)
            {
                // The default moves off the deleted handle first, so it never names the handle
                // after the removal at the end.
                StyleManager.SetDefaultStyleHandle(mReplacementStyleHandle);
            }
            foreach (StyleSet styleSet in mStyleSets.Keys)
            {
                styleSet.RemoveStyle(mDeletedStyleHandle);
            }
            foreach (IStyleOwner user in mUsers)
            {
                user.SetStyleHandle(mReplacementStyleHandle);
            }
            // This runs last, after no set, user or default refers to the handle.
            StyleManager.RemoveStyleHandle(mDeletedStyleHandle);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
