/*
 * Defines the handler delegates, the context objects and three event sources for the ribbon, the
 * application menu and the status bar. Each source derives from the framework Events base and
 * keeps one private delegate per event. Subscription runs through the base class's
 * IncrementListeners and DecrementListeners. The owner of a control calls a Fire method, which
 * invokes the stored delegate only when it is non-null and Enabled is true; otherwise the call
 * does nothing.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Controls.Events
{
    /// <summary>
    /// Each handler takes one context object instead of the sender-and-EventArgs pair, so
    /// subscribers receive only the data of the change.
    /// </summary>
    public delegate void RibbonActiveTabChangedEventContextHandler(RibbonActiveTabChangedEventContext context);
    public delegate void RibbonSizeChangedEventContextHandler(RibbonSizeChangedEventContext context);
    public delegate void RibbonTruncatedChangedEventContextHandler(RibbonTruncatedChangedEventContext context);
    public delegate void StatusBarEventContextHandler(StatusBarEventContext context);

    /// <summary>
    /// Another page of the ribbon was selected.
    /// </summary>
    public class RibbonActiveTabChangedEventContext
    {
        /// <summary>
        /// The context is filled once here, and the private setter keeps ActualSize read-only to
        /// subscribers, so one handler cannot change what the next one sees.
        /// </summary>
        public RibbonActiveTabChangedEventContext(SizeF actualSize)
        {
            ActualSize = actualSize;
        }

        /// <summary>
        /// The size the selected tab takes on the screen.
        /// </summary>
        public SizeF ActualSize { get; private set; }
    }

    /// <summary>
    /// The ribbon took another size on the screen.
    /// </summary>
    public class RibbonSizeChangedEventContext
    {
        public RibbonSizeChangedEventContext(SizeF actualSize)
        {
            ActualSize = actualSize;
        }

        public SizeF ActualSize { get; private set; }
    }

    /// <summary>
    /// The ribbon was cut short or shown in full again.
    /// </summary>
    public class RibbonTruncatedChangedEventContext
    {
        /// <summary>
        /// Carries only the new state, not the previous one: true means the ribbon is truncated
        /// now.
        /// </summary>
        public RibbonTruncatedChangedEventContext(bool isCurrentTruncated)
        {
            IsCurrentTruncated = isCurrentTruncated;
        }

        public bool IsCurrentTruncated { get; private set; }
    }

    /// <summary>
    /// The status bar shows a new message.
    /// </summary>
    public class StatusBarEventContext
    {
        /// <summary>
        /// The message is stored as given, null or empty included; StatusBar passes its new Text
        /// here unchanged.
        /// </summary>
        public StatusBarEventContext(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// The events of the ribbon, registered as "Catalyst-Events-Ribbon".
    /// </summary>
    public class RibbonEvents : Interfaces.Framework.Events.Events
    {
        /// <summary>
        /// Backing delegates for the three events; each stays null until a handler is added, and
        /// the Fire methods test for that null to skip invocation.
        /// </summary>
        private RibbonActiveTabChangedEventContextHandler mOnActiveTabChanged;
        private RibbonSizeChangedEventContextHandler mOnSizeChanged;
        private RibbonTruncatedChangedEventContextHandler mOnTruncatedChanged;

        public RibbonEvents(IApplication application)
            : base(application)
        {
        }

        public event RibbonActiveTabChangedEventContextHandler OnRibbonActiveTabChanged
        {
            // Hands the current delegate and the new handler to the base class and stores the
            // result cast back to the handler type; FireRibbonActiveTabChanged invokes this field,
            // so subscriptions must go through these accessors.
            add { mOnActiveTabChanged = (RibbonActiveTabChangedEventContextHandler)IncrementListeners(mOnActiveTabChanged, value); }
            remove { mOnActiveTabChanged = (RibbonActiveTabChangedEventContextHandler)DecrementListeners(mOnActiveTabChanged, value); }
        }

        public event RibbonSizeChangedEventContextHandler OnRibbonSizeChanged
        {
            add { mOnSizeChanged = (RibbonSizeChangedEventContextHandler)IncrementListeners(mOnSizeChanged, value); }
            remove { mOnSizeChanged = (RibbonSizeChangedEventContextHandler)DecrementListeners(mOnSizeChanged, value); }
        }

        public event RibbonTruncatedChangedEventContextHandler OnRibbonTruncatedChanged
        {
            add { mOnTruncatedChanged = (RibbonTruncatedChangedEventContextHandler)IncrementListeners(mOnTruncatedChanged, value); }
            remove { mOnTruncatedChanged = (RibbonTruncatedChangedEventContextHandler)DecrementListeners(mOnTruncatedChanged, value); }
        }

        /// <summary>
        /// Runs every subscribed handler synchronously, in subscription order, on the calling
        /// thread; an exception from one handler reaches the caller and skips the rest. With no
        /// subscribers or with Enabled false, the context is dropped.
        /// </summary>
        public void FireRibbonActiveTabChanged(RibbonActiveTabChangedEventContext context)
        {
            if (mOnActiveTabChanged != null && Enabled)
            {
                mOnActiveTabChanged(context);
            }
        }

        /// <summary>
        /// Fired by the host when the ribbon window changes its size.
        /// </summary>
        public void FireRibbonSizeChanged(RibbonSizeChangedEventContext context)
        {
            if (mOnSizeChanged != null && Enabled)
            {
                mOnSizeChanged(context);
            }
        }

        public void FireRibbonTruncatedChanged(RibbonTruncatedChangedEventContext context)
        {
            if (mOnTruncatedChanged != null && Enabled)
            {
                mOnTruncatedChanged(context);
            }
        }

        /// <summary>
        /// These overrides add nothing; within this class, Enabled matters only through the check
        /// each Fire method makes at call time.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// A constant, so every RibbonEvents instance reports the same identifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-Ribbon"; }
        }
    }

    /// <summary>
    /// The events of the application menu, registered as "Catalyst-Events-ApplicationMenu".
    /// </summary>
    public class ApplicationMenuEvents : Interfaces.Framework.Events.Events
    {
        private EventHandler mOnOpening;
        private EventHandler mOnClosing;

        public ApplicationMenuEvents(IApplication application)
            : base(application)
        {
        }

        public event EventHandler OnApplicationMenuOpening
        {
            add { mOnOpening = (EventHandler)IncrementListeners(mOnOpening, value); }
            remove { mOnOpening = (EventHandler)DecrementListeners(mOnOpening, value); }
        }

        public event EventHandler OnApplicationMenuClosing
        {
            add { mOnClosing = (EventHandler)IncrementListeners(mOnClosing, value); }
            remove { mOnClosing = (EventHandler)DecrementListeners(mOnClosing, value); }
        }

        /// <summary>
        /// The sender is this event source and the arguments are always EventArgs.Empty, so the
        /// event carries no data beyond the fact that the menu is opening.
        /// </summary>
        public void FireApplicationMenuOpening()
        {
            if (mOnOpening != null && Enabled)
            {
                mOnOpening(this, EventArgs.Empty);
            }
        }

        public void FireApplicationMenuClosing()
        {
            if (mOnClosing != null && Enabled)
            {
                mOnClosing(this, EventArgs.Empty);
            }
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-ApplicationMenu"; }
        }
    }

    /// <summary>
    /// The events of the status bar, registered as "Catalyst-Events-StatusBar".
    /// </summary>
    public class StatusBarEvents : Interfaces.Framework.Events.Events
    {
        private StatusBarEventContextHandler mOnUpdated;

        public StatusBarEvents(IApplication application)
            : base(application)
        {
        }

        public event StatusBarEventContextHandler OnStatusBarUpdated
        {
            add { mOnUpdated = (StatusBarEventContextHandler)IncrementListeners(mOnUpdated, value); }
            remove { mOnUpdated = (StatusBarEventContextHandler)DecrementListeners(mOnUpdated, value); }
        }

        /// <summary>
        /// Called from the StatusBar.Text setter after the new text is stored; fires only when a
        /// handler is attached and Enabled is true.
        /// </summary>
        public void FireStatusBarUpdated(StatusBarEventContext context)
        {
            if (mOnUpdated != null && Enabled)
            {
                mOnUpdated(context);
            }
        }

        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// Each StatusBar builds its own StatusBarEvents, so every such instance carries this same
        /// identifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-StatusBar"; }
        }
    }
}
