namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// @brief A Manipulator is the state of a Modifier.
    /// 
    /// A Manipulator encapsulates the state of a Modifier Document during the
    /// manipulation of said Modifier.  Imagine the active state (mode) a Modifier
    /// is in while being manipulated.  This class represents that state.  Since the
    /// full complexity of the state of a Modifier during manipulation cannot be
    /// represented by a single enum value (DragMode for instance), this class was
    /// created to represent that state.
    /// </summary>
    public abstract class Manipulator
    {
        /// <summary>
        /// @brief Stores the document for this manipulator.
        /// </summary>
        Document mDocument;

        /// <summary>
        /// @brief Retrieves the document for this manipulator.
        /// </summary>
        public Document Document
        {
            get
            {
                return mDocument;
            }
        }
        
        /// <summary>
        /// @brief The Modifier being managed here.
        /// </summary>
        public abstract Modifier Modifier
        {
            get;
        }

        /// <summary>
        /// @brief Determines if this Modifiers wants to receive idle events
        /// We only want to receive drag events it this is the top Manipulator so we
        /// do not drop any.
        /// </summary>
        /// <returns></returns>
        public virtual bool DesireIdleEffects()
        {
            // By default a manipulator receives no idle events. Overriding this to true requests
            // them.
            return false;
        }

        #region Methods

        /// <summary>
        /// @brief Creates the Manipulator for the specified document.
        /// </summary>
        /// <param name="document">The Document being manipulated.</param>
        public Manipulator(Document document)
        {
            // The document is fixed for the life of the manipulator. No setter exists.
            mDocument = document;
        }

        /// <summary>
        /// @brief Called whenever Control Tracking is starting.
        /// </summary>
        public abstract void OnBegin();

        /// <summary>
        ///  @brief Called whenever the modifier for this manipulator has been
        ///  changed in the Modifier Ribbon page.
        /// </summary>
        public abstract void OnSuspend();

        /// <summary>
        /// @brief Called whenever the modifier for this manipulator has been
        /// changed again in the Modifier Ribbon page.
        /// </summary>
        public abstract void OnResume();

        /// <summary>
        /// @brief Called whenever control tracking is ending.
        /// </summary>
        public abstract void OnEnd();

        #endregion
    }
}
