/*
 * Holds the plug-in's shared identifiers and images as static fields initialized once when the
 * class is first used. Command and ribbon ids are built by prefixing the executing assembly's
 * name, so they change with that name. Icons and bitmaps come from resource classes. Nested
 * classes group the GUIDs of registered types and their storage version numbers.
 */
using System;
using System.Drawing;
using System.Reflection;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Properties;
using Autodesk.Catalyst.UI.Controls.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Plugin
{
    public class Globals
    {
        /// <summary>
        /// Assembly short name without version, e.g. an assembly named Foo yields Foo, and then
        /// Foo.CommandSbpImageUpdate below.
        /// </summary>
        public static readonly string UniqueIdentifier =
            Assembly.GetExecutingAssembly().GetName().Name;

        public static readonly string CommandSbpImageUpdate = UniqueIdentifier +
                                                              ".CommandSbpImageUpdate";

        public static readonly string CommandSbdImageUpdate = UniqueIdentifier +
                                                              ".CommandSbdImageUpdate";

        public static readonly string RibbonPageContextSbp = UniqueIdentifier +
                                                             "C4A-Page-Annotation-SbpContextRibbon";
        public static readonly string CommandSbpGroup = UniqueIdentifier + ".CommandSbpGroup";

        /// <summary>
        /// Converted from an icon to a Bitmap once, during static initialization, and shared by
        /// every user.
        /// </summary>
        public static readonly Bitmap Help = Autodesk.Catalyst.UI.Controls.Properties.Resources.Help.ToBitmap();

        public static readonly Icon SbpInsert = Properties.Resources.SBPIcon;

        public static readonly Icon SbdInsert = Properties.Resources.SBDIcon;

        public static readonly string CommandCreateSandwich = UniqueIdentifier +
                                                              ".CommandCreatSandwich";

        public static readonly Icon OverLayUnderlayIcon =
            Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Properties.Resources.Underlay2Icon;

        public static readonly Bitmap OverlayUnderlayImage =
            Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Properties.Resources.OverlayImage;

        public static readonly Bitmap OverlaysImage =
            Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Properties.Resources.OverlaysImage;

        public static readonly string CommandEditImageInSbp = UniqueIdentifier +
                                                              ".CommandEditImageInSbp";

        public static readonly string CommandEditImageInSbd = UniqueIdentifier +
                                                              ".CommandEditImageInSbd";

        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Plain static fields, not readonly, so they can be reassigned at runtime.
            /// </summary>
            public static Guid Default = new Guid("{7CF073C1-F1FC-44F0-81C1-0CC5C950D544}");
        }

        /// <summary>
        /// One GUID per registered type; SketchBookAsset and SandwichAsset each get their own id.
        /// </summary>
        public class RegisteredTypes
        {
            public static Guid SandwichImage = new Guid("{C05AE40F-8413-494D-890A-A9BB133EA3E3}");
            public static Guid ShowOverlayTrait = new Guid("{CA60BE3D-D5C4-452D-ACB8-50DC3510CE8F}");
            public static Guid ShowUnderlayTrait = new Guid("{6870E8F5-0BAD-4D9B-9454-FD105C3AED99}");
            public static Guid SandwichAsset = new Guid("{31147723-F98F-4AAC-9D4A-D85AA7B7ED3A}");
            public static Guid SketchBookAsset = new Guid("{23705E86-5A8C-4564-BF21-396F207F95D3}");
        }

        /// <summary>
        /// Each enum gives the first and current storage version; both are 0 in every enum,
        /// matching SketchBookAsset.Load, which reads only version 0.
        /// </summary>
        public class RegisteredTypeVersions
        {
            public enum SandwichImage
            {
                /// <summary>
                /// Intitial and Current share the value 0, so converting 0 to a name returns one of
                /// them without a defined choice.
                /// </summary>
                Intitial = 0,
                Current = 0
            }
            public enum ShowOverlayTrait
            {
                Intitial = 0,
                Current = 0
            }

            public enum ShowUnderlayTrait
            {
                Intitial = 0,
                Current = 0
            }

            public enum SandwichAsset
            {
                Intitial = 0,
                Current = 0
            }

            public enum SketchBookAsset
            {
                Intitial = 0,
                Current = 0
            }
        }
    }
}
