/*
 * Declares an event source for 2D view instances being added, removed or changing visibility, plus
 * the context object passed to their handlers. Each public event keeps its own delegate field.
 * Subscribing and unsubscribing go through the base class's IncrementListeners and
 * DecrementListeners, whose result is cast back to the handler type and stored. Each Fire method
 * invokes its field only while the field is non-null and the base Enabled flag is true, so a call
 * made while disabled is dropped, not queued. TwoDViewEventContext carries the affected
 * TwoDViewInstance along with the application, sender and document held by DocumentEventContext.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Events
{
    /// <summary>
    /// Signature shared by all three events; handlers receive the context and return nothing.
    /// </summary>
    public delegate void TwoDViewEventContextHandler(TwoDViewEventContext context);
    public class TwoDViewEvents : Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events
    {
        /// <summary>
        /// Backing field for OnTwoDViewEventAdded, read only by FireSymbol2DAdded.
        /// </summary>
        private TwoDViewEventContextHandler _mOnTwoDViewEventAdded;
        /// <summary>
        /// Backing field for OnTwoDViewlEventRemoved, read only by FireSymbol2DRemoved.
        /// </summary>
        private TwoDViewEventContextHandler _mOnTwoDViewEventRemoved;
        /// <summary>
        /// Backing field for OnTwoDViewVisibilityChanged, read only by FireSymbolVisibilityChanged.
        /// </summary>
        private TwoDViewEventContextHandler _mTwoDViewVisibilityChanged;

        public TwoDViewEvents(Application application) 
            : base(application)
        { }

        public event TwoDViewEventContextHandler OnTwoDViewEventAdded
        {
            add
            {
                // The cast assumes IncrementListeners returns a delegate of this handler type; the
                // same pattern holds for every add and remove below.
                _mOnTwoDViewEventAdded = (TwoDViewEventContextHandler)IncrementListeners(_mOnTwoDViewEventAdded, value);
            }
            remove
            {
                _mOnTwoDViewEventAdded = (TwoDViewEventContextHandler)DecrementListeners(_mOnTwoDViewEventAdded, value);
            }
        }

        public event TwoDViewEventContextHandler OnTwoDViewlEventRemoved
        {
            add
            {
                _mOnTwoDViewEventRemoved = (TwoDViewEventContextHandler)IncrementListeners(_mOnTwoDViewEventRemoved, value);
            }
            remove
            {
                _mOnTwoDViewEventRemoved = (TwoDViewEventContextHandler)DecrementListeners(_mOnTwoDViewEventRemoved, value);
            }
        }

        public event TwoDViewEventContextHandler OnTwoDViewVisibilityChanged
        {
            add
            {
                _mTwoDViewVisibilityChanged = (TwoDViewEventContextHandler)IncrementListeners(_mTwoDViewVisibilityChanged, value);
            }
            remove
            {
                _mTwoDViewVisibilityChanged = (TwoDViewEventContextHandler)DecrementListeners(_mTwoDViewVisibilityChanged, value);
            }
        }


        public void FireSymbol2DAdded(TwoDViewEventContext context)
        {
            // Handlers run synchronously on the calling thread, and an exception thrown by a
            // handler propagates out of this method to the caller.
            if (_mOnTwoDViewEventAdded != null && Enabled)
            {
                _mOnTwoDViewEventAdded.Invoke(context);
            }
        }

        public void FireSymbol2DRemoved(TwoDViewEventContext context)
        {
            if (_mOnTwoDViewEventRemoved != null && Enabled)
            {
                _mOnTwoDViewEventRemoved.Invoke(context);
            }
        }

        public void FireSymbolVisibilityChanged(TwoDViewEventContext context)
        {
            if (_mTwoDViewVisibilityChanged != null && Enabled)
            {
                _mTwoDViewVisibilityChanged.Invoke(context);
            }
        }

        /// <summary>
        /// Constant string returned for the base class's UniqueIdentifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Novastar-PublisherAnnotations-Events-TwoDEvents"; }
        }

        /// <summary>
        /// No extra work on enable or disable, because the Fire methods check Enabled directly each
        /// time.
        /// </summary>
        protected override void OnEnabled() { }

        protected override void OnDisabled() { }

    }
    /// <summary>
    /// The instance is set once in the constructor and is only exposed through a getter.
    /// </summary>
    public class TwoDViewEventContext : DocumentEventContext
    {
        private readonly TwoDViewInstance _mTwoDViewInstance;

        public TwoDViewEventContext(Application application, object sender, Document document, TwoDViewInstance twoDViewInstance)
            : base(application, sender, document)
        {
            _mTwoDViewInstance = twoDViewInstance;
        }

        public TwoDViewInstance TwoDViewInstance
        {
            get { return _mTwoDViewInstance; }
        }
    }
}
