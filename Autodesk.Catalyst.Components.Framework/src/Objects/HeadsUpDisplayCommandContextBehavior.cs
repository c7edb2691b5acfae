using System.Collections.Generic;

using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// While a menu shows, the commands behind its controls run in the menu's context: each
    /// command's ExecuteContext is the context the menu was opened for, and End puts back what
    /// the commands had before.
    /// </summary>
    public class HeadsUpDisplayCommandContextBehavior : HeadsUpDisplayBehavior
    {
        private object mCommandContext;
        private RibbonControls mControls;
        private Dictionary<Command, object> mPreviousContexts = new Dictionary<Command, object>();

        public HeadsUpDisplayCommandContextBehavior(HeadsUpDisplay headsUpDisplay, object commandContext, RibbonControls controls)
            : base(headsUpDisplay)
        {
            mCommandContext = commandContext;
            mControls = controls;
        }

        /// <summary>
        /// The context the commands run in while the menu shows.
        /// </summary>
        public object CommandContext
        {
            get { return mCommandContext; }
        }

        public override void Begin()
        {
            mPreviousContexts.Clear();
            if (mControls != null)
            {
                SetContext(mControls);
            }
        }

        public override void End()
        {
            foreach (KeyValuePair<Command, object> previous in mPreviousContexts)
            {
                previous.Key.ExecuteContext = previous.Value;
            }
            mPreviousContexts.Clear();
        }

        private void SetContext(RibbonControls controls)
        {
            foreach (RibbonControl control in controls)
            {
                Command command = null;
                RibbonControlButton button = control as RibbonControlButton;
                RibbonControlMenuItem menuItem = control as RibbonControlMenuItem;
                if (button != null)
                {
                    command = button.Handler as Command;
                }
                else if (menuItem != null)
                {
                    command = menuItem.Handler as Command;
                }
                if (command != null && !mPreviousContexts.ContainsKey(command))
                {
                    mPreviousContexts.Add(command, command.ExecuteContext);
                    command.ExecuteContext = mCommandContext;
                }

                // The items of list buttons and the controls of sub groups run in the context too.
                RibbonControlListButton listButton = control as RibbonControlListButton;
                RibbonPageSubGroup subGroup = control as RibbonPageSubGroup;
                if (listButton != null)
                {
                    SetContext(listButton.Items);
                }
                else if (subGroup != null)
                {
                    SetContext(subGroup.Controls);
                }
            }
        }
    }
}
