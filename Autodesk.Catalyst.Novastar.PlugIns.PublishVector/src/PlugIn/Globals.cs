using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn
{
    /// <summary>
    /// Defines global members used by the plug-in.
    /// </summary>
    /// <remarks>This class should not be used outside of the plug-in assembly, its accessibility is set to public
    /// to take advantage of the extensibility mechanism.</remarks>
    public class Globals
    {
        #region Members

        /// <summary>
        /// Gets the unique identifier of the plug-in.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Gets the complete name user by the VectorPublisher for registration.
        /// </summary>  
        public static readonly string VectorPublisher = UniqueIdentifier + ".VectorPublisher";

        /// <summary>
        /// Gets the unique identifier of the export command.
        /// </summary>
        public static readonly string CommandPublishVector = UniqueIdentifier + ".CommandPublishVector";

        /// <summary>
        /// Gets the unique id of the app menu option
        /// </summary>
        public static readonly string AppMenuItemPublishVector = UniqueIdentifier + ".AppMenuItemPublishVector";

        #endregion

        #region RegisteredTypeFactories

        /// <summary>
        /// Gets the unique identifiers of the factories associated with registered types.
        /// </summary>
        /// <remarks>The unique identifiers of the factories associated with registered types start
        /// with the unique identifier of the plug-in, so that only the inner most namespace's identifier needs to be
        /// given.</remarks>
        public class RegisteredTypeFactories
        {
        }

        #endregion

        #region RegisteredTypes

        /// <summary>
        /// Gets the unique identifiers of the registered types.
        /// </summary>
        /// <remarks>The unique identifiers of the registered types start with the unique identifier of
        /// the plug-in, so that only the inner most namespace's identifier needs to be given.</remarks>
        public class RegisteredTypes
        {
        }

        #endregion

        #region RegisteredTypeVersions

        /// <summary>
        /// Gets the type versions of the registered types.
        /// </summary>
        public class RegisteredTypeVersions
        {
        }

        #endregion
    }
}
