/*
 * Holds the constants the annotations plug-in uses to identify itself and its stored types: the
 * assembly name as the plug-in identifier, a fixed factory identifier, and the version each stored
 * type is registered with. While registering each type, the factory looks it up in the version
 * table, so a type missing from the table is registered with version 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    /// <summary>
    /// Names, identifiers and storage versions of the annotations assembly.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// Read from the assembly name at run time, so renaming the assembly changes the plug-in's
        /// identifier.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public class RegisteredTypeFactories
        {
            /// <summary>
            /// The factory reports this as its UniqueIdentifier; being a literal, it stays the same
            /// between builds.
            /// </summary>
            public static Guid Default = new Guid("{2D0A6E4B-7C31-4F58-9E2A-B1C5D8F30A67}");
        }

        /// <summary>
        /// The version each stored type of this assembly is written with, where it is not the
        /// first: the newest one its Load reads.
        /// </summary>
        public class RegisteredTypeVersions
        {
            /// <summary>
            /// Current aliases the last member, so it casts to 1; a newer member needs Current
            /// moved to it.
            /// </summary>
            public enum CalloutStyle { Initial, AddSize, Current = AddSize }

            public enum LabelStyle { Initial, AddSize, Current = AddSize }

            public enum AuxiliaryView { Version_1_0, Current = Version_1_0 }

            /// <summary>
            /// Initial is the first member, so Current casts to 0.
            /// </summary>
            public enum SketchBookData { Initial, Current = Initial }

            /// <summary>
            /// The three callout-based style types share the CalloutStyle version, so raising that
            /// enum's Current changes all three.
            /// </summary>
            internal static readonly Dictionary<Type, ulong> Current = new Dictionary<Type, ulong>
            {
                { typeof(Objects.Callout), 11 },
                { typeof(Objects.ImageCallout), 11 },
                { typeof(Objects.DetailView), 4 },
                { typeof(Objects.Leader), 3 },
                { typeof(Objects.Arrowhead), 3 },
                { typeof(Objects.CircularArrow), 1 },
                { typeof(Objects.ImageBlock), 5 },
                { typeof(Objects.TextBlock), 6 },
                { typeof(Objects.CanvasCell), 2 },
                { typeof(Objects.CanvasColumn), 1 },
                { typeof(Objects.CanvasRow), 3 },
                { typeof(Objects.TableAnnotationLayout), 2 },
                { typeof(Objects.CalloutStyle), (ulong)CalloutStyle.Current },
                { typeof(Objects.ImageCalloutStyle), (ulong)CalloutStyle.Current },
                { typeof(Objects.DetailViewStyle), (ulong)CalloutStyle.Current },
                { typeof(Objects.LabelStyle), (ulong)LabelStyle.Current },
                { typeof(Objects.ImageLabelStyle), (ulong)LabelStyle.Current },
            };
        }
    }
}
