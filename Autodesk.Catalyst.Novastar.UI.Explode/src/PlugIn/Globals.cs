namespace Autodesk.Catalyst.Novastar.UI.Explode.PlugIn
{
    /// <summary>
    /// Identifiers of the plug-in and of its commands, controls and images. They are constants,
    /// because the command classes name them in their attributes.
    /// </summary>
    public class Globals
    {
        public const string UniqueIdentifier = "Autodesk.Catalyst.Novastar.UI.Explode";

        public const string CommandPull = UniqueIdentifier + ".CommandPull";
        public const string CommandPullDefault = UniqueIdentifier + ".CommandPullDefault";
        public const string CommandPullAutoSeparate = UniqueIdentifier + ".CommandPullAutoSeparate";
        public const string CommandPullSetDirection = UniqueIdentifier + ".CommandPullSetDirection";
        public const string CommandAutoExplode = UniqueIdentifier + ".CommandAutoExplode";
        public const string CommandExplodeAllParts = UniqueIdentifier + ".CommandExplodeAllParts";
        public const string CommandExplodeDirectChildren = UniqueIdentifier + ".CommandExplodeDirectChildren";

        /// <summary>
        /// The context the explode commands are ordered in: the items of the explode split button
        /// on the component's ribbon and menu.
        /// </summary>
        public const string CommandContextExplodeName = UniqueIdentifier + ".Explode";
        public const int CommandContextOrdinal = 0;

        /// <summary>
        /// Names of the images in the plug-in's resources.
        /// </summary>
        public const string AutoExplodeAllPartsSmallImage = "AutoExplodeAllParts_16";
        public const string AutoExplodeAllPartsLargeImage = "AutoExplodeAllParts_32";
        public const string AutoExplodeDirectChildrenSmallImage = "AutoExplodeDirectChildren_16";
        public const string AutoExplodeDirectChildrenLargeImage = "AutoExplodeDirectChildren_32";
        public const string PullByGeneralSmallImage = "PullByGeneral_16";
        public const string PullAutoSeparateSmallImage = "PullAutoSeparate_16";
    }
}
