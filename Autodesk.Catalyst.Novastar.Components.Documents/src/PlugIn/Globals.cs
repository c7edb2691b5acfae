/*
 * Holds the fixed identities of this assembly: the plug-in's name, the GUID of its type factory,
 * one GUID per stored type, and the storage versions. Factory registers each type under these
 * GUIDs and versions, and IllustrationDocumentService looks the default document type up by the
 * IllustrationDocument GUID. A changed value therefore no longer matches what was registered or
 * stored under the old one.
 */
using System;
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.Components.Documents.PlugIn
{
    /// <summary>
    /// Identity, registered type identifiers and storage versions of the documents assembly.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// The simple name of this assembly serves as the plug-in's unique identifier. It is read
        /// once, when the class is initialised.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public class RegisteredTypeFactories
        {
            public static Guid Default = new Guid("{A9C6C3D5-9791-5CC6-9D78-E6C1E8BAD47F}");
        }

        public class RegisteredTypes
        {
            public static Guid IllustrationDocument = new Guid("{335F8E42-2C57-57C0-B617-45903B7BB21D}");
            public static Guid IllustrationSheet = new Guid("{A9C4520F-321E-5FFE-AD83-106B2674A49A}");
            public static Guid IllustrationComponentDefinition = new Guid("{1B823F05-0ACC-5110-A32A-0ADEC94FA7AE}");
            public static Guid Assets = new Guid("{868DC7A0-A926-52FC-9350-DBB9ABE79CCB}");
            public static Guid Asset = new Guid("{F9356F05-BED9-50ED-9A96-F8764711F318}");
            public static Guid KeyedAsset = new Guid("{73D7A22E-F7F1-5221-BFD8-1F512C4C7A0F}");
            public static Guid DocumentAsset = new Guid("{FE7D6D48-5764-5A10-9054-D4039497AC51}");
            public static Guid ImageAsset = new Guid("{2A1C365D-45E3-550F-B8FE-3CBC4DEF402D}");
            public static Guid ImageDocument = new Guid("{CE72592C-D8A2-5855-845F-7871195C4CCF}");
            public static Guid AnnotationAsset = new Guid("{3C6FA7BB-7DDD-5837-9DEF-7C9BE2FFBE3F}");
            public static Guid StyleSet = new Guid("{40B6B34F-3B1A-5377-907F-7D58CD33D673}");
            public static Guid StyleManager = new Guid("{EB68DF14-1A4F-5477-93B8-1CB8C3DEC7A4}");
            public static Guid StyleSetDocument = new Guid("{401BA37B-7EB0-546A-A9AF-9EF4F430041C}");
            public static Guid AsmOverrides = new Guid("{0CB81C7D-27D6-5260-9D9D-6E704F078BBD}");
        }

        /// <summary>
        /// Storage versions: new versions go at the end of an enum, and Current follows the newest.
        /// </summary>
        public class RegisteredTypeVersions
        {
            /// <summary>
            /// Plain numbers for the types with a single version line; Factory passes them as they
            /// are.
            /// </summary>
            public const ulong IllustrationDocument = 11;
            public const ulong AnnotationAsset = 1;

            /// <summary>
            /// Members are numbered from 0 by position, so Initial is 0 and StyleSetDocument is 1.
            /// Current aliases the newest member and is the value Factory registers. Adding a
            /// member in the middle would renumber every member after it.
            /// </summary>
            public enum StyleSet
            {
                Initial,
                StyleSetDocument,
                Current = StyleSetDocument
            }

            public enum StyleManager
            {
                Initial,
                DocumentStyleSets,
                Current = DocumentStyleSets
            }
        }
    }
}
