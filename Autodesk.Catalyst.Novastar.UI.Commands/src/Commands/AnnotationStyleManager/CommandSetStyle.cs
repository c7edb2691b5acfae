/*
 * Applies, defaults and copies annotation styles of an illustration document. CommandSetStyle and
 * its gallery variant differ only in how PickedStyleHandle finds the style. Both give that style
 * to each selected owner of a matching kind inside one document transaction, with one nested
 * transaction per owner. CommandSetAsDefaultStyle and CommandDuplicateStyle instead work on the
 * style that GetExecuteContext returns, and are enabled only while HasDifferentStyle reports
 * false. None of them acts unless the model document is an IllustrationDocument.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands.AnnotationStyleManager
{
    /// <summary>
    /// Gives the selected annotations the style picked in the style list (the Tag of the check
    /// box), without their overrides, in one undoable step.
    /// </summary>
    public class CommandSetStyle : CommandForStyle
    {
        public CommandSetStyle(Application application) : base(application)
        {
            UserName = Properties.Resources.CommandSetStyle;
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandSetStyle; }
        }

        public override bool Enabled
        {
            // Enabled looks only at the document kind and the selection. A missing picked style is
            // caught in OnExecute instead, which then returns before any transaction starts.
            get { return ModelDocument is IllustrationDocument && SelectedStyleOwners.Count > 0; }
        }

        /// <summary>
        /// The style picked: the Tag of the control that ran the command, or a style itself.
        /// </summary>
        protected virtual IStyleHandle PickedStyleHandle
        {
            get
            {
                // A ribbon control whose Tag is not a style yields null; it does not fall back to
                // ExecuteContext. Any other context is taken as the style itself, so a caller may
                // pass an IStyleHandle directly.
                RibbonControl control = ExecuteContext as RibbonControl;
                return control != null ? control.Tag as IStyleHandle : ExecuteContext as IStyleHandle;
            }
        }

        protected override void OnExecute()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            IStyleHandle styleHandle = PickedStyleHandle;
            List<IStyleOwner> owners = SelectedStyleOwners;
            // Any missing piece ends the command before BeginTransaction, so these cases create no
            // undo step.
            if (document == null || styleHandle == null || owners.Count == 0)
            {
                return;
            }
            // The document transaction groups all per-owner transactions into one undo step, and
            // EndTransaction after the loop closes it.
            document.BeginTransaction(this, true);
            foreach (IStyleOwner owner in owners)
            {
                // Only owners of the kind the style is for take it.
                if (styleHandle.StyleOwnerType != null && !styleHandle.StyleOwnerType.IsInstanceOfType(owner))
                {
                    // A null StyleOwnerType lets every owner through. Otherwise an owner that is
                    // not an instance of that type keeps its style and gets no transaction.
                    continue;
                }
                // Each owner's transaction is started before any change and committed after both
                // changes, so it covers the cleared overrides and the new style together.
                TransactionForSetStyle transaction = new TransactionForSetStyle(Application.TransactionManager, document, owner);
                Application.TransactionManager.StartTransaction(document, transaction);
                // Overrides are cleared first, so the owner shows the style as defined rather than
                // keeping its own per-property changes.
                owner.OverriddenProperties = null;
                owner.SetStyleHandle(styleHandle);
                transaction.Commit();
            }
            document.EndTransaction();
            // The selection is emptied after the change, including owners that the type check
            // skipped.
            document.SelectionSet.Clear();
        }
    }

    /// <summary>
    /// Set style from the style gallery: the style is the Tag of the gallery item picked.
    /// </summary>
    public class CommandSetStyleFromGalleryItem : CommandSetStyle
    {
        public CommandSetStyleFromGalleryItem(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandSetStyleFromGalleryItem; }
        }

        protected override IStyleHandle PickedStyleHandle
        {
            get
            {
                RibbonControlGallery gallery = ExecuteContext as RibbonControlGallery;
                if (gallery != null)
                {
                    // When the context is a gallery with no selected item, the result is null and
                    // the command does nothing. Only non-gallery contexts fall back to the base
                    // rule.
                    return gallery.SelectedItem == null ? null : gallery.SelectedItem.Tag as IStyleHandle;
                }
                return base.PickedStyleHandle;
            }
        }
    }

    /// <summary>
    /// Makes the style of the selection the default of its kind, for the annotations made next.
    /// </summary>
    public class CommandSetAsDefaultStyle : CommandForStyle
    {
        public CommandSetAsDefaultStyle(Application application) : base(application)
        {
            UserName = Properties.Resources.CommandSetAsDefaultStyle;
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandSetAsDefaultStyle; }
        }

        public override bool Enabled
        {
            get
            {
                // Mixed styles in the selection, or a document that is not an illustration,
                // disable the command before the style is even looked up.
                if (!(ModelDocument is IllustrationDocument) || HasDifferentStyle())
                {
                    return false;
                }
                IStyleHandle styleHandle = GetExecuteContext();
                // A style that is already the default leaves the command disabled, so the command
                // cannot set the same default twice.
                return styleHandle != null && !styleHandle.IsDefault;
            }
        }

        protected override void OnExecute()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            IStyleHandle styleHandle = GetExecuteContext();
            if (document == null || styleHandle == null)
            {
                return;
            }
            // The default is set directly on the style manager, with no transaction recorded here,
            // and Dirty then marks the document as changed.
            document.StyleManager.SetDefaultStyleHandle(styleHandle);
            document.Dirty();
        }
    }

    /// <summary>
    /// Adds a copy of the style of the selection, under a free name, in one undoable step.
    /// </summary>
    public class CommandDuplicateStyle : CommandForStyle
    {
        public CommandDuplicateStyle(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandDuplicateStyle; }
        }

        public override bool Enabled
        {
            // This is the same gate as CommandSetAsDefaultStyle without the check for an existing
            // default, so any single style can be copied.
            get { return ModelDocument is IllustrationDocument && !HasDifferentStyle() && GetExecuteContext() != null; }
        }

        protected override void OnExecute()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            IStyleHandle styleHandle = GetExecuteContext();
            if (document == null || styleHandle == null)
            {
                return;
            }
            // The copy is made against the active style asset and renamed before it is added, so
            // AddStyleHandle receives it under the free name that GetAvailableCustomName returned.
            IStyleHandle copy = styleHandle.Clone(document.GetActiveStyleAsset());
            copy.DisplayName = document.StyleManager.GetAvailableCustomName(copy);
            // The document transaction is begun with UserName. The add itself is recorded by a
            // TransactionForAddStyle that is started before AddStyleHandle and committed after it.
            document.BeginTransaction(UserName, true);
            TransactionForAddStyle transaction = new TransactionForAddStyle(Application.TransactionManager, document, copy);
            Application.TransactionManager.StartTransaction(document, transaction);
            document.StyleManager.AddStyleHandle(copy);
            transaction.Commit();
            document.EndTransaction();
        }
    }
}
