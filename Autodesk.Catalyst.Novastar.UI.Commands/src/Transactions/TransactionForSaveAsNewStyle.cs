/*
 * Extends the style-add record for the case where a style owner is switched to a newly saved
 * style. The constructor captures the owner's current style handle and a copy of its
 * overridden-property flags, and Commit copies the flags again as the final state. Undo removes
 * the new style and restores the initial handle and flags. Redo re-adds the style, points the
 * owner at it and reapplies the final flags, so Commit must run after the owner has been updated.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Transactions
{
    internal class TransactionForSaveAsNewStyle : TransactionForAddStyle
    {
        public TransactionForSaveAsNewStyle(TransactionManager transMgr, IllustrationDocument doc, IStyleOwner styleOwner, IStyleHandle styleHandle)
            : base(transMgr, doc, styleHandle)
        {
            mCurrentStyleOwner = styleOwner;
            mInitialStyleHandle = styleOwner.GetStyleHandle();
            if (mCurrentStyleOwner.OverriddenProperties != null)
            {
                // A copy is taken so that later edits to the owner's dictionary leave the saved
                // initial state unchanged.
                mInitialProps = new Dictionary<string, bool>(mCurrentStyleOwner.OverriddenProperties);
            }
        }

        public override void Undo()
        {
            base.Undo();
            // A null initial handle is not written back, so the owner keeps the new handle while
            // its flags are still restored.
            if (mInitialStyleHandle != null)
            {
                mCurrentStyleOwner.SetStyleHandle(mInitialStyleHandle);
            }
            mCurrentStyleOwner.OverriddenProperties = mInitialProps;
        }

        public override void Redo()
        {
            base.Redo();
            mCurrentStyleOwner.SetStyleHandle(CurrentStyleHandle);
            mCurrentStyleOwner.OverriddenProperties = mFinalProps;
        }

        public override void Commit()
        {
            if (mCurrentStyleOwner.OverriddenProperties != null)
            {
                mFinalProps = new Dictionary<string, bool>(mCurrentStyleOwner.OverriddenProperties);
            }
            TransactionManager.CommitTransaction(this);
        }

        private IStyleOwner mCurrentStyleOwner;
        private IStyleHandle mInitialStyleHandle;

        private Dictionary<string, bool> mInitialProps;
        private Dictionary<string, bool> mFinalProps;
    }
}   
