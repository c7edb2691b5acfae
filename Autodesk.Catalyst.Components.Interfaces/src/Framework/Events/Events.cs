using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Framework.Events
{
    /// <summary>
    /// Timing of an event context relative to the action it reports; None means no before or after
    /// ordering.
    /// </summary>
    public enum EventContextTiming
    {
        None = 0,
        Before = 1,
        After = 2,
        Immediate = 3,
        During = 4,
        Failed = 5,

        Begin = Before,
        BeginEvent = Before,
        Start = Before,
        Pre = Before,
        BeforeAction = Before,
        BeforeOperation = Before,

        End = After,
        EndEvent = After,
        Post = After,
        AFTER = After,
        AfterAction = After,
        AfterEvent = After,
        AfterOperation = After,
        AfterOperationCompleted = After,
        AfterProcessing = After,
        Committed = After,
        Notified = After,
        Reported = After,
        WhenChanged = After
    };

    /// <summary>
    /// Holds Events objects keyed by a unique identifier string; the indexer can replace an entry
    /// as well as read it.
    /// </summary>
    public interface IEventManager
    {
        /// <summary>
        /// Adds an Events object.  Retrieve it by its unique identifier
        /// </summary>
        void Add(Events events);

        /// <summary>
        /// Removes an Events object from this object
        /// </summary>
        void Remove(Events events);

        /// <summary>
        /// Gets Events by its unique identifier
        /// </summary>
        Events this[string uniqueidentifier] { get; set; }
    }
}
