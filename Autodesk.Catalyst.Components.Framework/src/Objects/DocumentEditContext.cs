using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Core.Utility;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// DocumentEditContext keeps track of the currently active entity for the document.
    /// </summary>
    public abstract class DocumentEditContext
    {
        #region Methods
        public DocumentEditContext( Document document )
        {
            mDocument = document;
            // This abstract call runs before the subclass constructor and before
            // mSelectionPageCategories is created. Overrides must not touch subclass fields or
            // ActiveSelectionPageCategories.
            ActivateDefaultObject();

            mSelectionPageCategories = new RibbonPageCategories();
        }

        /// <summary>
        /// @brief Activates the default object for this Context.
        /// </summary>
        public abstract void ActivateDefaultObject();
        
        /// <summary>
        /// @brief Assigns the target to the Context's target.
        /// </summary>
        /// <param name="newTarget">The new target.</param>
        /// <returns>True if the target of the DocumentEditContext was changed.</returns>
        public abstract bool PushActiveObject( PathedObject newTarget );

        /// <summary>
        /// @brief Assigns the target of this Context to a that of its parent.
        /// </summary>
        public abstract void PopActiveObject();

        /// <summary>
        /// @brief Removes all targets besides the default target.
        /// </summary>
        public abstract void PopActiveObjects();

        /// <summary>
        /// @brief Takes a PathedObject that came from the Picking system and
        /// returns the best target in its place given the current target
        /// selections.
        /// </summary>
        /// <param name="incomingObject">The incoming object from a pick that
        /// needs to be adjusted.</param>
        /// <returns>The best target given the current target states.</returns>
        public abstract PathedObject ScopePathedObject( PathedObject incomingObject );

        /// <summary>
        /// @brief Update the active selection ribbon for the document.  When the user selects an object in the document it
        /// is acceptable for the new ribbon to appear at the end of the current list of ribbons.
        /// </summary>
        public void UpdateActiveSelectionPageCategories()
        {
            // Without a ribbon there is nothing to update, so the categories from the previous
            // update are left in place.
            if( Document == null || Document.Application == null || Document.Application.ControlManager == null ||
                    Document.Application.ControlManager.Ribbon == null )
            {
                return;
            }

            // The page this context pushed is popped before the categories are rebuilt, so every
            // push is balanced by exactly one pop.
            if (mPreviouslySelectedPage != null)
            {
                Document.Application.ControlManager.Ribbon.PopSelectedPage();
                mPreviouslySelectedPage = null;
            }

            //Remove any existing categories.
            foreach (RibbonPageCategory category in mSelectionPageCategories)
            {
                Document.Application.ControlManager.Ribbon.PageCategories.Remove(category);
            }

            //Clear the list so we know there is no ribbon categories out.
            mSelectionPageCategories.Clear();

            //Now add new categories.
            Autodesk.Catalyst.Components.Framework.Events.SelectionEventQueryRibbonCategoriesContext queryContext = 
                new Autodesk.Catalyst.Components.Framework.Events.SelectionEventQueryRibbonCategoriesContext(Document, mSelectionPageCategories, Document);
            // Handlers add their categories to mSelectionPageCategories through the query context
            // and can set PageToSelect.
            Document.Application.EventManager.SelectionEvents.FireQueryRibbonCategories(queryContext);

            RibbonPage selectedPage = queryContext.PageToSelect;
            foreach (RibbonPageCategory category in mSelectionPageCategories)
            {
                //No commands have indicated what the selected category should be so default to the first page in the first category.
                if(selectedPage == null && category.Pages.Count > 0)
                {
                    selectedPage = category.Pages[0];
                }
                Document.Application.ControlManager.Ribbon.PageCategories.Add(category);
            }

            Interactor activeInteractor = Document.Interactors.ActiveInteractor;
            if (selectedPage != null)
            {
                // The selected page is pushed only if the active interactor allows it. If it is
                // not pushed, mPreviouslySelectedPage stays null and the next update pops nothing.
                if (activeInteractor == null || activeInteractor.AllowRibbonCategoryActivation == true)
                {
                    Document.Application.ControlManager.Ribbon.PushSelectedPage(selectedPage);
                    mPreviouslySelectedPage = selectedPage;
                }
            }
        }

        /// <summary>
        /// @brief Update the active command ribbon for the document.  When the user selects a command from a ribbon it is
        /// desireable for the new ribbon to replace the current command ribbon.
        /// </summary>
        public void UpdateActiveCommandPageCategories()
        {
            // This follows the same steps as UpdateActiveSelectionPageCategories but asks the
            // command manager. It shares the same category list and pushed page, so each call
            // replaces what the other added.
            if (Document == null || Document.Application == null || Document.Application.ControlManager == null ||
                    Document.Application.ControlManager.Ribbon == null)
            {
                return;
            }

            if (mPreviouslySelectedPage != null)
            {
                Document.Application.ControlManager.Ribbon.PopSelectedPage();
                mPreviouslySelectedPage = null;
            }

            //Remove any existing categories.
            foreach (RibbonPageCategory category in mSelectionPageCategories)
            {
                Document.Application.ControlManager.Ribbon.PageCategories.Remove(category);
            }

            //Clear the list so we know there is no ribbon categories out.
            mSelectionPageCategories.Clear();

            //Now add new categories.
            CommandEventQueryRibbonCategoriesContext queryContext = new CommandEventQueryRibbonCategoriesContext(Document, mSelectionPageCategories, Document);
            // Handlers fill mSelectionPageCategories and can choose PageToSelect.
            Document.Application.CommandManager.FireQueryRibbonCategories(queryContext);

            RibbonPage selectedPage = queryContext.PageToSelect;
            foreach (RibbonPageCategory category in mSelectionPageCategories)
            {
                //No commands have indicated what the selected category should be so default to the first page in the first category.
                if(selectedPage == null && category.Pages.Count > 0)
                {
                    selectedPage = category.Pages[0];
                }
                Document.Application.ControlManager.Ribbon.PageCategories.Add(category);
                
            }
            Interactor activeInteractor = Document.Interactors.ActiveInteractor;
            if (selectedPage != null)
            {
                // The page is pushed, and remembered for popping, only if the active interactor
                // allows category activation.
                if (activeInteractor == null || activeInteractor.AllowRibbonCategoryActivation == true)
                {
                    Document.Application.ControlManager.Ribbon.PushSelectedPage(selectedPage);
                    mPreviouslySelectedPage = selectedPage;
                }
            }
        }

        /// <summary>
        /// @brief Switches the active context to an embedded child document on this current context.  This method assumes that the source
        /// document (the document this functio is called on), will be handling the visibility of the child document passed to this
        /// method.  For any embedded document the document to be displayed should be passed in rather than a new document.
        /// </summary>
        /// <param name="embeddedDocument">The document to display and allow control of.</param>
        public void EditChildDocument(Document embeddedDocument)
        {
            //Record this document as the parent of the embedded document.
            embeddedDocument.ActiveSheet.EditContext.mParentDocument = this.Document;
            // Assigning DisplayName to itself goes through its setter again.
            embeddedDocument.Visible = true;
            embeddedDocument.DisplayName = embeddedDocument.DisplayName;
            //Make this document invisible
            this.Document.Visible = false;

            mChildDocument = embeddedDocument;
            // The handler is detached again when the window closes. Calling this again before the
            // child closes adds a second subscription.
            mChildDocument.DefaultWindow.OnWindowClose += DefaultWindow_OnWindowClose;
        }

        /// <summary>
        /// Close the current child document and switch back to the parent context.
        /// </summary>
        public void CloseChildDocument()
        {
            if (mChildDocument == null)
            {
                return;
            }

            // The child's parent link is not cleared here.
            if (mChildDocument.Visible)
            {
                mChildDocument.Visible = false;
            }
            this.Document.Visible = true;

            if (mChildDocument.DefaultWindow != null)
            {
                mChildDocument.DefaultWindow.OnWindowClose -= DefaultWindow_OnWindowClose;
            }
            mChildDocument = null;
        }

        /// <summary>
        /// Called when the window of the child document closes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DefaultWindow_OnWindowClose(object sender, Window.WindowCloseEventArgs e)
        {
            // The handler is detached before closing so a repeat close event does not run it
            // again.
            if (mChildDocument.DefaultWindow != null)
            {
                mChildDocument.DefaultWindow.OnWindowClose -= DefaultWindow_OnWindowClose;
            }
            CloseChildDocument();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the document for this context.
        /// </summary>
        public Document Document
        {
            get
            {
                return mDocument;
            }
        }

        /// <summary>
        /// @brief Obtains the pathed object that this context corresponds to.
        /// </summary>
        public abstract PathedObject ActiveObject { get; }

        /// <summary>
        /// @brief Retrieves the number of actives objects for this context.
        /// </summary>
        public abstract int ActiveObjects { get; }

        /// <summary>
        /// Returns the ribbon page categories for the selection ribbon.
        /// </summary>
        public RibbonPageCategories ActiveSelectionPageCategories
        {
            get
            {
                return mSelectionPageCategories;
            }
        }

        /// <summary>
        /// Returns the child document for this document.
        /// If no child document is present, it returns null.
        /// </summary>
        public Document ChildDocument
        {
            get
            {
                return mChildDocument;
            }
        }

        /// <summary>
        /// Stores the parent document of this document if this document is a child document.
        /// </summary>
        public Document ParentDocument
        {
            get
            {
                return mParentDocument;
            }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// The document this context is belonged to.
        /// </summary>
        private Document mDocument;

        /// <summary>
        /// The current embedded child document.
        /// </summary>
        private Document mChildDocument;

        /// <summary>
        /// Stores the parent document of this document if this document is a child document.
        /// </summary>
        private Document mParentDocument;

        /// <summary>
        /// Holds the previously selected ribbon page so it can be popped off when the ribbon pages are invalidated.
        /// </summary>
        private Autodesk.Catalyst.Components.Controls.Objects.RibbonPage mPreviouslySelectedPage;

        /// <summary>
        /// Holds the current ribbon page categories which are used by the document for selection interactions.
        /// </summary>
        private RibbonPageCategories mSelectionPageCategories;

        #endregion
    }
}
