namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Interfaces.Names;

    /// <summary>
    /// It manages command hot keys
    /// </summary>
    public class HotKeyManager
    {
        /// <summary>
        /// The application instance.
        /// </summary>
        private Application mApplication;

        /// <summary>
        /// Hotkey assignments storage, <HotKey as Keys, HotKeyAssignment>
        /// </summary>
        private IDictionary<Keys, HotKeyAssignment> mHotKeyAssignments = new Dictionary<Keys, HotKeyAssignment>();

        /// <summary>
        /// Indicate if there is a operating command.
        /// </summary>
        private bool mIsOperating;

        /// <summary>
        /// Indicate if the start key is held down.
        /// </summary>
        private bool mIsKeyDown;

        /// <summary>
        /// The active command id.
        /// </summary>
        private string mActiveCommandId = string.Empty;

        /// <summary>
        /// Keep the previous interactor.
        /// </summary>
        private Interactor mPreviousInteractor; 

        /// <summary>
        /// Suppress hotkey commands while losing focus, tiing interactions by a tablet widget or onscreen keyboard, etc.
        /// </summary>
        private int mSuspendCount;

        /// <summary>
        /// Force end HoldMode command.
        /// </summary>
        private bool mIsForceEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="HotKeyManager"/> class.
        /// </summary>
        /// <param name="app">The application instance.</param>
        public HotKeyManager(Application app)
        {
            this.mApplication = app;
            app.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += this.KeyboardEvents_OnKeyboardEventKeyDown;
            app.EventManager.KeyboardEvents.OnKeyboardEventKeyUp += this.KeyboardEvents_OnKeyboardEventKeyUp;
            app.EventManager.DocumentEvents.OnDocumentEventActivated += this.DocumentEvents_OnDocumentEventActivated;
            app.EventManager.DocumentEvents.OnDocumentEventDeactivated += this.DocumentEvents_OnDocumentEventDeactivated;
        }

        /// <summary>
        /// Forced End.
        /// </summary>
        public void ForceEnd()
        {
            // The flag is read by the key-up handler, which runs synchronously from End, so the
            // previous interactor is resumed and then ended.
            this.mIsForceEnd = true;
            this.End();
            // Reset even if End did nothing, so a later ordinary key-up is not treated as forced.
            this.mIsForceEnd = false;
        }

        /// <summary>
        /// Gets Accessor for the hot key assignments. The key is a hot key which consists of modifier,
        /// such as "Control+W" for example, and the peg is a HotKeyAssignment object.
        /// </summary>
        public IDictionary<Keys, HotKeyAssignment> HotKeyAssignments
        {
            get
            {
                return this.mHotKeyAssignments;
            }
        }

        /// <summary>
        /// Add a hot key assignment, use the Hold Mode as the default mode for this assignment.
        /// </summary>
        /// <param name="commandId">The command identifier.</param>
        /// <param name="hotKey">The hot key.</param>
        /// <returns>Return true if the assignment was successfully added, otherwise returns false.</returns>
        public bool Add(string commandId, Keys hotKey)
        {
            return this.Add(commandId, hotKey, HotKeyMode.HoldMode);
        }

        /// <summary>
        /// Add a hot key assignment.
        /// </summary>
        /// <param name="commandId">The command identifier.</param>
        
        /// <param name="hotKey">The hot key.</param>
        /// <param name="mode">The hot key mode.</param>
        /// <returns>Return true if the assignment was successfully added, otherwise returns false.</returns>
        public bool Add(string commandId, Keys hotKey, HotKeyMode mode)
        {
            // Dictionary.Add throws for a hot key that is already assigned, so false is never
            // returned; duplicates surface as an exception.
            this.mHotKeyAssignments.Add(hotKey, new HotKeyAssignment(commandId, hotKey, mode));
            return true;
        }

        /// <summary>
        /// Remove a hot key assignment.
        /// </summary>
        /// <param name="hotKey">The key of this assignment.</param>
        /// <returns>If add operation was successful returns true, otherwise returns false.</returns>
        public bool Remove(Keys hotKey)
        {
            return this.mHotKeyAssignments.Remove(hotKey);
        }

        /// <summary>
        /// End the HotKeyManger if it is operating.
        /// </summary>
        private void End()
        {
            if (this.IsOperating && this.mActiveCommandId != string.Empty)
            {
                // This returns the first assignment with the command id, so a command bound to
                // several keys is ended through whichever key enumerates first.
                Keys startKeyData = this.GetHotKeyFromCommand(this.mActiveCommandId);
                if (startKeyData != Keys.None)
                {
                    // Ending is done by firing a synthetic key-up through the event system, so it
                    // follows the same path as a real release.
                    Application.ApplicationInstance.EventManager.KeyboardEvents.FireKeyUp(new KeyboardEventContext(Application.ApplicationInstance, this, new KeyEventArgs(startKeyData)));
                }
            }
        }

        /// <summary>
        /// Clear command states.
        /// </summary>
        private void Clear()
        {
            this.mIsOperating = false;
            this.mIsKeyDown = false;
            this.mPreviousInteractor = null;
            // Clearing the suspend count drops any outstanding Suspend calls, so later Resume
            // calls do nothing.
            this.mSuspendCount = 0;
            this.mActiveCommandId = string.Empty;
            this.mIsForceEnd = false;
        }

        /// <summary>
        /// Get the hot key assignment form  "Keys" type of hot key.
        /// </summary>
        /// <param name="commandId">The command uniqueIdentifier.</param>
        /// <returns>The hot key assignment of the "Keys" type of hot key.</returns>
        private Keys GetHotKeyFromCommand(string commandId)
        {
            Keys hotKey = Keys.None;
            foreach (HotKeyAssignment hka in this.mHotKeyAssignments.Values)
            {
                if (hka.CommandId.Equals(commandId))
                {
                    hotKey = hka.HotKey;
                    break;
                }
            }

            return hotKey;
        }

        /// <summary>
        /// Get the hot key from the command name.
        /// </summary>
        /// <param name="commandId">The command unique identifier.</param>
        /// <returns>Hot key as a string.</returns>
        public string GetHotkey(string commandId)
        {
            string hotKeyStr = string.Empty;

            // These navigation commands never report a hot key string, even when one is assigned.
            if (commandId == Interfaces.Names.Commands.CommandOrientOrbit || commandId == Interfaces.Names.Commands.CommandZoom
                || commandId == Interfaces.Names.Commands.CommandZoomPan || commandId == Interfaces.Names.Commands.CommandConstrainedOrbit)
            {
                return string.Empty;
            }

            Keys temp = this.GetHotKeyFromCommand(commandId);
            if (temp != Keys.None)
            {
                hotKeyStr = temp.ToString();
            }

            // When there is no assignment, temp is Keys.None, the mask gives None, and an empty
            // string is returned.
            Keys modifier = temp & Keys.Modifiers;
            if (modifier != Keys.None)
            {
                Keys keyCode = temp & Keys.KeyCode;
                // Example: Control|W gives "Control+W"; with Control|Shift the modifier part
                // prints as "Shift, Control" and the Replace gives "Shift+ Control+W", whose space
                // Trim does not remove.
                hotKeyStr = string.Format("{0}+{1}", modifier.ToString(), keyCode.ToString());

                hotKeyStr = hotKeyStr.Replace(',', '+');
            }

            return hotKeyStr.Trim();
        }

        /// <summary>
        /// Gets the active command id.
        /// </summary>
        public string ActiveCommandId
        {
            get
            {
                return this.mActiveCommandId;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the command is operating.
        /// </summary>
        public bool IsOperating
        {
            get
            {
                return this.mIsOperating;
            }
        }

        /// <summary>
        /// Suppress hotkey commands while losing focus and tiing interactions by a tablet widget or onscreen keyboard, etc.
        /// </summary>
        public void Suspend()
        {
            this.mSuspendCount++;
        }

        /// <summary>
        /// Resume hotkey commands while gained focus and tiing interactions by a tablet widget or onscreen keyboard, etc.
        /// </summary>
        public void Resume()
        {
            // Extra Resume calls are ignored so the count never goes below zero.
            if (!this.IsSuspended)
            {
                return;
            }

            this.mSuspendCount--;
        }

        /// <summary>
        /// Gets a value indicating whether hotkey was suspended by others
        /// </summary>
        public bool IsSuspended
        {
            get
            {
                return this.mSuspendCount > 0;
            }
        }

        /// <summary>
        /// Simulate hot key down
        /// </summary>
        /// <param name="hka">The hot key.</param>
        /// <returns>Return true if it was handled for the hot key; otherwise false.</returns>
        public bool HotKeyDown(HotKeyAssignment hka)
        {
            // Only the key is checked; the assignment passed in may name a different command or
            // mode than the stored one, and the stored one is used.
            if (!this.HotKeyAssignments.ContainsKey(hka.HotKey))
            {
                return false;
            }

            KeyboardEventContext context = new KeyboardEventContext(this.mApplication, this, new KeyEventArgs(hka.HotKey));
            this.KeyboardEvents_OnKeyboardEventKeyDown(context);
            return context.Handled;
        }
                
        /// <summary>
        /// Simulate hot key up
        /// </summary>
        /// <param name="hka">The hot key.</param>
        /// <returns>Return true if it was handled for the hot key; otherwise false.</returns>
        public bool HotKeyUp(HotKeyAssignment hka)
        {
            if (!this.HotKeyAssignments.ContainsKey(hka.HotKey))
            {
                return false;
            }

            KeyboardEventContext context = new KeyboardEventContext(this.mApplication, this, new KeyEventArgs(hka.HotKey));
            this.KeyboardEvents_OnKeyboardEventKeyUp(context);
            return context.Handled;
        }

        /// <summary>
        /// Process the key down event.
        /// </summary>
        /// <param name="context">The keyboard context.</param>
        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // F1 is let through while suspended.
            if (this.IsSuspended && context.KeyEventArgs.KeyData != Keys.F1)
            {
                return;
            }

            // mIsKeyDown blocks key-repeat while a hold-mode key is held, until key-up clears it.
            if (this.mIsKeyDown || context.Handled)
            {
                return;
            }

            if (this.mHotKeyAssignments.ContainsKey(context.KeyEventArgs.KeyData))
            {
                HotKeyAssignment hka = this.mHotKeyAssignments[context.KeyEventArgs.KeyData];

                Command command = this.mApplication.CommandManager.Commands[hka.CommandId];
                if (command == null || command.Suspended || !command.Enabled)
                {
                    return;
                }

                // Set before anything can fail, so an early return below still leaves key-repeat
                // blocked until key-up.
                this.mIsKeyDown = true; 

                // check current command state
                if (this.mApplication.ActiveDocument != null && this.mApplication.ActiveDocument.Interactors != null && this.mApplication.ActiveDocument.Interactors.ActiveInteractor != null)
                {
                    // Operating state is kept only when the tracked command is both the active
                    // interactor's command and this key's command; otherwise it is treated as
                    // stale.
                    if (!this.mActiveCommandId.Equals(this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier) || !this.mActiveCommandId.Equals(hka.CommandId))
                    {
                        this.mIsOperating = false;
                    }

                    if (!this.mIsOperating)
                    {
                        // not operating
                        if (!hka.CommandId.Equals(this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier) && this.mApplication.CommandManager.Commands.ContainsKey(hka.CommandId))
                        {
                            this.mIsOperating = true;
                            this.mActiveCommandId = hka.CommandId;
                            Command cmd = this.mApplication.CommandManager.Commands[this.mActiveCommandId];

                            // Store the current interactor and suspend it.
                            if (hka.Mode.Equals(HotKeyMode.HoldMode))
                            {
                                // only interrupting command should be allowed. for not interrupting commands, end the current interactor.
                                if (cmd.IsInterrupting())
                                {
                                    // The interrupted interactor is kept so key-up can push it
                                    // back; it is suspended unless it asks to stay permanent, then
                                    // popped off the stack.
                                    this.mPreviousInteractor = this.mApplication.ActiveDocument.Interactors.ActiveInteractor;
                                    if (!this.mPreviousInteractor.RequestPermanent())
                                    {
                                        this.mPreviousInteractor.Suspend();
                                    }

                                    this.mApplication.ActiveDocument.Interactors.Pop();
                                }
                            }
                            else
                            {
                                // Press mode does not wait for key-up, so the next press is
                                // allowed through.
                                this.mIsKeyDown = false;
                            }
                            
                            cmd.InvocationMethod = "HotKey";
                            cmd.Execute();
                            context.Handled = true;
                            if (!hka.NeedUpdateUI)
                            {
                                // Function-key commands do not leave their button shown pressed.
                                cmd.Pressed = false;
                            }
                        }
                        else if (hka.CommandId.Equals(this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier))
                        {
                            // end it straightly
                            this.mIsOperating = false;
                            // Pressing the key of the command that is already running ends it like
                            // a toggle.
                            this.mApplication.ActiveDocument.Interactors.ActiveInteractor.End();
                            this.mActiveCommandId = string.Empty;
                            this.mIsKeyDown = false;
                        }
                    }
                    else
                    {
                        // While operating, only a press-mode repeat of the running command ends
                        // it; hold-mode repeats are ignored.
                        if (hka.CommandId.Equals(this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier) && hka.Mode.Equals(HotKeyMode.PressMode))
                        {
                            this.mIsOperating = false;
                            this.mApplication.ActiveDocument.Interactors.ActiveInteractor.End();
                            this.mActiveCommandId = string.Empty;
                            this.mIsKeyDown = false;
                        }
                    }
                }
                else
                {
                    // With no active interactor the command runs once and nothing is tracked as
                    // operating.
                    this.mActiveCommandId = hka.CommandId;
                    Command cmd = this.mApplication.CommandManager.Commands[this.mActiveCommandId];
                    if (cmd.Enabled)
                    {
                        cmd.InvocationMethod = "HotKey";
                        cmd.Execute();
                        context.Handled = true;
                        if (!hka.NeedUpdateUI)
                        {
                            cmd.Pressed = false;
                        }

                        this.mIsKeyDown = false;
                    }
                }
            }
        }

        /// <summary>
        /// Process the key up event.
        /// </summary>
        /// <param name="context">The keyboard context.</param>
        private void KeyboardEvents_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
            if (this.IsSuspended && context.KeyEventArgs.KeyData != Keys.F1)
            {
                return;
            }

            if (this.mIsOperating)
            {
                if (this.mHotKeyAssignments.ContainsKey(context.KeyEventArgs.KeyData))
                {
                    HotKeyAssignment hka = this.mHotKeyAssignments[context.KeyEventArgs.KeyData];
                    Command command = this.mApplication.CommandManager.Commands[hka.CommandId];
                    // A command disabled or suspended during its own run is dropped from tracking
                    // only for the Return key; other keys leave the state as is.
                    if (command == null || command.Suspended || !command.Enabled)
                    {
                        // escape the case that if the command is just started and disable/suspended at the same time.
                        if (this.mActiveCommandId.Equals(hka.CommandId) && context.KeyEventArgs.KeyData == Keys.Return)
                        {
                            this.mIsOperating = false;
                            this.mActiveCommandId = string.Empty;

                            this.mIsKeyDown = false;
                        }

                        return;
                    }

                    if (hka.Mode.Equals(HotKeyMode.HoldMode))
                    {
                        // Releasing a hold-mode key other than the active one is ignored.
                        if (this.mActiveCommandId.Equals(hka.CommandId))
                        {
                            this.mIsOperating = false;
                        }
                        else
                        {
                            return;
                        }

                        if (this.mApplication.ActiveDocument != null && this.mApplication.ActiveDocument.Interactors != null && this.mApplication.ActiveDocument.Interactors.ActiveInteractor != null && this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command != null)
                        {
                            Interactor currentInteractor = null;

                            // When another interactor sits above the hot key command,
                            // FloatUpCommand is asked to bring it to the top so that the right
                            // interactor is ended.
                            if (!hka.CommandId.Equals(this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier))
                            {
                                // [Issue] PADEV-16197 I have an interactor pushed on top of InteractorSelect,
                                // This commonly occurs when hover interactor interrupts move interactor immediately
                                // when the move interactor was requested permanent. It works by objectManipulators to
                                // show Move to project drawing context.
                                // When the user presses ALT+Z like hot key to zoom, release the key seems to mess things
                                // up: the current interactor is sometimes interactorSelect.
                                // I just made, when alt+key down, suspend the interactionManager and when alt+key up, resume them.
                                if (this.mApplication.ActiveDocument.Interactors.FloatUpCommand(hka.CommandId))
                                {
                                    currentInteractor = this.mApplication.ActiveDocument.Interactors.ActiveInteractor;
                                }
                            }
                            else
                            {
                                currentInteractor = this.mApplication.ActiveDocument.Interactors.ActiveInteractor;
                            }

                            if (currentInteractor != null)
                            {
                                currentInteractor.End();
                            }

                            this.mActiveCommandId = string.Empty;
                        }

                        if (this.mPreviousInteractor != null)
                        {
                            // The interrupted interactor is restored only if it is not already
                            // active and is not the select interactor.
                            if (this.mPreviousInteractor.Command != null
                                && !this.mPreviousInteractor.Command.UniqueIdentifier.Equals(this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier)
                                && !this.mPreviousInteractor.Command.UniqueIdentifier.Equals(Interfaces.Names.Commands.CommandSelect))
                            {
                                this.mApplication.ActiveDocument.Interactors.Push(this.mPreviousInteractor);
                                this.mPreviousInteractor.Resume();

                                // Call end explicitly if doing a force end
                                if (this.mIsForceEnd)
                                {
                                    this.mPreviousInteractor.End();
                                    this.mIsForceEnd = false;
                                }
                            }

                            // Resume manipulators in this case, several interactions involving context drawing and they may get left on the stack and so our select interactor
                            // never resumed to show its context like object transform triads, the only option to my mind was to resume manipulators explicitly here.
                            if (this.mPreviousInteractor.Command != null
                                && this.mPreviousInteractor.Command.UniqueIdentifier.Equals(this.mApplication.ActiveDocument.Interactors.ActiveInteractor.Command.UniqueIdentifier)
                                && this.mPreviousInteractor.Command.UniqueIdentifier.Equals(Interfaces.Names.Commands.CommandSelect)
                                && this.mApplication.ActiveDocument.Manipulators != null)
                            {
                                this.mApplication.ActiveDocument.Manipulators.ResumeManipulators();
                            }

                            this.mPreviousInteractor = null;
                        }
                    }
                }
            }

            // Always cleared, even for keys with no assignment, so any key-up releases the repeat
            // block.
            this.mIsKeyDown = false;
        }

        /// <summary>
        /// Clear command states while activated.
        /// </summary>
        /// <param name="context">The document context.</param>
        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            // A newly activated document starts with no operation, no saved interactor and no
            // suspension.
            this.Clear();
        }

        /// <summary>
        /// End  the hotkey operation while deactivated.
        /// </summary>
        /// <param name="context">The document context.</param>
        private void DocumentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
        {
            // A deactivated document ends the running hot key command through the key-up path.
            this.End();
        }
    }
}
