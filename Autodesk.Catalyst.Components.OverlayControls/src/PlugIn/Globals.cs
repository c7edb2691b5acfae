using System;
using System.Reflection;
using Autodesk.Catalyst.Components.Framework.PlugIn;

namespace Autodesk.Catalyst.Components.OverlayControls.PlugIn
{
    /// <summary>
    /// This class defines the globals used by this plug-in project.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// This class defines the set of PlugIn.TypeFactory instances created by this plug-in project.
        /// </summary>
        public class RegisteredTypeFactories
        {
            // Empty.
        }

        /// <summary>
        /// This class defines the set of PlugIn.Type instances configured by this plug-in project.
        /// </summary>
        public class RegisteredTypes
        {
            // Empty.
        }

        /// <summary>
        /// This class defines the set of PlugIn.Version instances configured by this plug-in project.
        /// </summary>
        public class RegisteredTypeVersions
        {
            // Empty.
        }

        /// <summary>
        /// This class defines the globals used by this plug-in project.
        /// </summary>
        public class RegisteredEvents
        {
            /// <summary>
            /// This class defines the globals related to Strip Menus.
            /// </summary>
            public class StripMenuEvents
            {
                /// <summary>
                /// This is the event id of this implementation of StripMenu.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-Strip";
            }

            /// <summary>
            /// This class defines the globals related to Marking Menu.
            /// </summary>
            public class MarkingMenuEvents
            {
                /// <summary>
                /// This is the event id of this implementation of MarkingMenu.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-MarkingMenu";
            }

            /// <summary>
            /// This class defines the globals related to AirMenu.
            /// </summary>
            public class AirMenuEvents
            {
                /// <summary>
                /// This is the event id of this implementation of AirMenu.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-AirMenu";
            }

            /// <summary>
            /// This class defines the globals related to gesture event.
            /// </summary>
            public class GestureEvents
            {
                /// <summary>
                /// This is the event id of this implementation of gesture event.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-Gesture";
            }

            /// <summary>
            /// This class defines the globals related to Glyph event.
            /// </summary>
            public class GlyphEvents
            {
                /// <summary>
                /// This is the event id of this implementation of glyph events for content linking promt control.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-Glyph";
            }

            /// <summary>
            /// This class defines the globals related to scale bar event.
            /// </summary>
            public class ScaleBarEvents
            {
                /// <summary>
                /// This is the event id of this implementation of scale bar.
                /// </summary>
                public const string UniqueId = "Catalyst-Events-ScaleBar";
            }
        }

        /// <summary>
        /// This is the unique identifier assigned to this plug-in by Autodesk Gita. It must be unique within all Autodesk Gita plug-ins.
        /// </summary>
        public static readonly String UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;
    }
}
