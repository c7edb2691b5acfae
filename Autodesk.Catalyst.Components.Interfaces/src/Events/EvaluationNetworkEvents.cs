using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Interfaces.Events {
    /// <summary>
    ///  Evaluation network event type.  Event types that are added here should be 
    /// for common events or events that are a member of a sequence.  Don't add events that
    /// are for subsystems.
    /// </summary>
    public class EvaluationNetworkEvents : Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events {

        // Completed Command Events
        private EvaluationNetworkEventHandler mEvaluatorDirtied;

        /// <summary>
        /// Construction is limited to this assembly so the events object is created alongside the
        /// application it belongs to.
        /// </summary>
        public EvaluationNetworkEvents(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application) :
            base(application) {
        }

        /// <summary>
        /// Listener bookkeeping goes through the base class, which returns the combined delegate to
        /// store.
        /// </summary>
        public event EvaluationNetworkEventHandler OnEvaluatorDirtied {
            add {
                mEvaluatorDirtied = (EvaluationNetworkEventHandler)(IncrementListeners(mEvaluatorDirtied, value));
            }
            remove {
                mEvaluatorDirtied = (EvaluationNetworkEventHandler)(DecrementListeners(mEvaluatorDirtied, value));
            }
        }

        /// <summary>
        /// Fires only while the event set is enabled and has listeners; otherwise the notification
        /// is dropped, not queued.
        /// </summary>
        public void FireEvaluatorDirtied(EvaluationNetworkEventContext ctx) {
            if(mEvaluatorDirtied != null && Enabled == true)
                mEvaluatorDirtied(ctx);
        }

        #region Properties, Methods, Events 

        protected override void OnEnabled() {
        }

        protected override void OnDisabled() {

        }

        /// <summary>
        /// Fixed key for this event set; changing it changes how it is looked up.
        /// </summary>
        public override string UniqueIdentifier {
            get {
                return "Catalyst-Events-EvaluationNetwork";
            }
        }
        #endregion
    }
}
