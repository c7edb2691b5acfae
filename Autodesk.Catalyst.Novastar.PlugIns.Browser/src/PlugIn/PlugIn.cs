/*
 * Connects a browser heads-up display to the application's context-menu, clipboard and delete
 * events, and builds the ribbon controls those menus show. OnActivate subscribes the handlers and
 * OnDeactivate removes the same ones. OnCreateUI reads mApplication, so it needs OnActivate to
 * have run first; it builds a set of static buttons that the query-contents handler reuses,
 * rewriting their Text, Tag and Handler each time a menu is built. When a browser node's menu has
 * an empty source, the show handler runs its own query-contents pass and opens a MenuWindow under
 * the node. Copy, cut and delete act on the browser tree's selected nodes, and delete passes a
 * combined list of proxy and real nodes to the delete-node command.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Contexts;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Resource = Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties.Resource;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn
{
    public partial class PlugIn : IPlugIn
    {
        /// <summary>
        /// Static, so all instances share it. OnActivate sets it with an 'as' cast, and every
        /// handler and UI builder reads it afterwards.
        /// </summary>
        private static Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        /// <summary>
        /// Control context keyed by Globals.UniqueIdentifier; every ribbon control built in
        /// OnCreateUI is defined through it.
        /// </summary>
        private static ControlContext mControlContext;
        /// <summary>
        /// Delete button shared by saved selections, their items and section-group instance nodes.
        /// Each menu build rewrites its Text, and its Tag holds the list of tree nodes the command
        /// should delete.
        /// </summary>
        private static RibbonControlButton mDeleteNodeBtn;
        private static RibbonControlButton mFindInBrowserBtn;
        /// <summary>
        /// Line-style separator that AddFindInBrowserMenuItem places just before the
        /// find-in-browser button.
        /// </summary>
        private static RibbonControlSeperator mSeparator;
        /// <summary>
        /// Title-style separator that heads the copy and paste controls in canvas menus for
        /// annotations.
        /// </summary>
        private static RibbonControlSeperator mClipboardTitle;

        // others
        private static RibbonControlButton mRedefineSavedSelectionBtn;

        // section group affected instances
        private static RibbonControlButton mSectionGroupIncludeAllBtn;
        /// <summary>
        /// The include-all and exclude-all buttons only ever get a SectionGroup as their Tag, set
        /// when a section group node's menu is built.
        /// </summary>
        private static RibbonControlButton mSectionGroupExcludeAllBtn;

        public PlugIn()
        {
        }

        // plug-in starts:
        #region plug-in lifecycle
        string IPlugIn.UniqueIdentifier { get { return Globals.UniqueIdentifier; } }
        PlugInFlags IPlugIn.Flags { get { return PlugInFlags.Default; } }

        /// <summary>
        /// Subscribes three context-menu handlers and four application handlers. OnDeactivate
        /// removes each one with a newly built delegate of the same method; this works because
        /// delegate removal compares target and method, not delegate instances.
        /// </summary>
        void IPlugIn.OnActivate(IApplication application)
        {
            mApplication = application as Autodesk.Catalyst.Components.Framework.Objects.Application;

            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource += new
                ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);
            contextMenuEvents.OnContextMenuEventQueryContents += new
                ContextMenuEventQueryContentsContextHandler(ContextMenuEvents_OnContextMenuEventQueryContents);
            contextMenuEvents.OnContextMenuEventShow += ContextMenuEvents_OnContextMenuEventShow;

            mApplication.ApplicationEvents.OnApplicationEventClipboardCopy += new ApplicationEventClipboardCopyContextHandler(ApplicationEvents_OnApplicationEventClipboardCopy);
            mApplication.ApplicationEvents.OnApplicationEventClipboardCut += new ApplicationEventClipboardCutContextHandler(ApplicationEvents_OnApplicationEventClipboardCut);
            mApplication.ApplicationEvents.OnApplicationEventDelete += new ApplicationEventDeleteContextHandler(ApplicationEvents_OnApplicationEventDelete);
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted += new ApplicationEventDeleteQueryContextHandler(ApplicationEvents_OnApplicationEventDeletePermitted);

        }

        /// <summary>
        /// Reads the same static mApplication, so it expects OnActivate to have run first.
        /// </summary>
        void IPlugIn.OnDeactivate()
        {
            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource -= new
                ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);
            contextMenuEvents.OnContextMenuEventQueryContents -= new
                ContextMenuEventQueryContentsContextHandler(ContextMenuEvents_OnContextMenuEventQueryContents);
            contextMenuEvents.OnContextMenuEventShow -= ContextMenuEvents_OnContextMenuEventShow;

            mApplication.ApplicationEvents.OnApplicationEventClipboardCopy -= new ApplicationEventClipboardCopyContextHandler(ApplicationEvents_OnApplicationEventClipboardCopy);
            mApplication.ApplicationEvents.OnApplicationEventClipboardCut -= new ApplicationEventClipboardCutContextHandler(ApplicationEvents_OnApplicationEventClipboardCut);
            mApplication.ApplicationEvents.OnApplicationEventDelete -= new ApplicationEventDeleteContextHandler(ApplicationEvents_OnApplicationEventDelete);
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted -= new ApplicationEventDeleteQueryContextHandler(ApplicationEvents_OnApplicationEventDeletePermitted);
        }

        /// <summary>
        /// Builds the shared ribbon controls once. Each button's Handler is looked up in the
        /// command manager under the name the button was created with, so the result depends on
        /// which commands are registered when this runs.
        /// </summary>
        void IPlugIn.OnCreateUI()
        {
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

            mDeleteNodeBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandDeleteNode);
            mDeleteNodeBtn.Text = Resource.RibbonControlDeleteNode;
            mDeleteNodeBtn.Icon = Resource.Delete;
            mDeleteNodeBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandDeleteNode];

            // The title text comes from the UI commands plug-in's globals, so these clipboard
            // items sit under the same heading used there.
            mClipboardTitle = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
            mClipboardTitle.SeparatorStyle = RibbonControlSeparatorStyle.Title;
            mClipboardTitle.Text = Novastar.UI.Commands.PlugIn.Globals.ClipboardTitle;

            mFindInBrowserBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandFindInBrowser);
            mFindInBrowserBtn.Text = Resource.CommandFindInBrowserText;
            mFindInBrowserBtn.Icon = Resource.FindInBrowser;
            mFindInBrowserBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandFindInBrowser];

            // The redefine button starts on the redefine-saved-selection command. The
            // query-contents handler switches its Handler and Text to the section-group version
            // for section group nodes, and AddRefineCommandForSavedSelection switches them back.
            string commandName = Novastar.UI.Commands.PlugIn.Globals.CommandRedefineSavedSelection;
            mRedefineSavedSelectionBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(commandName);
            mRedefineSavedSelectionBtn.Text = Resource.RibbonControlRefineSavedSelection;
            mRedefineSavedSelectionBtn.Icon = Resource.RefineSavedSelection;
            mRedefineSavedSelectionBtn.Handler = mApplication.CommandManager.Commands[commandName];

            commandName = Novastar.UI.Commands.PlugIn.Globals.CommandSectionGroupIncludeAll;
            mSectionGroupIncludeAllBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(commandName);
            mSectionGroupIncludeAllBtn.Text = Resource.SectionGroupIncludedInstancesAll;
            mSectionGroupIncludeAllBtn.Icon = Resource.IncludeAll;
            mSectionGroupIncludeAllBtn.Handler = mApplication.CommandManager.Commands[commandName];

            commandName = Novastar.UI.Commands.PlugIn.Globals.CommandSectionGroupExcludeAll;
            mSectionGroupExcludeAllBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(commandName);
            mSectionGroupExcludeAllBtn.Text = Resource.SectionGroupIncludedInstancesNone;
            mSectionGroupExcludeAllBtn.Icon = Resource.IncludeNone;
            mSectionGroupExcludeAllBtn.Handler = mApplication.CommandManager.Commands[commandName];

            // One separator object is used for every find-in-browser insertion.
            mSeparator = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
            mSeparator.SeparatorStyle = RibbonControlSeparatorStyle.Line;
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        /// <summary>
        /// Registers the three commands this plug-in implements, each built with the application
        /// object.
        /// </summary>
        void IPlugIn.OnCreateCommands()
        {
            var commands = mApplication.CommandManager.Commands;
            commands.Add(new Commands.CommandChangeNodesCheckState(mApplication));
            commands.Add(new Commands.CommandFindInBrowser(mApplication));
            commands.Add(new Commands.CommandDeleteNode(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        /// <summary>
        /// Both properties return null: the plug-in supplies no type factories and no settings.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories { get { return null; } }

        IFrameworkSettings IPlugIn.Settings { get { return null; } }

        /// <summary>
        /// Runs at high priority and fills the menu in one of two ways. For canvas triggers it
        /// picks items by source type: annotation sources, single or multiple, get clipboard items
        /// and delete; component-instance sources, single or multiple, get delete; find-in-browser
        /// is added for a single component instance, or for a single annotation that is shown in
        /// the browser. For every other trigger it needs the active HUD to be the browser and a HUD
        /// item under the trigger, and picks items by that node's type.
        /// </summary>
        [EventHandlerPriority(EventHandlerPriority.High)]
        private void ContextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            // Every later step reads the active document, so nothing is added without one.
            if (mApplication == null || mApplication.ActiveDocument == null)
                return;

            if (context.Trigger is ContextMenuCanvasTrigger)
            {
                // Each flag follows only the source's type; the two annotation flags decide
                // whether clipboard items are offered.
                bool triggeredFromClipboard = context.Source is ContextMenuAnnotationSource;
                bool triggeredFromClipboardMulti = context.Source is ContextMenuAnnotationsSource;
                bool triggeredWithSelectModifier = context.Source is ContextMenuComponentInstanceSource;
                if (triggeredFromClipboard || triggeredFromClipboardMulti)
                {
                    this.AddContentsForClipboard(context.RibbonControls);

                    this.AddDeleteContext(context.RibbonControls);
                }

                bool triggeredWithSelectModifierMulti = context.Source is ContextMenuComponentInstancesSource;
                if (triggeredWithSelectModifier || triggeredWithSelectModifierMulti)
                {
                    this.AddDeleteContext(context.RibbonControls);
                }

                // Starts true only for a single annotation source, so a multi-annotation source
                // never gets find-in-browser.
                bool canAddFindInBrowser = triggeredFromClipboard;
                if (triggeredFromClipboard)
                {
                    // Filter out the annotation not shown in the browser.
                    var clipboardSrc = context.Source as ContextMenuAnnotationSource;
                    // If the wrapped object is not an Annotation, canAddFindInBrowser stays true.
                    var srcAnn = clipboardSrc.Annotation.Object as Annotation;
                    if (srcAnn != null)
                    {
                        canAddFindInBrowser = srcAnn.ShowInBrowser;
                    }
                }

                if (triggeredWithSelectModifier || canAddFindInBrowser)
                {
                    this.AddFindInBrowserMenuItem(context.RibbonControls);
                }

                // Canvas menus return here and never reach the browser-node handling below.
                return;
            }

            if (mApplication.ActiveDocument.DefaultWindow == null)
                return;

            // now, it is a ribbon control trigger, we only have some menu item to show when the HUD item is selected
            BrowserHUD browserHud = mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as BrowserHUD;

            // Without an active browser HUD there is no tree whose selection these items could act
            // on.
            if (browserHud == null)
                return;

            ContextMenuHeadsUpDisplayTrigger hudTrigger = context.Trigger as ContextMenuHeadsUpDisplayTrigger;
            // Branches are tested in this order: saved-selection item nodes, then saved-selection
            // and saved-selection group nodes, then component, annotation and other mock nodes
            // (section-plane group nodes excluded), then section group nodes. The first match
            // wins, so a node that fits two branches only gets the earlier branch's items.
            if (hudTrigger != null && hudTrigger.HeadsUpDisplayItem != null)
            {
                if (hudTrigger.HeadsUpDisplayItem is SavedSelectionItemNode)
                {
                    this.AddDeleteCommandForSelectionItem(context.RibbonControls, hudTrigger.HeadsUpDisplayItem as SavedSelectionItemNode);
                }
                else if (hudTrigger.HeadsUpDisplayItem is SavedSelectionNode || hudTrigger.HeadsUpDisplayItem is SavedSelectionGroupNode)
                {

                    // Delete targets the selected saved selections or, when none are selected, the
                    // selected section-group instance nodes.
                    this.AddDeleteCommandForSelection(context.RibbonControls, browserHud.BrowserTree);

                    if (hudTrigger.HeadsUpDisplayItem is SavedSelectionNode)
                    {
                        this.AddRefineCommandForSavedSelection(context.RibbonControls, browserHud.BrowserTree);
                    }

                    // This test sits inside the saved-selection branch, so it only applies to a
                    // SectionGroupIncludedInstancesNode that also passed the SavedSelectionNode or
                    // SavedSelectionGroupNode test. In that case the delete text and the redefine
                    // handler are switched to their section-group versions.
                    if (hudTrigger.HeadsUpDisplayItem is SectionGroupIncludedInstancesNode)
                    {
                        mDeleteNodeBtn.Text = Resource.SectionGroupIncludedInstancesRemoveAll;

                        // This runs after AddRefineCommandForSavedSelection has set the handler,
                        // so a button inserted there runs the section-group redefine command
                        // instead.
                        mRedefineSavedSelectionBtn.Handler = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandSectionGroupRedefineComponents];

                        SectionGroupIncludedInstancesNode sectionGroupIncludedInstancesNode = hudTrigger.HeadsUpDisplayItem as SectionGroupIncludedInstancesNode;
                        // When the parent is a section group node, its SectionGroup replaces the
                        // list of saved selections set as the Tag just above.
                        if (sectionGroupIncludedInstancesNode != null && sectionGroupIncludedInstancesNode.Parent != null
                             && sectionGroupIncludedInstancesNode.Parent is SectionGroupNode)
                        {
                            // set section group to selection command tag
                            mRedefineSavedSelectionBtn.Tag = (sectionGroupIncludedInstancesNode.Parent as SectionGroupNode).SectionGroup;
                        }
                    }
                }
                else if (hudTrigger.HeadsUpDisplayItem is ComponentNode || hudTrigger.HeadsUpDisplayItem is AnnotationNode ||
                    (hudTrigger.HeadsUpDisplayItem is MockNode && !(hudTrigger.HeadsUpDisplayItem is SectionPlaneGroupNode)))
                {
                    // These node types use the application-wide delete control, and only get it
                    // when every selected browser node is deletable.
                    this.AddDeleteContext(context.RibbonControls);
                }
                else if (hudTrigger.HeadsUpDisplayItem is SectionGroupNode)
                {
                    SectionGroup sectionGroup = (hudTrigger.HeadsUpDisplayItem as SectionGroupNode).SectionGroup;

                    // The shared redefine button keeps this handler and text until a
                    // saved-selection menu sets them back.
                    mRedefineSavedSelectionBtn.Handler = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandSectionGroupRedefineComponents];

                    mRedefineSavedSelectionBtn.Text = Resource.SectionGroupIncludedInstancesChangeAffected;

                    // All three buttons carry the same SectionGroup in their Tag, so whichever one
                    // is clicked holds the group this menu was built for.
                    mSectionGroupExcludeAllBtn.Tag = sectionGroup;
                    mSectionGroupIncludeAllBtn.Tag = sectionGroup;
                    mRedefineSavedSelectionBtn.Tag = sectionGroup;
                    context.RibbonControls.Add(mRedefineSavedSelectionBtn);

                    // The buttons added depend on IncludedInstances: null adds exclude-all only,
                    // an empty collection adds include-all only, and a non-empty one adds both.
                    // For example, a group with 3 included instances shows change-affected,
                    // include-all and exclude-all.
                    if (sectionGroup.IncludedInstances == null)
                    {
                        context.RibbonControls.Add(mSectionGroupExcludeAllBtn);
                    }
                    else if (sectionGroup.IncludedInstances.Count == 0)
                    {
                        context.RibbonControls.Add(mSectionGroupIncludeAllBtn);
                    }
                    else if (sectionGroup.IncludedInstances.Count > 0)
                    {
                        context.RibbonControls.Add(mSectionGroupIncludeAllBtn);
                        context.RibbonControls.Add(mSectionGroupExcludeAllBtn);
                    }
                }
            }
        }

        /// <summary>
        /// The menu of a browser node that no other plug-in shows for its source: the items the
        /// plug-ins give for it, under the node.
        /// </summary>
        private void ContextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            // Any other source or trigger is left to other handlers, so this only builds menus for
            // browser nodes whose source is empty.
            ContextMenuHeadsUpDisplayTrigger hudTrigger = context.Trigger as ContextMenuHeadsUpDisplayTrigger;
            if (!(context.Source is ContextMenuEmptySource) || hudTrigger == null || !(hudTrigger.HeadsUpDisplay is BrowserHUD))
                return;

            RibbonControls controls = new RibbonControls();
            // Fires query-contents through the event manager so that every subscribed handler,
            // this plug-in's included, can add items to the new list. The trigger passed is the
            // HUD trigger and the window is the one from the show context.
            mApplication.EventManager.ContextMenuEvents.FireQueryContents(new ContextMenuEventQueryContentsContext(controls, context.Source, hudTrigger, context.Window));
            // An empty list shows no menu at all rather than an empty one.
            if (controls.Count == 0)
                return;

            MenuWindow menu = new MenuWindow(context.ParentRectangle, context.Window, MenuWindowLocationAnchor.Underneath);
            // Records the browser on the menu; IsBrowserTriggered reads it back when a delete
            // comes from this menu.
            menu.HudTrigger = hudTrigger.HeadsUpDisplay;
            menu.SetRibbonControls(controls);
            menu.Show();
        }

        /// <summary>
        /// Copies each selected browser node that supports the clipboard, in selection order; nodes
        /// that do not support it are skipped. Nothing happens unless the active HUD is the
        /// browser.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventClipboardCopy(ApplicationEventClipboardCopyContext context)
        {
            if (mApplication == null || mApplication.ActiveDocument == null || mApplication.ActiveDocument.DefaultWindow == null)
                return;

            BrowserHUD browserHud = mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as BrowserHUD;

            if (browserHud == null)
                return;

            // Where is lazy, so the filter is applied as the loop enumerates the selection.
            IEnumerable<TreeNode> availableNodes = browserHud.BrowserTree.SelectedNodes.Where(node => node.SupportClipboard);
            foreach (TreeNode node in availableNodes)
            {
                node.CopyToClipboard();
            }
        }

        /// <summary>
        /// Same path as copy, but each qualifying selected node is cut instead.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventClipboardCut(ApplicationEventClipboardCutContext context)
        {
            if (mApplication == null || mApplication.ActiveDocument == null || mApplication.ActiveDocument.DefaultWindow == null)
                return;

            BrowserHUD browserHud = mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as BrowserHUD;

            if (browserHud == null)
                return;

            IEnumerable<TreeNode> availableNodes = browserHud.BrowserTree.SelectedNodes.Where(node => node.SupportClipboard);
            foreach (TreeNode node in availableNodes)
            {
                node.CutToClipboard();
            }
        }

        /// <summary>
        /// Finds which browser a delete came from. If the last HUD in the window is a MenuWindow
        /// opened from a HUD, that HUD is used; otherwise the active HUD is used. It returns true,
        /// with browser set, only when the chosen HUD is a BrowserHUD; on every false return
        /// browser is null.
        /// </summary>
        private bool IsBrowserTriggered(EventContext context, out BrowserHUD browser)
        {
            browser = null;
            if (context.Application == null || context.Document == null || context.Document.DefaultWindow == null ||
                context.Document.DefaultWindow.HeadsUpDisplays.Count == 0)
                return false;

            // Last() cannot throw here because a zero count was ruled out above.
            MenuWindow menuWindow = context.Document.DefaultWindow.HeadsUpDisplays.Last() as MenuWindow;

            if (menuWindow != null && menuWindow.HudTrigger != null)
            {
                browser = menuWindow.HudTrigger as BrowserHUD;
            }
            else
            {
                browser = context.Document.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as BrowserHUD;
            }

            if (browser == null)
                return false;

            return true;
        }

        /// <summary>
        /// Grants the delete only when the browser has at least one selected deletable node that is
        /// not a proxy or saved-selection node. Otherwise IsPermitted is left untouched for other
        /// handlers to decide.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventDeletePermitted(ApplicationEventDeleteQueryContext context)
        {
            BrowserHUD browser = null;
            if (!IsBrowserTriggered(context, out browser)) return;

            List<TreeNode> availableNodes = CollectDeleteableActualNodes(browser).ToList();

            if (availableNodes == null || availableNodes.Count == 0) return;

            context.IsPermitted = true;
        }

        /// <summary>
        /// Builds the list handed to the delete-node command. First come the proxy nodes, under a
        /// saved selection or a section group's instances node, whose real node is among the
        /// selected deletable nodes. Then come those selected nodes themselves, with component
        /// nodes moved last. Proxies are placed ahead of the real nodes they point to.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventDelete(ApplicationEventDeleteContext context)
        {
            BrowserHUD browser = null;
            if (!IsBrowserTriggered(context, out browser)) return;

            List<TreeNode> deleteNodes = new List<TreeNode>();
            List<TreeNode> availableNodes = CollectDeleteableActualNodes(browser).ToList();

            if (availableNodes == null || availableNodes.Count == 0) return;

            Dictionary<TreeNode, TreeNode> realNodeDic = new Dictionary<TreeNode, TreeNode>();
            // The dictionary maps each node to itself and is used only as a set. A selected mock
            // node with children is replaced by its descendants, so a proxy pointing at a node
            // inside a selected group is still found.
            MapActualNodes(availableNodes, realNodeDic);

            List<TreeNode> allDeletableProxyNodes = new List<TreeNode>();
            // in case only component node or annotation node selected, then need filter out the proxy node that select the same real node
            foreach (TreeNode selectionNode in browser.BrowserTree.SavedSelectionGroupNode.Children)
            {
                // Only direct children of each saved selection are checked, which is one level
                // below the saved-selection group node.
                foreach (TreeNode childNode in selectionNode.Children)
                {
                    ProxyNode node = childNode as ProxyNode;
                    if (node != null && node.RealNode != null && realNodeDic.ContainsKey(node.RealNode))
                    {
                        allDeletableProxyNodes.Add(node);
                    }
                }
            }

            // a little more complicated, not only need filter out those actual nodes affected from the section group affected instance the availableNodes
            allDeletableProxyNodes.AddRange((from SectionGroupNode node in browser.BrowserTree.SectionPlaneRootNode.Children
                                              where node.InstancesNode != null
                                              select node.InstancesNode).SelectMany(instancesNode => from TreeNode node
                                              in instancesNode.Children
                                                                                                      select node as ProxyNode
                                        into proxyNode
                                                                                                      where proxyNode != null && proxyNode.RealNode != null && realNodeDic.ContainsKey(proxyNode.RealNode)
                                                                                                      select proxyNode));

            // Non-component nodes keep their relative order and component nodes follow them. For
            // example, [Component A, Annotation B, Component C] becomes [Annotation B, Component
            // A, Component C].
            AdjustComponentNodeToBottom(ref availableNodes);

            // add those proxynodes in a prior order, as only need delete a piece of stuff at one time.
            deleteNodes.AddRange(allDeletableProxyNodes);
            deleteNodes.AddRange(availableNodes);
            // now, we have all available proxy nodes and real nodes
            if (deleteNodes == null || deleteNodes.Count <= 0) return;
            // execute command
            var deleteCommand = mApplication.CommandManager.Commands[Globals.CommandDeleteNode];
            // Nothing is deleted when the command is missing or disabled, even if the permitted
            // handler allowed the delete.
            if (deleteCommand == null || !deleteCommand.Enabled) return;
            // The whole ordered list is passed as the command parameter in a single Execute call.
            deleteCommand.Execute(deleteNodes);
        }


        /// <summary>
        /// Lets the source be swapped for a section-plane or section-group source before other
        /// handlers query the menu contents.
        /// </summary>
        private void contextMenuEvents_OnContextMenuEventQuerySource(ContextMenuEventQuerySourceContext context)
        {
            this.EvaluateSectionPlaneSource(context);
        }

        /// <summary>
        /// Adds a line separator and the find-in-browser button only when some HUD in the window is
        /// a BrowserHUD. Unlike the other helpers, this scans every HUD rather than only the active
        /// one.
        /// </summary>
        private void AddFindInBrowserMenuItem(RibbonControls container)
        {
            BrowserHUD browser = null;

            foreach (HeadsUpDisplay hudArr in mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays)
            {
                if (hudArr is BrowserHUD)
                {
                    browser = hudArr as BrowserHUD;
                    break;
                }
            }

            if (browser == null)
                return;

            container.Add(mSeparator);
            container.Add(mFindInBrowserBtn);
        }

        /// <summary>
        /// Adds the clipboard title followed by copy and/or paste controls, but only when the
        /// active HUD is the browser. Copy depends on the browser selection and paste on the
        /// clipboard contents; when neither applies, not even the title is added.
        /// </summary>
        private void AddContentsForClipboard(RibbonControls container)
        {
            if (mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay == null)
                return;

            // need this to proceed actions
            if (!(mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay is BrowserHUD))
                return;

            bool supportClipboardFlag = this.SupportClipboard;
            bool pasteableClipboardFlag = this.Pasteable;

            if (supportClipboardFlag || pasteableClipboardFlag)
            {
                container.Add(mClipboardTitle);
            }

            if (supportClipboardFlag)
            {
                // The copy control is the ribbon control the control manager has bound to the
                // application's copy command.
                Command cutCommand = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandCopy];
                RibbonControlButton cutControl = mApplication.ControlManager.LookUpRibbonControlByCommand(cutCommand) as RibbonControlButton;
                if (cutCommand != null)
                {
                    container.Add(cutControl);
                }
            }

            if (pasteableClipboardFlag)
            {
                // Paste is found the same way, through the control bound to the application's
                // paste command.
                Command pasteCommand = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandPaste];
                RibbonControlButton pasteControl = mApplication.ControlManager.LookUpRibbonControlByCommand(pasteCommand) as RibbonControlButton;
                container.Add(pasteControl);
            }
        }

        /// <summary>
        /// Inserts the application's delete control when every selected browser node is deletable.
        /// It looks for the rendering styles gallery group first, then add-saved-selection, then
        /// toggle-visibility. For example, with add-saved-selection at index 1 the delete control
        /// lands at index 2; when none of the three is found the index is -1 + 1 = 0, the top of
        /// the menu.
        /// </summary>
        private void AddDeleteContext(RibbonControls container)
        {
            if (this.Deletable)
            {
                Command deleteCommand = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandDelete];

                RibbonControlButton deleteControl = mApplication.ControlManager.LookUpRibbonControlByCommand(deleteCommand) as RibbonControlButton;

                int insertPos = FindItemPosition(container, Novastar.UI.Commands.PlugIn.Globals.RenderingStylesGalleryGroup);
                if (insertPos >= 0)
                {
                    insertPos++;
                }

                // insert the delete button after the rendering styles gallery, add-saved-selection or toggle-visibility
                if (insertPos < 0)
                {
                    insertPos = FindItemPosition(container, Novastar.UI.Commands.PlugIn.Globals.CommandAddSavedSelection);
                }

                if (insertPos < 0)
                {
                    insertPos = FindItemPosition(container, Novastar.UI.Commands.PlugIn.Globals.CommandToggleVisibility);
                }

                container.Insert(insertPos + 1, deleteControl);
            }
        }

        #endregion

        #region plug-in logic helpers
        /// <summary>
        /// Checks the active HUD only and is false when that HUD is not the browser.
        /// </summary>
        private bool Deletable
        {
            get
            {
                BrowserHUD browser = mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as BrowserHUD;

                if (browser == null)
                    return false;

                // All is true for an empty sequence, so a browser with nothing selected still
                // counts as deletable.
                return browser.BrowserTree.SelectedNodes.All(node => node.Deletable);
            }
        }

        /// <summary>
        /// True when the active HUD is the browser and at least one selected node supports the
        /// clipboard; an empty selection gives false.
        /// </summary>
        private bool SupportClipboard
        {
            get
            {
                BrowserHUD browser = mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay as BrowserHUD;

                if (browser == null)
                    return false;

                if (browser.BrowserTree.SelectedNodes.Count == 0)
                    return false;

                bool isSelectionsSupportClipboard = browser.BrowserTree.SelectedNodes.Any(node => node.SupportClipboard);

                return isSelectionsSupportClipboard;
            }
        }

        /// <summary>
        /// True only when the clipboard content came from the active document and holds at least
        /// one Annotation. IsInstanceOfType also accepts subclasses of Annotation.
        /// </summary>
        private bool Pasteable
        {
            get
            {
                bool isClipboardSourceInSameDocument = (mApplication.Clipboard.SourceDocument == mApplication.ActiveDocument);

                if (!isClipboardSourceInSameDocument) return false;

                List<System.Type> supportClipboardTypes = new List<System.Type>
                {
                    typeof (Annotation)
                };

                bool isClipboardConstainsSupportClipboardType = (mApplication.Clipboard.Contents as Set<object>).Any(

                    obj => supportClipboardTypes.Any(type => type.IsInstanceOfType(obj)));

                return isClipboardConstainsSupportClipboardType;
            }
        }

        /// <summary>
        /// Linear scan that returns the index of the first control with a matching
        /// UniqueIdentifier, or -1. Callers add 1 to the result, so a miss means inserting at the
        /// start.
        /// </summary>
        private int FindItemPosition(RibbonControls container, string itemUniqueIdentifier)
        {
            for (int i = 0; i < container.Count; i++)
            {
                if (container[i].UniqueIdentifier == itemUniqueIdentifier)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The query is deferred and reads SelectedNodes when enumerated; both callers call ToList
        /// at once. Proxy and saved-selection nodes are excluded, so the result holds only selected
        /// deletable nodes of other types.
        /// </summary>
        private IEnumerable<TreeNode> CollectDeleteableActualNodes(BrowserHUD browser)
        {
            List<System.Type> dummyNodeType = new List<System.Type>
            {
                typeof (ProxyNode),
                typeof (SavedSelectionGroupNode),
                typeof (SavedSelectionNode)
            };

            IEnumerable<TreeNode> availableNodes = (from node in browser.BrowserTree.SelectedNodes
                                                    where node.Deletable &&
                                                    !dummyNodeType.Any(type => type.IsInstanceOfType(node))
                                                    select node);
            return availableNodes;
        }

        /// <summary>
        /// Tags the delete button with the selected saved-selection nodes or, when none are
        /// selected, the selected section-group instance nodes. It then inserts the button after
        /// toggle-visibility, or at 0 if that is absent. If both lists are empty, no button is
        /// added.
        /// </summary>
        private void AddDeleteCommandForSelection(RibbonControls container, BrowserTree tree)
        {
            List<TreeNode> children = CollectSelectedSavedSelectionNodes(tree);

            if (children == null || children.Count == 0)
            {
                children = GetSelectedSectionPlaneAffectedInstancesNode(tree);
            }

            if (children == null || children.Count == 0)
                return;

            mDeleteNodeBtn.Text = Resource.RibbonControlDeleteSavedSelection;

            mDeleteNodeBtn.Tag = children;

            // Find the insert position.
            int currentPos = FindItemPosition(container, Novastar.UI.Commands.PlugIn.Globals.CommandToggleVisibility);

            container.Insert(currentPos + 1, mDeleteNodeBtn);
        }

        /// <summary>
        /// Builds the redefine button's Tag from the selected saved-selection nodes. Instance nodes
        /// and the group root are not SavedSelectionNode, so they add nothing, and the Tag can be
        /// an empty list.
        /// </summary>
        private void AddRefineCommandForSavedSelection(RibbonControls ribbonControls, BrowserTree browserTree)
        {
            // Firstly, we need collect all selected saved selections.
            List<TreeNode> children = CollectSelectedSavedSelectionNodes(browserTree);

            if (children == null || children.Count == 0)
            {
                children = GetSelectedSectionPlaneAffectedInstancesNode(browserTree);
            }

            if (children == null || children.Count == 0)
                return;

            // Convert to our customize type for easy management.
            List<SavedSelection> savedSelections = new List<SavedSelection>();

            foreach (TreeNode child in children)
            {
                if (child is SavedSelectionNode)
                {
                    savedSelections.Add((child as SavedSelectionNode).SavedSelection);
                }
            }

            mRedefineSavedSelectionBtn.Tag = savedSelections;

            // After we done this, we need call the expose command of our own.
            mRedefineSavedSelectionBtn.Text = Resource.RibbonControlRefineSavedSelection;
            mRedefineSavedSelectionBtn.Handler = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.
               CommandRedefineSavedSelection];

            // Finally, we want to let it be handle just like any other commands in the command manager, 
            // but we do not want to put it in the list of the legacy way, we want the new control to it.
            //Identify the position for inserting
            int currentPos = FindItemPosition(ribbonControls, Novastar.UI.Commands.PlugIn.Globals.RibbonControlSelectionCategory);
            // When the selection category is present, the button goes after add-saved-selection
            // among the split button's items, and nothing is inserted if that category control is
            // not a split button. Otherwise it goes after add-saved-selection in the top-level
            // list, or at 0 if that is absent.
            if (currentPos >= 0)
            {
                // Has the category, find out the insert control.
                var splitBtnControl = ribbonControls[currentPos] as RibbonControlSplitButton;
                if (splitBtnControl == null)
                    return;

                currentPos = FindItemPosition(splitBtnControl.Items, Novastar.UI.Commands.PlugIn.Globals.CommandAddSavedSelection);

                splitBtnControl.Items.Insert(currentPos + 1, mRedefineSavedSelectionBtn);
                return;
            }
            else
            {
                currentPos = FindItemPosition(ribbonControls, Novastar.UI.Commands.PlugIn.Globals.CommandAddSavedSelection);
                ribbonControls.Insert(currentPos + 1, mRedefineSavedSelectionBtn);
            }
        }

        /// <summary>
        /// Public and static, so it needs no plug-in state. Returns the instances node of each
        /// section group whose instances node is selected, or an empty list when the tree or its
        /// root is missing or has no children.
        /// </summary>
        public static List<TreeNode> GetSelectedSectionPlaneAffectedInstancesNode(
            Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.BrowserTree browserTree)
        {
            List<TreeNode> selectedSectionGroups = new List<TreeNode>();

            if (browserTree != null && browserTree.SectionPlaneRootNode != null
                && browserTree.SectionPlaneRootNode.Children != null && browserTree.SectionPlaneRootNode.Children.Count > 0)
            {
                // The loop treats every child of the section-plane root as a SectionGroupNode.
                foreach (
                    SectionGroupNode sectionGroupNode in
                        browserTree.SectionPlaneRootNode.Children)
                {
                    if (sectionGroupNode.InstancesNode != null && sectionGroupNode.InstancesNode.Selected)
                    {
                        selectedSectionGroups.Add(sectionGroupNode.InstancesNode);
                    }
                }
            }

            return selectedSectionGroups;
        }

        /// <summary>
        /// Otherwise returns the selected direct children of the group root, which may be none;
        /// nested nodes are not examined.
        /// </summary>
        private List<TreeNode> CollectSelectedSavedSelectionNodes(Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.BrowserTree tree)
        {
            // if the root node is selected, then return the tree root directly.
            if (tree.SavedSelectionGroupNode.Selected)
            {
                return new List<TreeNode> { tree.SavedSelectionGroupNode };
            }

            return tree.SavedSelectionGroupNode.Children.Where(selectionNode => selectionNode.Selected).ToList();
        }

        /// <summary>
        /// Tags the delete button with the selected item nodes that share the clicked item's
        /// parent. If none are selected, the clicked item alone is used, so right-clicking an
        /// unselected item still targets it.
        /// </summary>
        private void AddDeleteCommandForSelectionItem(RibbonControls container, SavedSelectionItemNode itemNode)
        {
            List<SavedSelectionItemNode> children = CollectSavedSelectionItemNodesWithSameParent(itemNode);

            if (children == null || children.Count == 0)
            {
                children = new List<SavedSelectionItemNode> { itemNode };
            }

            mDeleteNodeBtn.Text = Resource.RibbonControlDeleteSavedSelectionItem;

            mDeleteNodeBtn.Tag = children.Cast<TreeNode>().ToList();

            // Find the insert position.
            int currentPos = FindItemPosition(container, Novastar.UI.Commands.PlugIn.Globals.CommandToggleVisibility);

            container.Insert(currentPos + 1, mDeleteNodeBtn);
        }

        private List<SavedSelectionItemNode> CollectSavedSelectionItemNodesWithSameParent(SavedSelectionItemNode itemNode)
        {
            // Reads itemNode.Parent directly, so the item must have a parent; unselected siblings
            // and non-item children are filtered out.
            return itemNode.Parent.Children.OfType<SavedSelectionItemNode>().Where(node => node.Selected).ToList();
        }

        // I think we should look comprehensively into the issue about the using proxy node to represent the real node, 
        // it may result the performance issue that traverse the collection again and again
        // So I define the Dictionary for the mapping between two kind of node for purpose.
        private void MapActualNodes(IEnumerable<TreeNode> modelNodes, Dictionary<TreeNode, TreeNode> modelNodeDic)
        {
            // Recursive: a mock node with children contributes its descendants instead of itself,
            // while an empty mock node or any other node maps to itself. ContainsKey avoids the
            // duplicate-key exception Add would throw when a node is reached twice.
            foreach (TreeNode node in modelNodes)
            {
                if (node is MockNode && node.Children.Count > 0)
                {
                    MapActualNodes(node.Children, modelNodeDic);
                    continue;
                }
                if (!modelNodeDic.ContainsKey(node))
                {
                    modelNodeDic.Add(node, node);
                }
            }
        }

        private void AdjustComponentNodeToBottom(ref List<TreeNode> modelNodes)
        {
            List<TreeNode> componentNodes = modelNodes.Where(node => node is ComponentNode).ToList();

            // Except returns distinct elements, so a non-component node listed twice appears once
            // in the result, while componentNodes keeps any duplicates.
            List<TreeNode> otherNodes = modelNodes.Except(componentNodes).ToList();

            // firstly, why we need reordering this list ? why componentnode should in the bottom of the nodes, because the real
            // component instances may deleted by its parents after that, it will cause the list null exception, this order has risk
            modelNodes.Clear();
            modelNodes.AddRange(otherNodes);
            modelNodes.AddRange(componentNodes);
        }

        /// <summary>
        /// Method that will be used to replace the source of a context menu 
        /// based on the current selection and the trigger set.
        /// Will allow replacing sources for this case but will protect other conditions from being replaced.
        /// </summary>
        /// <param name="context">Context of the event being evaluated.</param>
        private void EvaluateSectionPlaneSource(ContextMenuEventQuerySourceContext context)
        {
            // Only evaluate when there is something selected on the document.
            if (context.Window.Document.SelectionSet.Count == 0)
                return;

            // Do not make any change in case any of these sources is selected.
            if (context.Source is ContextMenuComponentInstanceSource || context.Source is ContextMenuComponentInstancesSource)
                return;
            if (context.Source is ContextMenuHeadsUpDisplayItemSource || context.Source is ContextMenuHeadsUpDisplaySource)
                return;
            if (context.Source is ContextMenuModifierSource)
                return;


            // get the types from the selection set
            Set<System.Type> allTypesInSelection = context.Window.Document.SelectionSet.Types;
            // Type objects compared against the selection set's types; IsAssignableFrom also
            // accepts subclasses.
            System.Type sectionPlaneType = typeof(SectionPlane);
            System.Type sectionGroupType = typeof(SectionGroup);
            System.Type sectionPlanesType = typeof(Autodesk.Catalyst.Components.Model.Objects.SectionPlanes);
            // The source becomes a section-plane source only when every selected type is a
            // SectionPlane or SectionPlanes type, and a section-group source only when every type
            // is a SectionGroup. A mixed selection, for example one plane and one group, matches
            // neither and keeps its source.
            if (allTypesInSelection.All(
                (uniqueType) => sectionPlaneType.IsAssignableFrom(uniqueType) || sectionPlanesType.IsAssignableFrom(uniqueType)))
            {
                // A null result leaves the original source in place, and the same holds for the
                // section-group branch.
                ContextMenuSource source = this.CreateSectionPlaneSource(context);
                if (source != null)
                {
                    context.Source = source;
                }
            }
            else if (allTypesInSelection.All((uniqueType) => sectionGroupType.IsAssignableFrom(uniqueType)))
            {
                ContextMenuSource source = this.CreateSectionGroupSource(context);
                if (source != null)
                {
                    context.Source = source;
                }
            }
        }

        /// <summary>
        /// True when the wrapped object is a SectionPlane, subclasses included; the next method
        /// does the same test for SectionGroup.
        /// </summary>
        private static bool IsSectionPlaneObject(TypedPathedObject<object, object> pathedObj)
        {
            return pathedObj.Object is SectionPlane;
        }

        private static bool IsSectionGroupObject(TypedPathedObject<object, object> pathedObj)
        {
            return pathedObj.Object is SectionGroup;
        }
        #endregion
    }
}
