using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// SelectionContext represents context sensitive information for the selection process.  e.g.
    /// specification of a mouse button for the purpose of indentifying a window type.
    /// </summary>
    /// <remarks>
    /// This class need to be api wrapped.
    /// </remarks>
    public abstract class SelectionContext
    {
        /// <summary>
        /// boolean flag to indicate the last part of a multi-part selection command
        /// </summary>
        protected bool mbLastSelection = true;

        /// <summary>
        /// default constructor
        /// </summary>
        public SelectionContext()
        {            
        }

        /// <summary>
        /// Constructs a selection context that is aware of whether it is last selection context.
        /// </summary>
        /// <param name="bLastSelection"></param>
        public SelectionContext(bool bLastSelection)
        {
            // Defaults to true, so callers that do not pass a value are treated as the final part
            // of a selection.
            mbLastSelection = bLastSelection;
        }

        /// <summary>
        /// useful for multi-part selection mode, specifically for detecting when the last part of 
        /// a multi-part selection command is issued
        /// </summary>
        public bool IsLastSelection { get { return mbLastSelection;}}        
    }

    /// <summary>
    /// DefaultSelectionContext represents a normal mouse click selection
    /// </summary>
    /// <remarks>
    /// This class need to be api wrapped.
    /// </remarks>
    public class DefaultSelectionContext : SelectionContext
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DefaultSelectionContext()
        {
        }

        /// <summary>
        /// Constructs a selection context that is aware of whether it is last selection context.
        /// </summary>
        /// <param name="bLastSelection"></param>
        public DefaultSelectionContext(bool bLastSelection)
            : base(bLastSelection)
        {
        }
        };

    /// <summary>
    /// Represents the context of a selection interacting with a Window.
    /// </summary>
    public class WindowSelectionContext : SelectionContext
    {
        private Window mWindow;
        private MouseEventContext mMouseContext;

        /// <summary>
        /// Constructs a selection context that is reresented by a window.
        /// </summary>
        /// <param name="window"></param>
        public WindowSelectionContext(Window window, MouseEventContext mouseContext)
        {
            mWindow = window;
            // The mouse context is the state at the first point, which area selections set to
            // their initial corner.
            mMouseContext = mouseContext;
        }

        /// <summary>
        /// The window where the selection is ocurringi.
        /// </summary>
        public Window Window { get { return mWindow; } }

        /// <summary>
        /// The mouse state context when the mouse of the selection was pressed, i.e. initiation/first point
        /// of the sketch selection.
        /// </summary>
        public MouseEventContext MouseContext { get { return mMouseContext; } }
    }

    /// <summary>
    /// AreaSeltectionContext is a selection context for windowed selection
    /// </summary>
    public class AreaSelectionContext : WindowSelectionContext
    {
        private MouseEventContext mInitialPointMouseContext;
        private MouseEventContext mTerminalPointMouseContext;
        private bool mAccelerated;

        /// <summary>
        /// Construct a new AreaSelection context.
        /// </summary>
        /// <param name="window">Window that holds the selection</param>
        /// <param name="initialPointMouseContext">mouse state for the initial point, i.e. low and left-hand side corner</param>
        /// <param name="terminalPointMouseContext">mouse state for termination point, i.e. upper and right-hand size corner</param>
        public AreaSelectionContext(Window window, MouseEventContext initialPointMouseContext, MouseEventContext terminalPointMouseContext) 
            : base (window, initialPointMouseContext)
        {
            mInitialPointMouseContext = initialPointMouseContext;
            mTerminalPointMouseContext = terminalPointMouseContext;
        }

        /// <summary>
        /// Overload to allow configuration that is based on the orientation of the start/end points.
        /// </summary>
        /// <param name="window"></param>
        /// <param name="initialPointMouseContext"></param>
        /// <param name="terminalPointMouseContext"></param>
        /// <param name="accelerated"></param>
        public AreaSelectionContext(Window window, MouseEventContext initialPointMouseContext, MouseEventContext terminalPointMouseContext, bool accelerated)
            : this(window, initialPointMouseContext, terminalPointMouseContext)
        {
            // The accelerated flag defaults to false when the shorter constructor is used.
            mAccelerated = accelerated;
        }
        
        /// <summary>
        /// The left low corner of the selection area.
        /// </summary>
        public MouseEventContext InitialPointMouseContext { get { return mInitialPointMouseContext; } }

        /// <summary>
        /// The right upper corner of the selection area.
        /// </summary>
        public MouseEventContext TerminationPointMouseContext { get { return mTerminalPointMouseContext; } }

        /// <summary>
        /// Boolean switch based on orientation of the window boundaries relative to the point of invokation.
        /// </summary>
        public bool Accelerated { get { return mAccelerated; } }
    }
}
