namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands.AnnotationStyleManager
{
    using System.Collections.Generic;

    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Style;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
    using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
    using Autodesk.Catalyst.Novastar.UI.Commands.Transactions;
    using Resources = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources;

    /// <summary>
    /// Command for Deleting a Style. 
    /// </summary>
    public class CommandDeleteStyle : CommandForStyle
    {
        /// <summary>
        /// Initializes a new instance of the CommandDeleteStyle class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandDeleteStyle(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            // Shown as the command's display name.
            UserName = Resources.CommandDeleteStyle;
        }

        /// <summary>
        /// Gets a value indicating whether this command is Enabled or not.
        /// </summary>
        /// <value>
        /// If enabled returns true else returns false.
        /// </value>
        public override bool Enabled
        {
            get
            {
                // Needs an open document with at least one selected item, since the style to
                // delete comes from the selection.
                if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count <= 0)
                {
                    return false;
                }

                List<IStyleOwner> selectedStyleOwners = SelectedStyleOwners;
                // Returns false whenever HasDifferentStyle reports true for the selected owners.
                if (HasDifferentStyle(selectedStyleOwners))
                {
                    return false;
                }

                // Enabled as soon as one owner has a style that is neither read-only nor the
                // default. Owners without a style handle are skipped, so a selection where all are
                // skipped stays disabled.
                foreach (IStyleOwner styleOwner in selectedStyleOwners)
                {
                    IStyleHandle style = styleOwner.GetStyleHandle();
                    if (style == null)
                    {
                        continue;
                    }

                    if (style.Style.ReadOnly || style.IsDefault)
                    {
                        continue;
                    }

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandDeleteStyle;
            }
        }

        /// <summary>
        /// Called when execute is being called.
        /// </summary>
        protected override void OnExecute()
        {
            IllustrationDocument muDocument = ModelDocument as IllustrationDocument;

            if (muDocument == null)
            {
                return;
            }

            // A null handle means there is no style to delete, and the method returns before
            // drawing is suspended.
            IStyleHandle styleHandle = GetExecuteContext();
            if (styleHandle == null)
            {
                return;
            }

            // Drawing stays suspended until DrawResume at the end of this method.
            muDocument.DrawSuspend();

            TransactionManager transactionManager = muDocument.Application.TransactionManager;
            StyleManager styleManager = muDocument.StyleManager;
            IStyleHandle oldDefaultStyleHandle = styleManager.GetDefaultStyleHandle(styleHandle.StyleOwnerType);
            bool changedDefaultStyleHandle = false;
            // When the deleted style is the current default, the first other handle in the collection
            // becomes the default. oldDefaultStyleHandle then holds that replacement, so the
            // style's users move to it.
            if (oldDefaultStyleHandle == styleHandle)
            {
                IStyleHandleCollection styleHandleCollection = styleManager.GetStyleHandleCollection(styleHandle.StyleOwnerType);
                IStyleHandle replaceHandle = null;
                foreach (IStyleHandle temp in styleHandleCollection)
                {
                    if (temp == styleHandle)
                    {
                        continue;
                    }

                    replaceHandle = temp;
                    break;
                }

                styleManager.SetDefaultStyleHandle(replaceHandle);
                oldDefaultStyleHandle = replaceHandle;
                changedDefaultStyleHandle = true;
            }

            muDocument.BeginTransaction(this, true);
            {
                // Built before any change is made, with the deleted handle, the handle users move
                // to, and whether the default changed.
                TransactionForDeleteStyle transaction = new TransactionForDeleteStyle(
                    transactionManager,
                    muDocument,
                    styleHandle,
                    oldDefaultStyleHandle, 
                    changedDefaultStyleHandle);

                // The handle is taken out of every style set before its users are reassigned and
                // the handle is removed.
                foreach (StyleSet styleSet in muDocument.StyleManager.StyleSets.Values)
                {
                    styleSet.RemoveStyle(styleHandle);
                }

                {
                    // Cache the collection of users of this style.
                    List<IStyleOwner> users = new List<IStyleOwner>(styleHandle.Users);

                    // Reset all the users to use the new default style.
                    foreach (IStyleOwner user in users)
                    {
                        user.SetStyleHandle(oldDefaultStyleHandle);
                    }

                    // Delete the old style.
                    muDocument.StyleManager.RemoveStyleHandle(styleHandle);

                    // The transaction is started and committed only after all changes are made,
                    // then the document transaction is closed.
                    transactionManager.StartTransaction(muDocument, transaction);
                    transaction.Commit();
                    muDocument.EndTransaction();
                    // With an empty selection, Enabled returns false until something new is
                    // selected.
                    muDocument.SelectionSet.Clear();

                    // Resumes the drawing suspended above.
                    muDocument.StyleManager.Document.DrawResume(true);
                }
            }
        }
    }
}
