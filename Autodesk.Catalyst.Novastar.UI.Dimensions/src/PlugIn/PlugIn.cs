/*
 * Connects dimension handling to the host by subscribing to selection, context-menu, delete and
 * document events in OnActivate and removing the same handlers in OnDeactivate. OnCreateCommands
 * and OnCreateUI both read the static mApplication, so they throw if they run before OnActivate.
 * OnCreateUI makes the control context and the dimension ribbon category that the handlers use
 * later. Every selection handler finds a dimension with DimensionOf, which walks an object's path,
 * and then adorns it, adds the dimension tab, or shows a TextOptionsHUD for a single selected
 * dimension. The plug-in's own delete command decides both whether the host may delete and what
 * the delete does.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Adorners;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Commands;
using Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Ribbons.Categories;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Ribbons.Context;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn
{
    /// <summary>
    /// The dimensions plug-in: the commands that create and edit dimensions, their buttons on the
    /// home tab and the contextual dimension tab, the adorners and handles of a selected dimension,
    /// the text options beside a lone selected one, its context menu and its delete.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// The field is static, so all PlugIn instances share it. OnActivate sets it, and the
        /// command, UI and event handlers read it.
        /// </summary>
        private static Application mApplication;
        /// <summary>
        /// OnCreateUI sets this field. AddItem dereferences it, so a context-menu query for a
        /// dimension with an enabled command, arriving before OnCreateUI, would throw.
        /// </summary>
        private ControlContext mControlContext;
        /// <summary>
        /// This stays null until OnCreateUI runs, and while it is null the ribbon-category query
        /// adds nothing.
        /// </summary>
        private RibbonPageCategory mDimensionCategory;
        /// <summary>
        /// This holds the single open text options panel, or null. Only OnSelectionChanged sets it
        /// and only HideTextOptions clears it.
        /// </summary>
        private TextOptionsHUD mTextOptionsHUD;

        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.AutoActivate; }
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            // The plug-in registers no type factories and, below, no settings.
            get { return null; }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
            // The as cast gives null for an IApplication that is not the framework Application,
            // and the next line would then throw a NullReferenceException.
            mApplication = application as Application;
            SelectionEvents selectionEvents = mApplication.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventQuerySelectionAdorner += SelectionEvents_OnSelectionEventQuerySelectionAdorner;
            selectionEvents.OnSelectionEventQueryRibbonCategories += SelectionEvents_OnSelectionEventQueryRibbonCategories;
            // Select, unselect and empty selection all go to one handler. It works from the
            // document's current selection, not from the event's data.
            selectionEvents.OnSelectionEventSelect += SelectionEvents_OnSelectionChanged;
            selectionEvents.OnSelectionEventUnSelect += SelectionEvents_OnSelectionChanged;
            selectionEvents.OnSelectionEventSelectEmpty += SelectionEvents_OnSelectionChanged;
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents += ContextMenuEvents_OnContextMenuEventQueryContents;
            mApplication.ApplicationEvents.OnApplicationEventDelete += ApplicationEvents_OnApplicationEventDelete;
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted += ApplicationEvents_OnApplicationEventDeletePermitted;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated += DocumentEvents_OnDocumentEventDeactivated;
        }

        void IPlugIn.OnDeactivate()
        {
            SelectionEvents selectionEvents = mApplication.EventManager.SelectionEvents;
            // Each removal matches an addition in OnActivate. A handler left attached would keep
            // firing and would keep this instance reachable from the host's events.
            selectionEvents.OnSelectionEventQuerySelectionAdorner -= SelectionEvents_OnSelectionEventQuerySelectionAdorner;
            selectionEvents.OnSelectionEventQueryRibbonCategories -= SelectionEvents_OnSelectionEventQueryRibbonCategories;
            selectionEvents.OnSelectionEventSelect -= SelectionEvents_OnSelectionChanged;
            selectionEvents.OnSelectionEventUnSelect -= SelectionEvents_OnSelectionChanged;
            selectionEvents.OnSelectionEventSelectEmpty -= SelectionEvents_OnSelectionChanged;
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents -= ContextMenuEvents_OnContextMenuEventQueryContents;
            mApplication.ApplicationEvents.OnApplicationEventDelete -= ApplicationEvents_OnApplicationEventDelete;
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted -= ApplicationEvents_OnApplicationEventDeletePermitted;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated -= DocumentEvents_OnDocumentEventDeactivated;
            // Closes any open panel here, because once the handlers are removed no selection event
            // can close it.
            HideTextOptions();
        }

        void IPlugIn.OnCreateCommands()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
            // The ribbon helpers look these commands up by name and cast the result to handler
            // interfaces, so a command not added before they run leaves its controls with a null
            // handler.
            commands.Add(new CommandCreateLinearDimension(mApplication));
            commands.Add(new CommandCreateAngularDimension(mApplication));
            commands.Add(new CommandCreateRadiusDimension(mApplication));
            commands.Add(new CommandDiameterDimension(mApplication));
            commands.Add(new CommandChangeUnit(mApplication));
            commands.Add(new CommandEditDimensionText(mApplication));
            commands.Add(new CommandResetDimensionText(mApplication));
            commands.Add(new CommandEditDimensionPlane(mApplication));
            commands.Add(new CommandDelete(mApplication));
            commands.Add(new CommandFontBold(mApplication));
            commands.Add(new CommandFontItalic(mApplication));
            commands.Add(new CommandFontUnderline(mApplication));
            commands.Add(new CommandFontFamilies(mApplication));
            commands.Add(new CommandFontSizes(mApplication));
            commands.Add(new CommandFontColors(mApplication));
            commands.Add(new CommandLineColor(mApplication));
            commands.Add(new CommandLineWeight(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
            // The context is named by Globals.UniqueIdentifier, the assembly name. AddItem later
            // keeps the context-menu buttons it creates in this context.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            Ribbons.Dimensions.Create(mControlContext, mApplication);
            DimensionContext.Create(mControlContext, mApplication);
            // Only this result is kept. The ribbon-category handler adds it while any dimension is
            // selected.
            mDimensionCategory = DimensionSelection.Create(mControlContext, mApplication);
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        /// <summary>
        /// The dimension a path goes through, or null.
        /// </summary>
        private static AnnotativeDimension DimensionOf(PathedObject pathedObject)
        {
            // A null path yields null, so callers can pass selection entries or adorned objects
            // without checking them.
            if (pathedObject == null)
                return null;
            PathedObject path = new PathedObject(pathedObject);
            // PopToLast searches a new PathedObject built from the argument for an
            // AnnotativeDimension. When it returns true, path.Object is returned as that
            // dimension, otherwise null.
            return path.PopToLast(typeof(AnnotativeDimension), true) ? path.Object as AnnotativeDimension : null;
        }

        /// <summary>
        /// A selected dimension, or a part of one, is adorned with its handles.
        /// </summary>
        private void SelectionEvents_OnSelectionEventQuerySelectionAdorner(SelectionEventQueryAdornerContext context)
        {
            // If another handler already set an adorner, that adorner is kept rather than
            // replaced.
            if (context.Adorner != null || context.AdornedObject == null)
                return;
            object adorned = context.AdornedObject.Object;
            // Dimensions, dimension lines and witness lines are always adorned. A TextBlock is
            // adorned only when its path goes through a dimension, so text blocks elsewhere are
            // left to other handlers.
            if (adorned is AnnotativeDimension || adorned is DimensionLine || adorned is WitnessLine
                || (adorned is Autodesk.Catalyst.Components.Annotations.Objects.TextBlock && DimensionOf(context.AdornedObject) != null))
            {
                context.Adorner = new DimensionAdorner(context.AdornedObject, HighlightAdornerStyles.Selected);
            }
        }

        /// <summary>
        /// The dimension tab shows while a dimension is selected.
        /// </summary>
        private void SelectionEvents_OnSelectionEventQueryRibbonCategories(SelectionEventQueryRibbonCategoriesContext context)
        {
            if (context.SelectionSet == null || mDimensionCategory == null)
                return;
            Interactor interactor = mApplication.ActiveDocument != null ? mApplication.ActiveDocument.Interactors.ActiveInteractor : null;
            // An active interactor that forbids category exchange blocks the tab. With no document
            // or no active interactor, the check is skipped.
            if (interactor != null && !interactor.AllowRibbonCategoryExchange)
                return;
            // One dimension anywhere in the selection is enough: the category is added once and
            // the loop stops, so a mixed selection still shows the tab.
            foreach (PathedObject pathedObject in context.SelectionSet)
            {
                if (DimensionOf(pathedObject) != null)
                {
                    context.PageCategories.Add(mDimensionCategory);
                    return;
                }
            }
        }

        /// <summary>
        /// The text options show beside the text of a dimension selected alone.
        /// </summary>
        private void SelectionEvents_OnSelectionChanged(SelectionEventContext context)
        {
            Document document = mApplication.ActiveDocument;
            AnnotativeDimension dimension = null;
            // Only a selection of exactly one object can show the panel. Two selected dimensions,
            // or an empty selection, hide it.
            if (document != null && document.SelectionSet != null && document.SelectionSet.Count == 1)
            {
                dimension = DimensionOf(document.SelectionSet.GetAt(0));
            }
            if (dimension == null)
            {
                HideTextOptions();
                return;
            }
            // Selecting the same dimension again keeps the open panel instead of building it anew.
            if (mTextOptionsHUD != null && mTextOptionsHUD.Dimension == dimension)
                return;
            // The panel for the previous dimension is hidden before the new one is created, so at
            // most one panel is open.
            HideTextOptions();
            mTextOptionsHUD = new TextOptionsHUD(mApplication, document, dimension);
            mTextOptionsHUD.Show();
        }

        private void DocumentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
        {
            // The panel was built for the document that was active when it was created, so it
            // closes when a document is deactivated.
            HideTextOptions();
        }

        private void HideTextOptions()
        {
            if (mTextOptionsHUD != null)
            {
                // Setting the field to null after Hide makes a second call do nothing, so every
                // path can call this method without checking first.
                mTextOptionsHUD.Hide();
                mTextOptionsHUD = null;
            }
        }

        /// <summary>
        /// The menu of dimensions: edit and reset the text, the unit, the plane and delete, those
        /// that apply.
        /// </summary>
        private void ContextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            // Only dimension menu sources get items; other menus are left untouched.
            if (!(context.Source is ContextMenuDimensionSource || context.Source is ContextMenuDimensionsSource))
                return;
            // AddItem adds a button only when its command exists and is enabled, so the menu lists
            // just the actions that currently apply.
            AddItem(context.RibbonControls, Globals.CommandEditDimensionText, Properties.Resources.EditDimensionText, Statics.EditText);
            AddItem(context.RibbonControls, Globals.CommandResetDimensionText, Properties.Resources.ResetDimensionText, Statics.ResetText);
            AddItem(context.RibbonControls, Globals.CommandEditDimensionPlane, Properties.Resources.RibbonControlButtonEditPlane, Statics.EditPlane);
            // Delete uses the framework's own delete command and that command's existing ribbon
            // control, not the plug-in's CommandDelete. The control is added only when it is found
            // and the command is enabled.
            Command delete = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandDelete];
            RibbonControl deleteControl = delete != null ? mApplication.ControlManager.LookUpRibbonControlByCommand(delete) : null;
            if (deleteControl != null && delete.Enabled)
                context.RibbonControls.Add(deleteControl);
        }

        private void AddItem(RibbonControls controls, string commandId, string text, System.Drawing.Icon icon)
        {
            Command command = mApplication.CommandManager.Commands[commandId];
            if (command == null || !command.Enabled)
                return;
            // A button already defined under the command id is reused. A new one is created only
            // when none exists or the control under that id is not a button.
            RibbonControlButton button = mControlContext.ControlDefinitions.RibbonControls[commandId] as RibbonControlButton
                ?? mControlContext.ControlDefinitions.CreateRibbonControlButton(commandId);
            // Text, icon and handler are set on every call, so a reused button always has the
            // current values.
            button.Text = text;
            button.Icon = icon;
            button.Handler = command;
            controls.Add(button);
        }

        private void ApplicationEvents_OnApplicationEventDeletePermitted(ApplicationEventDeleteQueryContext context)
        {
            // This handler only ever sets IsPermitted to true, when the plug-in's delete command
            // is enabled, and otherwise leaves the answer from other handlers as it was.
            Command delete = mApplication.CommandManager.Commands[Globals.CommandDelete];
            if (delete != null && delete.Enabled)
                context.IsPermitted = true;
        }

        /// <summary>
        /// Delete removes the selected dimensions.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventDelete(ApplicationEventDeleteContext context)
        {
            Command delete = mApplication.CommandManager.Commands[Globals.CommandDelete];
            if (delete != null && delete.Enabled)
            {
                // The panel is hidden before the delete runs, so it never remains open for a
                // dimension that has just been removed.
                HideTextOptions();
                delete.Execute();
            }
        }
    }
}
