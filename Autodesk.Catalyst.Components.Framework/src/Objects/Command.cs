using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A command of the application, found by its unique identifier. Execute runs it when it is
    /// enabled and not suspended; an interactive command begins an Interactor from OnExecute.
    /// </summary>
    public abstract class Command : IRibbonControlButtonHandler, IRibbonControlMenuItemHandler, IRibbonControlGalleryHandler,
        IRibbonControlComboBoxHandler, IRibbonControlSliderHandler, IRibbonControlSpinnerHandler, IRibbonControlRadioButtonGroupHandler
    {
        #region Members

        private Application mApplication;
        private bool mSuspended;
        private bool mPressed;
        private bool? mChecked = false;
        private object mExecuteContext;
        private InteractorForPreviewing mPreviewInteractor;
        private string mInvocationMethod = string.Empty;
        private string mUserName;
        private List<IControl> mUnderlyingControls = new List<IControl>();

        #endregion

        protected Command(Application application)
        {
            mApplication = application;
        }

        #region Properties

        public Application Application
        {
            get { return mApplication; }
        }

        public abstract string UniqueIdentifier { get; }

        /// <summary>
        /// The name the undo list shows for what the command did; by default its identifier.
        /// </summary>
        public string UserName
        {
            get { return mUserName ?? UniqueIdentifier; }
            set { mUserName = value; }
        }

        /// <summary>
        /// What the command is called where it is shown to the user; by default its UserName.
        /// </summary>
        public virtual string Description
        {
            get { return UserName; }
        }

        /// <summary>
        /// Whether the select-other glyph may be offered while the command runs.
        /// </summary>
        public virtual bool IsSelectOtherGlyphAllowed
        {
            get { return true; }
        }

        public virtual bool Enabled
        {
            get { return mApplication != null; }
        }

        /// <summary>
        /// A repeatable command is offered again (Enter repeats the last command).
        /// </summary>
        public virtual bool Repeatable
        {
            get { return false; }
        }

        /// <summary>
        /// Suspended commands do not run (while a modal operation holds the application).
        /// </summary>
        public bool Suspended
        {
            get { return mSuspended; }
            set { mSuspended = value; }
        }

        /// <summary>
        /// The pressed state the controls of a toggling command show.
        /// </summary>
        public bool Pressed
        {
            get { return mPressed; }
            set
            {
                mPressed = value;
                // The buttons that run the command show it.
                foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton button in GetUnderlyingControls<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton>())
                {
                    button.Pressed = value;
                }
            }
        }

        /// <summary>
        /// The checked state the check boxes of a command that sets something on or off show:
        /// null when the objects it acts on differ.
        /// </summary>
        public bool? Checked
        {
            get { return mChecked; }
            set
            {
                mChecked = value;
                foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox checkBox in GetUnderlyingControls<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox>())
                {
                    checkBox.CheckState = value;
                }
            }
        }

        /// <summary>
        /// Whether the keyboard focus goes back to the document's window once the command has run
        /// from a control.
        /// </summary>
        public bool FocusReset { get; set; }

        /// <summary>
        /// Shows the command's controls pressed (or not), without running it.
        /// </summary>
        public void PressControls(bool press)
        {
            Pressed = press;
        }

        /// <summary>
        /// What the command was started with (the control or the item); null when none.
        /// </summary>
        public object ExecuteContext
        {
            get { return mExecuteContext; }
            set { mExecuteContext = value; }
        }

        /// <summary>
        /// How the command was started ("HotKey", a control, ...).
        /// </summary>
        public string InvocationMethod
        {
            get { return mInvocationMethod; }
            set { mInvocationMethod = value ?? string.Empty; }
        }

        #endregion

        #region Behaviour

        /// <summary>
        /// An exclusive command ends the running interactive command before it begins.
        /// </summary>
        public virtual bool IsExclusive()
        {
            return true;
        }

        /// <summary>
        /// An interrupting command runs on top of the active one, which resumes when it ends.
        /// </summary>
        public virtual bool IsInterrupting()
        {
            return false;
        }

        /// <summary>
        /// Whether the command's interactor may begin on top of the active one (which is then
        /// suspended) rather than ending it: by default when the command is not exclusive or
        /// interrupts.
        /// </summary>
        public virtual bool CanCoExist(Interactor activeInteractor)
        {
            return !IsExclusive() || IsInterrupting();
        }

        /// <summary>
        /// Whether the command works on the selection.
        /// </summary>
        public virtual bool IsSelectionUsed()
        {
            return false;
        }

        public void Execute()
        {
            if (mSuspended || !Enabled)
            {
                return;
            }
            OnExecute();
            if (mApplication != null && mApplication.CommandManager != null)
            {
                mApplication.CommandManager.OnCommandExecuted(this);
            }
        }

        public void Execute(object executeContext)
        {
            mExecuteContext = executeContext;
            Execute();
        }

        /// <summary>
        /// What the command does; nothing unless a command says.
        /// </summary>
        protected virtual void OnExecute()
        {
        }

        /// <summary>
        /// Brings the command's controls up to date (enabled, pressed).
        /// </summary>
        public virtual void OnUpdateUI()
        {
        }

        #endregion

        #region Controls

        /// <summary>
        /// The controls that run the command (they advise it when it becomes their handler).
        /// </summary>
        public IList<IControl> UnderlyingControls
        {
            get { return mUnderlyingControls; }
        }

        protected List<T> GetUnderlyingControls<T>() where T : class
        {
            List<T> controls = new List<T>();
            foreach (IControl control in mUnderlyingControls)
            {
                T typed = control as T;
                if (typed != null)
                {
                    controls.Add(typed);
                }
            }
            return controls;
        }

        public virtual void Advise(IControl control)
        {
            if (!mUnderlyingControls.Contains(control))
            {
                mUnderlyingControls.Add(control);
            }
        }

        public virtual void UnAdvise(IControl control)
        {
            mUnderlyingControls.Remove(control);
        }

        /// <summary>
        /// A control of the command is about to be made (its items can be filled here).
        /// </summary>
        public void OnPreCreate(IControl control)
        {
            OnPreCreateControl(control);
        }

        protected virtual void OnPreCreateControl(IControl control)
        {
        }

        /// <summary>
        /// A button or menu item of the command was clicked: the command runs with it as its
        /// context.
        /// </summary>
        public virtual void OnClick(IRibbonControlButton button)
        {
            Execute(button);
        }

        public virtual void OnClick(IRibbonControlMenuItem menuItem)
        {
            Execute(menuItem);
        }

        /// <summary>
        /// A combo box, radio button group, slider or spinner of the command changed: the command
        /// runs with the control as its context.
        /// </summary>
        public virtual void OnSelectedValueChanged(object sender, EventArgs e)
        {
            Execute(sender);
        }

        public virtual void OnCurrentChanged(object sender, EventArgs e)
        {
            Execute(sender);
        }

        public virtual void OnValueChanged(IRibbonControlSlider slider)
        {
            Execute(slider);
        }

        public virtual void OnValueChanged(IRibbonControlSpinner spinner)
        {
            Execute(spinner);
        }

        #endregion

        #region Gallery previews

        /// <summary>
        /// The interactor that previews the items of the command's gallery; none by default (the
        /// command then just runs when an item is chosen).
        /// </summary>
        public virtual InteractorForPreviewing CreateInteractorForPreviewing()
        {
            return null;
        }

        /// <summary>
        /// The mouse is over an item of the command's gallery.
        /// </summary>
        public void OnPreview(IRibbonControlGalleryItem galleryItem)
        {
            mExecuteContext = galleryItem;
            if (mPreviewInteractor == null)
            {
                mPreviewInteractor = CreateInteractorForPreviewing();
            }
            if (mPreviewInteractor != null)
            {
                mPreviewInteractor.OnPreviewBegin();
            }
        }

        /// <summary>
        /// The item previewed last was chosen: the preview interactor runs with it, or else the
        /// command does.
        /// </summary>
        public void OnPreviewCommit()
        {
            InteractorForPreviewing interactor = mPreviewInteractor ?? CreateInteractorForPreviewing();
            mPreviewInteractor = null;
            if (interactor == null)
            {
                Execute(mExecuteContext);
                return;
            }
            interactor.OnPreviewCommit();
            if (mSuspended || !Enabled)
            {
                return;
            }
            interactor.Begin();
            if (interactor.IsInteracting)
            {
                interactor.End(Interactor.ReasonsForEnding.Completed);
            }
            if (mApplication != null && mApplication.CommandManager != null)
            {
                mApplication.CommandManager.OnCommandExecuted(this);
            }
        }

        /// <summary>
        /// The mouse left the gallery without a choice.
        /// </summary>
        public void OnPreviewAbort(IRibbonControlGalleryItem galleryItemPeek)
        {
            if (mPreviewInteractor != null)
            {
                mPreviewInteractor.OnPreviewAbort(galleryItemPeek);
                mPreviewInteractor = null;
            }
            mExecuteContext = null;
        }

        #endregion
    }

    /// <summary>
    /// The commands of the application by unique identifier.
    /// </summary>
    public class Commands : Dictionary<string, Command>, IEnumerable<Command>
    {
        public void Add(Command command)
        {
            base[command.UniqueIdentifier] = command;
        }

        public void Remove(Command command)
        {
            Command registered;
            if (TryGetValue(command.UniqueIdentifier, out registered) && registered == command)
            {
                base.Remove(command.UniqueIdentifier);
            }
        }

        /// <summary>
        /// The command of the identifier, or null when there is none.
        /// </summary>
        public new Command this[string uniqueIdentifier]
        {
            get
            {
                Command command;
                TryGetValue(uniqueIdentifier ?? string.Empty, out command);
                return command;
            }
        }

        public new IEnumerator<Command> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        IEnumerator<Command> IEnumerable<Command>.GetEnumerator()
        {
            return Values.GetEnumerator();
        }
    }

    /// <summary>
    /// Holds the commands and keeps their controls up to date.
    /// </summary>
    public class CommandManager
    {
        private Application mApplication;
        private Commands mCommands = new Commands();
        private Command mLastCommand;
        private int mSuspensions;

        public CommandManager(Application application)
        {
            mApplication = application;
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public Commands Commands
        {
            get { return mCommands; }
        }

        /// <summary>
        /// The last repeatable command run.
        /// </summary>
        public Command LastCommand
        {
            get { return mLastCommand; }
        }

        /// <summary>
        /// The identifier of the last repeatable command run, or "" when none was.
        /// </summary>
        public string LastCommandID
        {
            get { return mLastCommand == null ? string.Empty : mLastCommand.UniqueIdentifier; }
        }

        internal void OnCommandExecuted(Command command)
        {
            if (command.Repeatable)
            {
                mLastCommand = command;
            }
        }

        public void UpdateUI()
        {
            foreach (Command command in mCommands)
            {
                command.OnUpdateUI();
            }
        }

        /// <summary>
        /// Suspends every command (nested: each SuspendAll is matched by a ResumeAll).
        /// </summary>
        public void SuspendAll()
        {
            mSuspensions++;
            foreach (Command command in mCommands)
            {
                command.Suspended = true;
            }
        }

        public void ResumeAll()
        {
            if (mSuspensions > 0 && --mSuspensions == 0)
            {
                foreach (Command command in mCommands)
                {
                    command.Suspended = false;
                }
            }
        }

        /// <summary>
        /// Asks the commands which ribbon categories the current edit context shows.
        /// </summary>
        public void FireQueryRibbonCategories(CommandEventQueryRibbonCategoriesContext context)
        {
            if (OnQueryRibbonCategories != null)
            {
                OnQueryRibbonCategories(context);
            }
        }

        public event Action<CommandEventQueryRibbonCategoriesContext> OnQueryRibbonCategories;
    }

    /// <summary>
    /// Asks the commands which ribbon categories the edit context of a document shows, and
    /// which page to select.
    /// </summary>
    public class CommandEventQueryRibbonCategoriesContext : Autodesk.Catalyst.Components.Framework.Events.SelectionEventQueryRibbonCategoriesContext
    {
        public CommandEventQueryRibbonCategoriesContext(Document document, Autodesk.Catalyst.Components.Controls.Objects.RibbonPageCategories categories, object sender)
            : base(document, categories, sender)
        {
        }
    }
}
