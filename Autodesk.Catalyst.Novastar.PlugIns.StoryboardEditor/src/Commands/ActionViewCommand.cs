namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    #region Using Directives

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using PlugIn = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    using CommandNames = Autodesk.Catalyst.Components.Interfaces.Names.Commands;
    using Novastar.PlugIns.StoryboardEditor.HUDs;
    using Novastar.PlugIns.StoryboardEditor.PlugIn;
    using Novastar.PlugIns.StoryboardEditor.Views;
    #endregion

    /// <summary>
    /// A command to implement action viewer.
    /// </summary>
    public class ActionViewCommand : CommandForStoryboardEditor
    {

        #region Constructor/Destructor Methods

        /// <summary>
        /// Initializes a new ActionViewCommand instance.
        /// </summary>
        /// <param name="application">The application object.</param>
        public ActionViewCommand(Application application)
            : base(application)
        { }
        #endregion
        #region Public methods and Properties

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.ActionViewCommand;
            }
        }

        public override bool Enabled
        {
            get
            {
                // The command is enabled only while a storyboard editor overlay is present.
                return base.Enabled && this.StoryboardEditor != null;
            }
        }

        /// <summary>
        /// Handles updating the user interface for this command.
        /// </summary>
        /// 
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            // Nothing is synced while the command is suspended.
            if (Suspended)
                return;

            //
            // When someone has clicked on the X button the active view gets set to NOne so 
            // we need to sync the storyboardmode button to the correct view
            //
            ControlContext controlContext = Application.ControlManager.ControlContexts[Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.UniqueIdentifier];
            string s = CommandNames.CommandStoryboardViewMode;
            // Looked up by name. If the control context does not define it as a split button, the
            // cast gives null and no syncing happens.
            RibbonControlSplitButton srBtn = controlContext.ControlDefinitions.RibbonControls[s] as RibbonControlSplitButton;

            if (srBtn != null)
            {
                StoryboardEditor storyboardEditor = StoryboardEditor;

                if (    storyboardEditor != null &&
                        (storyboardEditor.ActiveView is StoryboardActionView) && srBtn.CurrentIndex != 1)
                {
                    // Index 1 is the entry this code pairs with the action view. The index is only
                    // ever moved to 1, and only when it differs; other views leave the button as
                    // it is.
                    srBtn.CurrentIndex = 1;
                }
            }
        }

        /// <summary>
        /// Handles executing the named command.
        /// </summary>
        protected override void OnExecute()
        {
            StoryboardEditor manipulator = this.StoryboardEditor;

            if (manipulator != null)
            {
                // Switching goes through the editor's view factory rather than constructing a view
                // here.
                StoryboardView view = manipulator.StoryboardViewFactory.GetView(StoryboardViewFactory.StoryboardViewType.ActionView);
                manipulator.ActiveView = view;
                // Both the overlay and the document are redrawn, so the new view shows at once.
                manipulator.Invalidate();
                Application.ActiveDocument.Draw();
            }
        }

        /// <summary>
        /// Gets the storyboard editor shown in the active document's default window.
        /// </summary>
        internal StoryboardEditor StoryboardEditor
        {
            get
            {
                // Null when there is no active document, default window or overlay list, or when
                // no overlay is a StoryboardEditor. The first match is used.
                StoryboardEditor storyboardEditor = null;

                if ((Application.ActiveDocument == null) ||
                    (Application.ActiveDocument.DefaultWindow == null) ||
                    (Application.ActiveDocument.DefaultWindow.HeadsUpDisplays == null))
                {
                    return null;
                }

                foreach (HeadsUpDisplay hud in Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
                {
                    if (hud is StoryboardEditor)
                    {
                        storyboardEditor = hud as StoryboardEditor;
                        break;
                    }
                }

                return storyboardEditor;
            }
        }
        #endregion
    }
}
