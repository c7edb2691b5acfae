/*
 * Connects section planes and section groups to a host application through its plug-in lifecycle.
 * OnActivate stores the application in static state and subscribes the event handlers, and
 * OnCreateCommands registers the section commands. OnCreateUI then builds ribbon buttons once and
 * keeps them in static fields; it reads mApplication and resolves button handlers from the command
 * dictionary that OnCreateCommands fills. Context menus take two steps: the show handler picks a
 * menu window by source type, then ShowContextMenu fires a query-contents event that this class
 * answers with the stored buttons whose commands are enabled. Delete keys end section edit
 * interactors and run the delete commands, adorner queries decorate top-level modifier components,
 * and saved-selection changes re-clip the matching section groups.
 */
using System;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Adorners;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Menus;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Ribbons;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.Novastar.UI.Commands;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn
{
  using Components = Autodesk.Catalyst.Components;
  /// <summary>
  /// Plug-in entry point whose state is all static, so every handler below reads the same
  /// application and buttons however many times the host calls in.
  /// </summary>
  class PlugIn : IPlugIn
  {
    #region Member Data

    /// <summary>
    /// Set in OnActivate by an as-cast of the host's IApplication; every handler and helper reads
    /// commands, documents and event managers through it.
    /// </summary>
    private static Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

    /// <summary>
    /// Created in OnCreateUI under this plug-in's identifier; its control definitions create every
    /// button and also the separator built for each hatching-style menu.
    /// </summary>
    private static ControlContext mControlContext = null;
    /// <summary>
    /// Buttons are created once in OnCreateUI and the same instances are added to each context menu
    /// by the Add*Item helpers, not rebuilt per menu.
    /// </summary>
    private static RibbonControlButton mDeleteBtn;
    private static RibbonControlButton mFlipBtn;
    private static RibbonControlButton mEditBtn;
    private static RibbonControlButton mAddBtn;
    private static RibbonControlButton mEditGroupBtn;

    /// <summary>
    /// Added after a line separator when the right-clicked component is clipped by a section plane.
    /// </summary>
    private static RibbonControlButton mHatchingStyleButton;
    #endregion

    #region Properties

    /// <summary>
    /// Gets the static reference to the IApplication object of the plug-in
    /// </summary>
    public static Components.Framework.Objects.Application Application { get { return mApplication; } }

    /// <summary>
    /// Gets the unique identifier of the plug-in
    /// </summary>
    string IPlugIn.UniqueIdentifier
    {
      // The same identifier names the control context created in OnCreateUI.
      get { return Globals.UniqueIdentifier; }
    }

    /// <summary>
    /// Gets the flags of the plug-in
    /// </summary>
    PlugInFlags IPlugIn.Flags
    {
      get { return PlugInFlags.AutoActivate; }
    }

    #endregion

    /// <summary>
    /// Plugin Activate
    /// </summary>
    /// <param name="application"></param>
    void IPlugIn.OnActivate(IApplication application)
    {
      // The subscriptions below must mirror those removed in OnDeactivate, or the static event
      // sources keep calling these handlers after deactivation.
      mApplication = application as Application;

      // Context menu events
      ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
      // QueryContents fills a menu's control list and Show builds the menu window; ShowContextMenu
      // fires QueryContents again, so both handlers take part in one menu.
      contextMenuEvents.OnContextMenuEventQueryContents += ContextMenuEvents_OnContextMenuEventQueryContents;
      contextMenuEvents.OnContextMenuEventShow += ContextMenuEvents_OnContextMenuEventShow;

      // Application events
      ApplicationEvents applicationEvents = mApplication.ApplicationEvents;
      // DeletePermitted decides whether a delete is allowed and Delete performs it; both consult
      // the same two section delete commands.
      applicationEvents.OnApplicationEventDelete += ApplicationEvents_OnApplicationEventDelete;
      applicationEvents.OnApplicationEventDeletePermitted += ApplicationEvents_OnApplicationEventDeletePermitted;

      // Selection events
      SelectionEvents selectionEvents = mApplication.EventManager.SelectionEvents;
      // Highlight and selection adorner queries share logic and differ only in the adorner style
      // they pass.
      selectionEvents.OnSelectionEventQueryHighlightAdorner += selectionEvents_OnSelectionEventQueryHighlightAdorner;
      selectionEvents.OnSelectionEventQuerySelectionAdorner += selectionEvents_OnSelectionEventQuerySelectionAdorner;

      // Section group events
      SavedSelectionEvents savedSelectionEvents = mApplication.EventManager.SavedSelectionEvents;
      // Adding or removing items in a saved selection can change a section group's included
      // instances, so both events lead to re-clipping.
      savedSelectionEvents.OnSavedSelectionItemAdded += SavedSelectionEvents_OnSavedSelectionItemAdded;
      savedSelectionEvents.OnSavedSelectionItemRemoved += SavedSelectionEvents_OnSavedSelectionItemRemoved;
    }

    /// <summary>
    /// Plugin Deactivate
    /// </summary>
    void IPlugIn.OnDeactivate()
    {
      // Removes exactly the handlers added in OnActivate, using the same event sources reached
      // through mApplication.
      ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
      contextMenuEvents.OnContextMenuEventQueryContents -= ContextMenuEvents_OnContextMenuEventQueryContents;
      contextMenuEvents.OnContextMenuEventShow -= ContextMenuEvents_OnContextMenuEventShow;

      ApplicationEvents applicationEvents = mApplication.ApplicationEvents;
      applicationEvents.OnApplicationEventDelete -= ApplicationEvents_OnApplicationEventDelete;
      applicationEvents.OnApplicationEventDeletePermitted -= ApplicationEvents_OnApplicationEventDeletePermitted;

      // Selection events
      SelectionEvents selectionEvents = mApplication.EventManager.SelectionEvents;
      selectionEvents.OnSelectionEventQueryHighlightAdorner -= selectionEvents_OnSelectionEventQueryHighlightAdorner;
      selectionEvents.OnSelectionEventQuerySelectionAdorner -= selectionEvents_OnSelectionEventQuerySelectionAdorner;

      SavedSelectionEvents savedSelectionEvents = mApplication.EventManager.SavedSelectionEvents;
      savedSelectionEvents.OnSavedSelectionItemAdded -= SavedSelectionEvents_OnSavedSelectionItemAdded;
      savedSelectionEvents.OnSavedSelectionItemRemoved -= SavedSelectionEvents_OnSavedSelectionItemRemoved;
    }

    /// <summary>
    /// Create PlugIn-specific Commands and assign them to the Command Manager's Command dictionary
    /// </summary>
    void IPlugIn.OnCreateCommands()
    {
      // Each command gets the shared application; later lookups by the Globals names, such as
      // CommandFlipSectionPlane, depend on these registrations.
      Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
      commands.Add(new CommandCreateTopSectionPlane(mApplication));
      commands.Add(new CommandCreateRightSectionPlane(mApplication));
      commands.Add(new CommandCreateFrontSectionPlane(mApplication));
      commands.Add(new CommandCreateFaceSectionPlane(mApplication));
      commands.Add(new CommandCreateThreeQuarterSectionPlane(mApplication));
      commands.Add(new CommandDeleteSectionPlane(mApplication));
      commands.Add(new CommandFlipSectionPlane(mApplication));
      commands.Add(new CommandEditSectionPlane(mApplication));
      commands.Add(new CommandEditSectionGroup(mApplication));
      commands.Add(new CommandDeleteSectionGroup(mApplication));
      commands.Add(new CommandCreateSectionPlaneForGroup(mApplication));
      commands.Add(new CommandHatchingStyle(mApplication));
      commands.Add(new CommandSectionGroupIncludeAll(mApplication));
      commands.Add(new CommandSectionGroupRedefineComponents(mApplication));
      commands.Add(new CommandSectionGroupExcludeAll(mApplication));
    }

    /// <summary>
    /// Destroy PlugIn-specific Commands associated with the Command Manager's Command dictionary
    /// PlugIn-specific Commands should be disposed here
    /// </summary>
    void IPlugIn.OnDestroyCommands()
    {
    }

    /// <summary>
    /// Create PlugIn-specific User Interface
    /// </summary>
    void IPlugIn.OnCreateUI()
    {
      mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

      // Identifier of the modeling commands plug-in; if its control context is absent, the ribbon
      // insertion is skipped and only the context menu buttons are made.
      string modelingContextId = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
      if (mApplication.ControlManager.ControlContexts.Contains(modelingContextId))
      {
        // modeling controls
        ControlContext modelingContext = mApplication.ControlManager.ControlContexts[modelingContextId];

        // home page
        RibbonPages pages = modelingContext.ControlDefinitions.RibbonPages;
        // Page, group and subgroup are looked up in turn by fixed identifiers, and a missing level
        // quietly skips the insertion without affecting the buttons created below.
        string homePageId = "Catalyst-Page-Model-Home";
        RibbonPage homePage = pages[homePageId];
        if (null != homePage)
        {
          // modify group
          RibbonPageGroups groups = homePage.Groups;
          string modifyGroupId = "Catalyst-Group-Model-Modify";
          RibbonPageGroup modifyGroup = groups[modifyGroupId];
          if (null != modifyGroup)
          {
            RibbonControls controls = modifyGroup.Controls;
            // style subgroup
            RibbonPageSubGroup styleGroup = controls["Publisher-Group-Model-Style"] as RibbonPageSubGroup;
            if (null != styleGroup)
            {
              // The row break goes in first so the section plane control starts a new row inside
              // the style subgroup.
              RibbonControls sectionPlaneControls = styleGroup.Controls;
              // add a line break
              sectionPlaneControls.Add(mControlContext.ControlDefinitions.CreateRibbonControlRowBreak());
              // This ribbon control is attached to the modeling plug-in's subgroup, though it is
              // created from this plug-in's control definitions.
              RibbonControlButton sectionPlaneButton = Ribbons.SectionPlanes.CreateSectionPlaneGroup(mControlContext.ControlDefinitions, mApplication);
              styleGroup.Controls.Add(sectionPlaneButton);
            }
          }
        }
      }

      // Bound to the framework's general delete command, not to this plug-in's section plane or
      // section group delete commands.
      mDeleteBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Components.Interfaces.Names.Commands.CommandDelete);
      mDeleteBtn.Icon = Statics.IconDelete;
      mDeleteBtn.Text = Statics.DeleteButtonText;
      mDeleteBtn.Handler = mApplication.CommandManager.Commands[Components.Interfaces.Names.Commands.CommandDelete];

      mFlipBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandFlipSectionPlane);
      mFlipBtn.Icon = Statics.IconFlip;
      mFlipBtn.Text = Statics.FlipButtonText;
      mFlipBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandFlipSectionPlane];

      // Edit and edit-group buttons share icon and text but call different commands, one for a
      // plane and one for a group.
      mEditBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandEditSectionPlane);
      mEditBtn.Icon = Statics.IconEdit;
      mEditBtn.Text = Statics.EditButtonText;
      mEditBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandEditSectionPlane];

      mAddBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandCreateSectionPlaneForGroup);
      mAddBtn.Icon = Statics.IconAdd;
      mAddBtn.Text = Statics.AddButtonText;
      mAddBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandCreateSectionPlaneForGroup];

      mEditGroupBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandEditSectionGroup);
      mEditGroupBtn.Icon = Statics.IconEdit;
      mEditGroupBtn.Text = Statics.EditButtonText;
      mEditGroupBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandEditSectionGroup];

      // Created by the ribbon helper rather than inline, and held until a hatching menu is built.
      mHatchingStyleButton = Ribbons.SectionPlanes.CreateHatchingStyleButton(mControlContext.ControlDefinitions, mApplication);
    }

    /// <summary>
    /// Destroy PlugIn-specific User Interface
    /// </summary>
    void IPlugIn.OnDestroyUI()
    {
    }

    /// <summary>
    /// Gets the RegisteredTypeFactories for the PlugIn
    /// </summary>
    RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
    {
      // Null here means the plug-in supplies no registered type factories; Settings below likewise
      // returns null.
      get { return null; }
    }

    void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
    {
    }

    IFrameworkSettings IPlugIn.Settings
    {
      get { return null; }
    }

    #region Event Handlers

    /// <summary>
    /// The first matching source type decides the menu and returns at once, so the hatching item is
    /// never added for the four section source types.
    /// </summary>
    private void ContextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
    {
      if (context.Source is ContextMenuSectionPlaneSource)
      {
        AddContentsForSectionPlaneMenu(context.RibbonControls);
        return;
      }
      else if (context.Source is ContextMenuSectionGroupSource)
      {
        AddContentsForSectionGroupMenu(context.RibbonControls);
        return;
      }
      else if (context.Source is ContextMenuSectionGroupsSource)
      {
        AddContentsForSectionGroupsMenu(context.RibbonControls);
        return;
      }
      else if (context.Source is ContextMenuSectionPlanesSource)
      {
        AddContentsForSectionPlanesMenu(context.RibbonControls);
        return;
      }
      else if (context.Source is ContextMenuMultiSelectionSource)
      {
        ContextMenuMultiSelectionSource src = context.Source as ContextMenuMultiSelectionSource;
        // A multi-selection gets the group menu if any selected item is a SectionGroup; otherwise,
        // or when the set is null or empty, control falls to the hatching check.
        if (null != src.SelectionSet && 0 < src.SelectionSet.Count)
        {
          foreach (PathedObject pathedObject in src.SelectionSet)
          {
            if (pathedObject.Object is SectionGroup)
            {
              AddContentsForSectionGroupMenu(context.RibbonControls);
              return;
            }
          }
        }
      }

      // Reached for every source not handled above. Nothing is added when the document has no
      // section planes collection.
      Components.Model.Objects.SectionPlanes sectionPlanes = SectionPlaneUtility.GetSectionPlanes(mApplication);
      if (null != sectionPlanes)
      {
        bool addItems = false;
        // Only one of these casts matters: the single-instance source is checked first, then the
        // instance-set source; any other source adds nothing.
        ContextMenuComponentInstanceSource instSource = context.Source as ContextMenuComponentInstanceSource;
        ContextMenuComponentInstancesSource instsSource = context.Source as ContextMenuComponentInstancesSource;
        if (null != instSource)
        {
          PathedObject componentInstance = instSource.ComponentInstance;
          if (SectionPlaneUtility.IsClippedBySectionPlane(sectionPlanes, componentInstance))
          {
            addItems = true;
          }
        }
        else if (null != instsSource)
        {
          PathedObjectSet componentInstances = instsSource.ComponentInstances;
          if (SectionPlaneUtility.IsClippedBySectionPlane(sectionPlanes, componentInstances))
          {
            addItems = true;
          }
        }

        // The hatching item is offered only when a plane actually clips the chosen instance or at
        // least one instance in the set, as judged by SectionPlaneUtility.
        if (addItems)
        {
          AddContentsForHatchingStyle(context.RibbonControls);
        }
      }

    }

    /// <summary>
    /// Builds a menu window only for the four section source types; for any other source menuWindow
    /// stays null and this handler shows nothing.
    /// </summary>
    void ContextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
    {
      MenuWindow menuWindow = null;
      if (context.Source is ContextMenuSectionPlaneSource)
      {
        ContextMenuSectionPlaneSource source = context.Source as ContextMenuSectionPlaneSource;
        // A non-empty parent rectangle anchors the menu to that area; otherwise it opens at the
        // mouse location, which assumes the mouse event context is present.
        if (Rectangle.Empty != context.ParentRectangle)
        {
          menuWindow = new SectionPlaneMenu(context, source.SectionPlane, context.ParentRectangle);
        }
        else
        {
          menuWindow = new SectionPlaneMenu(context, source.SectionPlane, context.MouseEventContext.MouseEventArgs.Location);
        }
      }
      else if (context.Source is ContextMenuSectionGroupSource)
      {
        ContextMenuSectionGroupSource source = context.Source as ContextMenuSectionGroupSource;
        if (Rectangle.Empty != context.ParentRectangle)
        {
          menuWindow = new SectionGroupMenu(context, source.SectionGroup, context.ParentRectangle);
        }
        else
        {
          menuWindow = new SectionGroupMenu(context, source.SectionGroup, context.MouseEventContext.MouseEventArgs.Location);
        }
      }
      else if (context.Source is ContextMenuSectionGroupsSource)
      {
        ContextMenuSectionGroupsSource source = context.Source as ContextMenuSectionGroupsSource;
        if (Rectangle.Empty != context.ParentRectangle)
        {
          menuWindow = new SectionGroupsMenu(context, source.SectionGroups, context.ParentRectangle);
        }
        else
        {
          menuWindow = new SectionGroupsMenu(context, source.SectionGroups, context.MouseEventContext.MouseEventArgs.Location);
        }
      }
      else if (context.Source is ContextMenuSectionPlanesSource)
      {
        ContextMenuSectionPlanesSource source = context.Source as ContextMenuSectionPlanesSource;
        if (Rectangle.Empty != context.ParentRectangle)
        {
          menuWindow = new SectionPlanesMenu(context, source.SectionPlanes, context.ParentRectangle);
        }
        else
        {
          menuWindow = new SectionPlanesMenu(context, source.SectionPlanes, context.MouseEventContext.MouseEventArgs.Location);
        }
      }

      if (null != menuWindow)
      {
        // When the menu was opened from a heads-up display, the window is linked to that display.
        if (context.Trigger is ContextMenuHeadsUpDisplayTrigger)
        {
          ContextMenuHeadsUpDisplayTrigger trigger = context.Trigger as ContextMenuHeadsUpDisplayTrigger;
          if (null != trigger)
          {
            menuWindow.HudTrigger = trigger.HeadsUpDisplay;
          }
        }

        // Contents are not known yet; ShowContextMenu collects them and shows the window only if
        // at least one control was added.
        ShowContextMenu(context, menuWindow);
      }
    }
    /// <summary>
    /// Sets IsPermitted only to true, never to false, so it can allow a delete but leaves other
    /// handlers' answers otherwise unchanged. It skips when there is no active document or window,
    /// or while a heads-up display is active.
    /// </summary>
    void ApplicationEvents_OnApplicationEventDeletePermitted(ApplicationEventDeleteQueryContext context)
    {
      if (null == mApplication || null == mApplication.ActiveDocument || null == mApplication.ActiveDocument.DefaultWindow)
        return;
      if (null != mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay)
        return;

      Command delPlaneCommand = mApplication.CommandManager.Commands[Globals.CommandDeleteSectionPlane];
      Command delGroupCommand = mApplication.CommandManager.Commands[Globals.CommandDeleteSectionGroup];

      // && binds tighter than ||, so this reads as (plane command present and enabled) or (group
      // command present and enabled).
      if (null != delPlaneCommand && delPlaneCommand.Enabled || null != delGroupCommand && delGroupCommand.Enabled)
        context.IsPermitted = true;
    }

    [EventHandlerPriority((byte)192)]
    void ApplicationEvents_OnApplicationEventDelete(ApplicationEventDeleteContext context)
    {
      if (null == mApplication || null == mApplication.ActiveDocument || null == mApplication.ActiveDocument.DefaultWindow)
        return;

      // Ending one of these edit or create interactors first keeps the delete from running during
      // an edit; End is told whether the interactor's command uses the selection.
      Interactor interactor = mApplication.ActiveDocument.Interactors.ActiveInteractor;
      if (null != interactor)
      {
        // Deleting with any of these interactors active should end the current interactor gracefully, then do the delete operation if
        // there is a selection.
        if (interactor is CommandEditSectionPlaneInteractor
          || interactor is CommandEditSectionGroupInteractor
          || interactor is CommandEditCrossSectionGroupInteractor
          || interactor is CommandCreateThreeQuarterSectionPlaneInteractor)
        {
          interactor.End(interactor.Command.IsSelectionUsed());
        }
      }

      // Checked after ending the interactor, so an active heads-up display still stops the delete
      // even once the interactor has ended.
      if (null != mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay)
        return;
      
      {
        // Both commands are tried in turn, so a selection holding planes and groups can run both
        // deletes from one event.
        Command delPlaneCommand = mApplication.CommandManager.Commands[Globals.CommandDeleteSectionPlane];
        Command delGroupCommand = mApplication.CommandManager.Commands[Globals.CommandDeleteSectionGroup];

        if (null != delPlaneCommand && delPlaneCommand.Enabled)
          delPlaneCommand.Execute();
        if (null != delGroupCommand && delGroupCommand.Enabled)
          delGroupCommand.Execute();
      }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The order of these calls sets the order of items in the menu; each helper adds its item only
    /// when its command allows it.
    /// </summary>
    private void AddContentsForSectionPlaneMenu(RibbonControls container)
    {
      AddVisibilityItem(container);
      AddDeleteItem(container);
      AddFlipItem(container);
      AddEditItem(container);
    }

    private void AddContentsForSectionGroupMenu(RibbonControls container)
    {
      AddVisibilityItem(container);
      AddDeleteItem(container);
      AddEditGroupItem(container);
      AddNewPlaneItem(container);
    }

    private void AddContentsForSectionGroupsMenu(RibbonControls container)
    {
      AddVisibilityItem(container);
      AddDeleteItem(container);
    }

    private void AddContentsForSectionPlanesMenu(RibbonControls container)
    {
      AddVisibilityItem(container);
      AddDeleteItem(container);
      AddFlipItem(container);
    }

    /// <summary>
    /// Like the flip, edit and edit-group items, this is added only while a heads-up display is
    /// active, and it assumes the active document and its default window exist.
    /// </summary>
    private void AddNewPlaneItem(RibbonControls container)
    {
      Command cmd = mApplication.CommandManager.Commands[Globals.CommandCreateSectionPlaneForGroup];
      if (null != cmd && cmd.Enabled && null != mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay)
      {
        container.Add(mAddBtn);
      }
    }

    /// <summary>
    /// The visibility check box belongs to the modeling commands plug-in and is found through its
    /// command. Its checked state is recomputed from the current selection on every menu.
    /// </summary>
    private void AddVisibilityItem(RibbonControls container)
    {
      Command cmd = mApplication.CommandManager.Commands[Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandToggleVisibility];
      RibbonControlCheckBox ctrl = mApplication.ControlManager.LookUpRibbonControlByCommand(cmd) as RibbonControlCheckBox;

      if (null != cmd && cmd.Enabled && null != ctrl)
      {
        ctrl.IsChecked = CheckVisibility(mApplication.ActiveDocument.SelectionSet);
        container.Add(ctrl);
      }
    }

    /// <summary>
    /// Returns false as soon as any selected plane or group is hidden and ignores other objects. An
    /// empty selection gives true; one visible plane and one hidden group gives false.
    /// </summary>
    private bool CheckVisibility(SelectionSet selections)
    {
      foreach (PathedObject pathedObject in selections)
      {
        SectionPlane plane = pathedObject.Object as SectionPlane;
        if (null != plane && !plane.Visibility)
        {
          return false;
        }

        SectionGroup group = pathedObject.Object as SectionGroup;
        if (null != group && !group.Visibility)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Adds the shared delete button only when the general delete command is enabled and a heads-up
    /// display is active.
    /// </summary>
    private void AddDeleteItem(RibbonControls container)
    {
      Command commandDelete = mApplication.CommandManager.Commands[Components.Interfaces.Names.Commands.CommandDelete];
      if (null != commandDelete && commandDelete.Enabled)
      {
        if (null != mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay)
        {
          container.Add(mDeleteBtn);
        }
      }
    }

    /// <summary>
    /// Offered for single and multiple plane menus, but not for group menus.
    /// </summary>
    private void AddFlipItem(RibbonControls container)
    {
      Command cmd = mApplication.CommandManager.Commands[Globals.CommandFlipSectionPlane];
      if (null != cmd && cmd.Enabled && null != mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay)
      {
        container.Add(mFlipBtn);
      }
    }

    /// <summary>
    /// Offered only in the single-plane menu, since the edit command works on one plane.
    /// </summary>
    private void AddEditItem(RibbonControls container)
    {
      Command cmd = mApplication.CommandManager.Commands[Globals.CommandEditSectionPlane];
      if (null != cmd && cmd.Enabled && null != mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay)
      {
        container.Add(mEditBtn);
      }
    }

    private void AddEditGroupItem(RibbonControls container)
    {
      Command cmd = mApplication.CommandManager.Commands[Globals.CommandEditSectionGroup];
      if (null != cmd && cmd.Enabled && null != mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay)
      {
        container.Add(mEditGroupBtn);
      }
    }

    /// <summary>
    /// A new separator is created for each menu. If creation returns null, neither the separator
    /// nor the hatching button is added.
    /// </summary>
    private void AddContentsForHatchingStyle(RibbonControls container)
    {
      Command cmd = mApplication.CommandManager.Commands[Globals.CommandHatchingStyle];
      if (null != cmd && cmd.Enabled)
      {
        RibbonControlSeperator controlSep = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
        if (controlSep == null)
          return;
        // A line style visibly splits the hatching item from the items added before it.
        controlSep.SeparatorStyle = RibbonControlSeparatorStyle.Line;
        container.Add(controlSep);
        container.Add(mHatchingStyleButton);
      }
    }

    /// <summary>
    /// Triggers the QueryContentsEvent to collect the controls for the context menu,
    /// updates the given menu with them and displays it if any were added.
    /// </summary>
    /// <param name="context">The context menu show event context</param>
    /// <param name="menuWindow">The menu window</param>
    private void ShowContextMenu(ContextMenuEventShowContext context, MenuWindow menuWindow)
    {
      // A fresh control list is filled on each show by firing QueryContents with the same source,
      // trigger and window, so this class's query handler and any other subscriber contribute to
      // it.
      ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;

      RibbonControls controls = new RibbonControls();
      ContextMenuEventQueryContentsContext queryMenuContext = new ContextMenuEventQueryContentsContext(controls, context.Source, context.Trigger, context.Window);
      contextMenuEvents.FireQueryContents(queryMenuContext);

      // With no controls the window is never shown, so a section menu with all commands disabled
      // does not appear empty.
      if (controls.Count > 0)
      {
        menuWindow.SetRibbonControls(controls);

        menuWindow.Show();
      }
    }

    #endregion

    #region Adorners

    /// <summary>
    /// Keeps any adorner an earlier handler supplied; otherwise it adds a selected-style adorner
    /// for a section plane modifier component that has no parent modifier.
    /// </summary>
    void selectionEvents_OnSelectionEventQuerySelectionAdorner(SelectionEventQueryAdornerContext context)
    {
      // Don't want to draw our own if someone else has done so
      if (null != context.Adorner)
        return;

      if (null != context.AdornedObject)
      {
        SectionPlaneModifierComponent comp = context.AdornedObject.Object as SectionPlaneModifierComponent;
        if (null != comp && null == comp.ParentModifier)
        {
          SectionPlaneModifierAdorner newAdorner = new SectionPlaneModifierAdorner(context.AdornedObject, HighlightAdornerStyles.Selected);
          context.Adorner = newAdorner;
        }
      }
    }

    /// <summary>
    /// Same rule as the selection adorner, using the highlight style for hover feedback.
    /// </summary>
    void selectionEvents_OnSelectionEventQueryHighlightAdorner(SelectionEventQueryAdornerContext context)
    {
      // Don't want to draw our own if someone else has done so
      if (null != context.Adorner)
        return;

      if (null != context.AdornedObject)
      {
        SectionPlaneModifierComponent comp = context.AdornedObject.Object as SectionPlaneModifierComponent;
        if (null != comp && null == comp.ParentModifier)
        {
          SectionPlaneModifierAdorner newAdorner = new SectionPlaneModifierAdorner(context.AdornedObject, HighlightAdornerStyles.Highlight);
          context.Adorner = newAdorner;
        }
      }
    }

    #endregion

    #region Section Group Events

    /// <summary>
    /// Adding and removing items both lead to the same re-clipping in UpdateSectionGroup.
    /// </summary>
    void SavedSelectionEvents_OnSavedSelectionItemAdded(SavedSelectionSetEventContext context)
    {
      UpdateSectionGroup(context);
    }

    void SavedSelectionEvents_OnSavedSelectionItemRemoved(SavedSelectionSetEventContext context)
    {
      UpdateSectionGroup(context);
    }

    /// <summary>
    /// Acts only after the change, since Before-timing notifications are ignored, and only when the
    /// active sheet is a 3D model sheet with a model.
    /// </summary>
    private void UpdateSectionGroup(SavedSelectionSetEventContext context)
    {
      if (EventContextTiming.Before == context.Timing)
        return;

      if (null == context || null == context.Document || null == context.Document.ActiveSheet
        || !(context.Document.ActiveSheet is ModelSheet3D)
        || null == (context.Document.ActiveSheet as ModelSheet3D).Model)
        return;

      // Section groups are read from the root component definition of the active model.
      ComponentDefinition rootDef = (context.Document.ActiveSheet as ModelSheet3D).Model.ComponentDefinition;
      if (null == rootDef)
        return;

      // The foreach casts every entry of SectionPlanes to SectionGroup.
      foreach (SectionGroup sectionGroup in (rootDef.SectionPlanes))
      {
        // The object casts force a reference comparison, so only groups whose included instances
        // are this very saved selection are re-clipped, not groups with equal contents.
        if ((object)sectionGroup.IncludedInstances == (object)context.SavedSelection)
        {
          sectionGroup.UpdateClipping();
        }
      }
    }

    #endregion
  }
}
