/*
 * Holds the plug-in's shared constants: an identifier taken from the executing assembly's name,
 * four status bitmaps from the project resources, and GUIDs and version enums for the registered
 * types. Each GUID in RegisteredTypes has an enum of the same name in RegisteredTypeVersions that
 * numbers its storage formats. The static readonly fields are set once, when Globals is first
 * used, so every caller gets the same bitmap objects.
 */
using System;
using System.Reflection;

using Autodesk.Catalyst.Novastar.Toolkits.Providers.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn
{
    public class Globals
    {
        /// <summary>
        /// Gives the simple name of the assembly this code is built into, without version, culture
        /// or key.
        /// </summary>
        public static readonly String UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Each field is read from Resources once and then shared by every caller for the life of
        /// the program.
        /// </summary>
        public static readonly System.Drawing.Bitmap FileNeedsUpdate = Resources.FileNeedUpdate;
        public static readonly System.Drawing.Bitmap FileNotImported = Resources.FileNotImported;
        public static readonly System.Drawing.Bitmap FileNotPresent = Resources.FileNotPresent;
        public static readonly System.Drawing.Bitmap FileUptoDate = Resources.FileUptoDate;        

        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Kept in its own nested class, apart from the type GUIDs in RegisteredTypes.
            /// </summary>
            public static Guid Default = new Guid(0xb3dc6e17, 0x120f, 0x4f7d, 0x88, 0xf1, 0xd8, 0xeb, 0x15, 0x29, 0x92, 0xcf);
        }

        /// <summary>
        /// One GUID per persisted type, grouped by blank lines; each entry has a version enum of
        /// the same name in RegisteredTypeVersions.
        /// </summary>
        public class RegisteredTypes
        {
            public static Guid InventorReferenceKeyManagerInformation = new Guid(0xeb805f26, 0x1a8c, 0x4305, 0x88, 0xc2, 0xa1, 0x36, 0x83, 0xbb, 0x18, 0x23);
            public static Guid InventorReferenceKeyInformation = new Guid(0xb3c3724b, 0xe872, 0x432a, 0xb0, 0x91, 0x3a, 0xf4, 0x55, 0x51, 0x2b, 0x5d);
            public static Guid InventorComponentDefinitionInformation = new Guid(0xb2c772ee, 0x0b66, 0x45a3, 0xa9, 0x08, 0x5b, 0x56, 0x2e, 0x3d, 0x5c, 0x95);
            public static Guid InventorPartComponentDefinitionInformation = new Guid(0x75586689, 0x7e8c, 0x42ed, 0xbf, 0xad, 0x30, 0xfa, 0xba, 0x07, 0x4e, 0x8b);
            public static Guid InventorAssemblyComponentDefinitionInformation = new Guid(0x5bd21bbb, 0xac08, 0x4561, 0xbf, 0x8f, 0x2e, 0xae, 0x1d, 0xc6, 0x80, 0x6f);

            public static Guid ModelSpaceInformation = new Guid(0x1cba7686, 0x7c7f, 0x479c, 0xa0, 0x9d, 0x58, 0x40, 0x48, 0xd6, 0xb8, 0xcc);
            public static Guid EntityInformation = new Guid(0x12c6de72, 0xdbc9, 0x41cf, 0x9a, 0x36, 0xef, 0xb0, 0x4b, 0xef, 0x10, 0x5d);
            public static Guid BlockInformation = new Guid(0xc6bb0010, 0x41f8, 0x4a73, 0xa0, 0xf9, 0x3d, 0x4f, 0xc7, 0xd5, 0xf5, 0x01);

            public static Guid ViewBase = new Guid(0xda17bf0f, 0x578a, 0x4ada, 0xaf, 0xeb, 0x85, 0x45, 0x4a, 0xba, 0xdb, 0x35);
            public static Guid ViewBlockData = new Guid(0x58d95806, 0x74b8, 0x457d, 0x84, 0xfe, 0x7e, 0x3a, 0x93, 0x54, 0xca, 0x7a);
            public static Guid ViewDataModel = new Guid(0xf43cc1cc, 0x221d, 0x490d, 0x96, 0xa5, 0x2b, 0xaf, 0x1d, 0xe3, 0xe1, 0xc4);
            public static Guid ViewEntityData = new Guid(0xab15dfff, 0x02c1, 0x4c31, 0x84, 0x32, 0xa0, 0xb1, 0x90, 0x7f, 0x37, 0xa8);
            public static Guid ViewLayerData = new Guid(0x64950a40, 0x46b4, 0x4a3f, 0x85, 0xa0, 0xf9, 0x43, 0xb1, 0x37, 0xb4, 0x77);
            public static Guid ViewTextData = new Guid(0x409d2be7, 0x5b63, 0x4667, 0xbd, 0x32, 0x95, 0xcf, 0xee, 0x3f, 0xa3, 0x40);
        }

        /// <summary>
        /// Each enum starts at Initial = 0, and Current aliases its highest member. Adding a
        /// storage format therefore means adding a member and moving Current to it.
        /// </summary>
        public class RegisteredTypeVersions
        {
            public enum InventorReferenceKeyManagerInformation
            {
                Initial = 0,
                SourceFileLastModifyTime = 1,

                /// <summary>
                /// Current evaluates to 1 here.
                /// </summary>
                Current = SourceFileLastModifyTime
            }

            public enum InventorReferenceKeyInformation
            {
                Initial = 0,

                Current = Initial
            }

            public enum InventorComponentDefinitionInformation
            {
                Initial = 0,
                FileSaveCount = 1,

                Current = FileSaveCount
            }

            public enum InventorPartComponentDefinitionInformation
            {
                Initial = 0,

                Current = Initial
            }

            public enum InventorAssemblyComponentDefinitionInformation
            {
                Initial = 0,
                LastImportedLOD = 1,

                Current = LastImportedLOD
            }
            
            /// <summary>
            /// Current equals Initial (0), which matches the version-0-only check in
            /// ModelSpaceInformation.Load.
            /// </summary>
            public enum ModelSpaceInformation
            {
                Initial = 0,

                Current = Initial
            }

            public enum EntityInformation
            {
                Initial = 0,
                SupportGUID = 1,

                /// <summary>
                /// Current is 1 here, one above Initial.
                /// </summary>
                Current = SupportGUID
            }

            /// <summary>
            /// Current equals Initial (0), as BlockInformation.Load expects.
            /// </summary>
            public enum BlockInformation
            {
                Initial = 0,

                Current = Initial
            }

            public enum ViewBase
            {
                Initial = 0,

                Current = Initial
            }

            public enum ViewBlockData
            {
                Initial = 0,

                Current = Initial
            }

            public enum ViewDataModel
            {
                Initial = 0,
                OneBlockOnly = 1,

                Current = OneBlockOnly
            }

            public enum ViewEntityData
            {
                Initial = 0,
                CustomStyles = 1,
                LineLists = 2,

                /// <summary>
                /// Three formats, 0 to 2; Current is 2.
                /// </summary>
                Current = LineLists
            }

            public enum ViewLayerData
            {
                Initial = 0,
                Opacity = 1,

                Current = Opacity
            }

            public enum ViewTextData
            {
                Initial = 0,
                FloatHeight = 1,
                Overline = 2,
                Alignment = 3,

                /// <summary>
                /// Four formats, 0 to 3; Current evaluates to 3.
                /// </summary>
                Current = Alignment 
            }
        }
    }
}
