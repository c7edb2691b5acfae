/*
 * Groups eight in-place edit notifications into one event source derived from the framework Events
 * base. Each event uses custom add and remove accessors that pass the stored delegate and the
 * handler to the base class's IncrementListeners or DecrementListeners. The result is cast back to
 * the handler type and stored in that event's private field. Each Fire method invokes the stored
 * delegate synchronously, but only when it is non-null and the base Enabled flag is true;
 * otherwise the call is dropped, not queued. Contexts are passed through unchecked, so a null
 * context reaches handlers as null.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class InPlaceEditEvents
        : Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events
    {
        public InPlaceEditEvents(IApplication app)
            : base(app)
        {
        }

        #region IApplicationEvents Members

        /// <summary>
        /// The base helper's result replaces the field outright, so every subscription must go
        /// through this accessor for the Fire method to see it. The cast is needed because the
        /// helper's return value is not statically the handler type.
        /// </summary>
        public event InPlaceEditOpenedEventContextsHandler OnInPlaceEditOpened
        {
            add
            {
                mInPlaceEditOpened =
                    (InPlaceEditOpenedEventContextsHandler)IncrementListeners(mInPlaceEditOpened, value);
            }

            // Whatever DecrementListeners returns becomes the new field value. Once the field is
            // null, FireInPlaceEditOpened does nothing until a handler is added again.
            remove
            {
                mInPlaceEditOpened =
                    (InPlaceEditOpenedEventContextsHandler)DecrementListeners(mInPlaceEditOpened, value);
            }
        }

        public event InPlaceEditClosedEventContextsHandler OnInPlaceEditClosed
        {
            add
            {
                mInPlaceEditClosed =
                    (InPlaceEditClosedEventContextsHandler)IncrementListeners(mInPlaceEditClosed, value);
            }

            remove
            {
                mInPlaceEditClosed =
                    (InPlaceEditClosedEventContextsHandler)DecrementListeners(mInPlaceEditClosed, value);
            }
        }

        public event InPlaceEditShowEventContextsHandler OnInPlaceEditShow
        {
            add
            {
                mInPlaceEditShow =
                    (InPlaceEditShowEventContextsHandler)IncrementListeners(mInPlaceEditShow, value);
            }

            remove
            {
                mInPlaceEditShow =
                    (InPlaceEditShowEventContextsHandler)DecrementListeners(mInPlaceEditShow, value);
            }
        }

        public event InPlaceEditHideEventContextsHandler OnInPlaceEditHide
        {
            add
            {
                mInPlaceEditHide =
                    (InPlaceEditHideEventContextsHandler)IncrementListeners(mInPlaceEditHide, value);
            }

            remove
            {
                mInPlaceEditHide =
                    (InPlaceEditHideEventContextsHandler)DecrementListeners(mInPlaceEditHide, value);
            }
        }

        public event InPlaceEditChangeStyleHandler OnInPlaceEditChangeStyle
        {
            add
            {
                mInPlaceEditChangeStyle =
                    (InPlaceEditChangeStyleHandler)IncrementListeners(mInPlaceEditChangeStyle, value);
            }

            remove
            {
                mInPlaceEditChangeStyle =
                    (InPlaceEditChangeStyleHandler)DecrementListeners(mInPlaceEditChangeStyle, value);
            }
        }

        public event InPlaceEditTextChangedHandler OnInPlaceEditTextChanged
        {
            add
            {
                mInPlaceEditTextChanged =
                    (InPlaceEditTextChangedHandler)IncrementListeners(mInPlaceEditTextChanged, value);
            }

            remove
            {
                mInPlaceEditTextChanged =
                    (InPlaceEditTextChangedHandler)DecrementListeners(mInPlaceEditTextChanged, value);
            }
        }

        public event InPlaceEditSizeChangedHandler OnInPlaceEditSizeChanged
        {
            add
            {
                mInPlaceEditSizeChanged =
                    (InPlaceEditSizeChangedHandler)IncrementListeners(mInPlaceEditSizeChanged, value);
            }

            remove
            {
                mInPlaceEditSizeChanged =
                    (InPlaceEditSizeChangedHandler)DecrementListeners(mInPlaceEditSizeChanged, value);
            }
        }

        public event InPlaceEditChangeTextHandler OnInPlaceEditChangeText
        {
            add
            {
                mInPlaceEditChangeText =
                    (InPlaceEditChangeTextHandler)IncrementListeners(mInPlaceEditChangeText, value);
            }

            remove
            {
                mInPlaceEditChangeText =
                    (InPlaceEditChangeTextHandler)DecrementListeners(mInPlaceEditChangeText, value);
            }
        }

        /// <summary>
        /// Both conditions must hold. While Enabled is false, subscribed handlers stay registered
        /// but miss this notification entirely, and it is never replayed later.
        /// </summary>
        public void FireInPlaceEditOpened(InPlaceEditOpenedEventContext context)
        {
            if (mInPlaceEditOpened != null && Enabled == true)
            {
                mInPlaceEditOpened(context);
            }
        }

        public void FireInPlaceEditClosed(InPlaceEditClosedEventContext context)
        {
            if (mInPlaceEditClosed != null && Enabled == true)
            {
                mInPlaceEditClosed(context);
            }
        }

        public void FireInPlaceEditShow(InPlaceEditShowEventContext context)
        {
            if (mInPlaceEditShow != null && Enabled == true)
            {
                mInPlaceEditShow(context);
            }
        }

        public void FireInPlaceEditHide(InPlaceEditHideEventContext context)
        {
            if (mInPlaceEditHide != null && Enabled == true)
            {
                mInPlaceEditHide(context);
            }
        }

        /// <summary>
        /// Same gate as the other Fire methods: the context is forwarded unchanged to every handler
        /// in the stored delegate, in subscription order.
        /// </summary>
        public void FireInPlaceEditChangeStyle(InPlaceEditChangeStyleEventContext context)
        {
            if (mInPlaceEditChangeStyle != null && Enabled == true)
            {
                mInPlaceEditChangeStyle(context);
            }
        }

        public void FireInPlaceEditTextChanged(InPlaceEditTextChangedEventContext context)
        {
            if (mInPlaceEditTextChanged != null && Enabled == true)
            {
                mInPlaceEditTextChanged(context);
            }
        }

        public void FireInPlaceEditSizeChanged(InPlaceEditSizeChangedEventContext context)
        {
            if (mInPlaceEditSizeChanged != null && Enabled == true)
            {
                mInPlaceEditSizeChanged(context);
            }
        }

        /// <summary>
        /// The context parameter type is spelled with a lower-case "place"
        /// (InplaceEditChangeTextEventContext), unlike the other context types here. It must match
        /// the parameter of InPlaceEditChangeTextHandler for the invocation to compile.
        /// </summary>
        public void FireInPlaceEditChangeText(InplaceEditChangeTextEventContext context)
        {
            if (mInPlaceEditChangeText != null && Enabled == true)
            {
                mInPlaceEditChangeText(context);
            }
        }
        #endregion

        /// <summary>
        /// No work is needed here on enabling; the Enabled property checked inside each Fire method
        /// is what actually gates delivery.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// A fixed string that identifies this event set; it must stay distinct from the
        /// identifiers returned by the other Events subclasses.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-InPlaceEditEvents"; }
        }

        #region Private fields

        /// <summary>
        /// All eight fields start null, meaning no listeners yet. Each is written only by its
        /// event's accessors and read only by its Fire method.
        /// </summary>
        private InPlaceEditOpenedEventContextsHandler mInPlaceEditOpened = null;
        private InPlaceEditClosedEventContextsHandler mInPlaceEditClosed = null;
        private InPlaceEditShowEventContextsHandler mInPlaceEditShow = null;
        private InPlaceEditHideEventContextsHandler mInPlaceEditHide = null;
        private InPlaceEditChangeStyleHandler mInPlaceEditChangeStyle = null;
        private InPlaceEditTextChangedHandler mInPlaceEditTextChanged = null;
        private InPlaceEditSizeChangedHandler mInPlaceEditSizeChanged = null;
        private InPlaceEditChangeTextHandler mInPlaceEditChangeText = null;

        #endregion
    }
}
