using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.HUDs;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{   
    /// <summary>
    /// Runs a pull through interchangeable modes that share one ExplodeContext. Each mode is
    /// created once and then reused, so a mode keeps its data across switches.
    /// </summary>
    public class CommandPullInteractor : AreaSelectionInteractor
    {
        private InteractorMode mCurrentMode;
        private ExplodeContext mExplodeStrategyContext = new ExplodeContext();
        private bool mTransactionSubmitted;//Mark whether a transaction is submitted. An interactor may have no actual model edition, so it is meaningless to statistics modification number. 
               
        private Dictionary<Mode, InteractorMode> mInteractorModes = new Dictionary<Mode, InteractorMode>();

        public CommandPullInteractor(Application application, ModelDocument modelDocument, CommandForModel command)
            : base(application, modelDocument, command)
        {
            // Pull is the starting mode and is registered up front, so GetMode returns this same
            // instance later.
            mCurrentMode = new PullMode(this, mExplodeStrategyContext);
            mInteractorModes.Add(Mode.Pull, mCurrentMode);

            //can not invoke command in this interactor, it will lead to endless loop.            
            //but still keep Interact Font Button enabled.
            UIInteractButtonState = UIInteractButtonStates.Enabled;
        }

        public bool TransactionSubmitted
        {
            get
            {
                return mTransactionSubmitted;
            }
            set
            {
                mTransactionSubmitted = value;
                // Setting the flag back to false does not restore the interact button. It stays
                // hidden for the rest of this interactor.
                if (mTransactionSubmitted)
                {
                    //when transaction is submitted, one should not be able to start a new command using interact font-button.
                    //otherwise it will cause strange bugs, such as second time command will invoke the previous interactor. 
                    //one should press 'Done' button to end transaction, then they can not start any new command.
                    UIInteractButtonState = UIInteractButtonStates.Hidden;
                }
            }
        }

        #region Interactor

        /// <summary>
        /// Executed upon a command being Begin.
        /// </summary>
        ///
        public override void OnBegin()
        {
            base.OnBegin();            
            this.mExplodeStrategyContext.Invalidate(true);
            mCurrentMode.Begin();               
        }
       
        public override void OnSuspend()
        {
            base.OnSuspend();
            mCurrentMode.OnInteractorSuspend();
     

        }

        public override void OnResume()
        {



            base.OnResume();
            mCurrentMode.OnInteractorResume();

        }

        public override void OnEnd(ReasonsForEnding reason)
        {

            base.OnEnd(reason);
            mCurrentMode.End();
        }
        public override bool IsTransient()
        {
            return true;
        }
        
        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        public override void OnEscapePressed()
        {
            mCurrentMode.OnEscapePressed();
        }

        public override SupportUIInteract UIInteract
        {
            get { return SupportUIInteract.KeepCurrentCommand; }
        }

        public override void OnDone()
        {
            base.OnDone();           
        }

        public override void OnCancel()
        {
            // Undo runs before base.OnCancel, and only when this interactor has submitted a
            // transaction and the undo stack is not empty.
            if (this.mTransactionSubmitted && this.Application.TransactionManager.UndoItems.Count > 0) //Undo if Canceled after active transaction pending:
            {
                Application.TransactionManager.Undo();
                // Clearing redo stops the cancelled step from being redone.
                Application.TransactionManager.RedoItems.Clear(); //remove remaining Redo, so User can't access them
            }

            base.OnCancel();
        }


        /// <summary>
        /// change the current explode type
        /// only explode type is different with the current type can the operation be executed
        /// </summary>
        public ExplodeType ExplodeType
        {
            set
            {
                // Every value other than SetDirection selects Pull mode. A mode switch happens
                // only when the target mode differs from the current one.
                if (value == ExplodeType.SetDirection)
                {
                    if (!(mCurrentMode is SetDirectionMode))
                    {
                        this.Mode = Mode.SetDirection;
                    }
                }
                else
                {
                    if (!(mCurrentMode is PullMode))
                    {
                        this.Mode = Mode.Pull;
                    }

                }

                // The value is passed on even when no switch happened, and the document is redrawn
                // after.
                mCurrentMode.ExplodeType = value;
                this.ModelDocument.Draw();
            }
        }



        private Mode Mode
        {
            set
            {
                // Suspend the old mode before resuming the new one, so only one mode is active at
                // a time.
                mCurrentMode.Suspend();
                mCurrentMode = GetMode(value);                
                mCurrentMode.Resume();
            }
        }

        /// <summary>
        /// Returns the cached mode for this key, or creates and caches one on first use.
        /// </summary>
        private InteractorMode GetMode(Mode mode)
        {
            InteractorMode interactorMode = null;
            if (mInteractorModes.TryGetValue(mode, out interactorMode))
            {
                if (interactorMode != null)
                {
                    return interactorMode;
                }
            }

            if (mode == Mode.Pull)
            {
                interactorMode = new PullMode(this, mExplodeStrategyContext);
            }
            else if (mode == Mode.SetDirection)
            {
                interactorMode = new SetDirectionMode(this, mExplodeStrategyContext);
            }

            mInteractorModes.Add(mode, interactorMode);
            return interactorMode;
        }




        #endregion
    }
}
