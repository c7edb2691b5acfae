/*
 * Holds the plug-in's shared identifiers: the executing assembly's name, a set of byte constants,
 * fixed GUIDs keyed by type name, and a version enum per type. Apart from the assembly name, every
 * member is a constant or a GUID parsed from a literal string when the class is first used. The
 * nested classes group values by role, so a type such as DimensionStyleHandle appears once under
 * RegisteredTypes for its GUID and once under RegisteredTypeVersions for its version list.
 */
using System;
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn
{
    public class Globals
    {
        /// <summary>
        /// Evaluated once, at type initialization, and GetExecutingAssembly returns the assembly
        /// containing this code, so the value is that assembly's simple name without version or
        /// culture.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// The five byte constants run from 0x10 to 0x50 in steps of 0x10, so each is distinct, and
        /// a new one needs a value not already used here.
        /// </summary>
        public const byte CID_LinearDimensionGraphicsFactory = 0x10;	// 16
        public const byte CID_ArrowHeadGraphicsFactory = 0x20;			// 32

        public const byte CID_AnchorPointGraphicsFactory = 0x30;		// 48
        public const byte CID_DimensionLineGraphicsFactory = 0x40;	// 64
        public const byte CID_WitnessLineGraphicsFactory = 0x50;    // 80

        public class RegisteredTypeFactories
        {
            public static Guid Default = new Guid("{1E7C1730-A2D8-4712-ADBD-F5576C990CE5}");
        }

        public class RegisteredTypes
        {
            /// <summary>
            /// Each type listed here also has a same-named enum under RegisteredTypeVersions, and
            /// the two lists name the same fifteen types.
            /// </summary>
            public static Guid AnchorPoint = new Guid("{01B4FBD2-55C4-4429-9B89-2B05C0384F9D}");
            public static Guid WitnessLine = new Guid("{CCE9BF50-0EB1-49DC-9920-987670E7026F}");
            public static Guid WitnessLines = new Guid("{E5AABC0E-F7C0-4731-9500-52A5B82DA1DB}");
            public static Guid DimensionLine = new Guid("{CEB4A981-371B-4E24-9556-47FB60F5AB88}");
            public static Guid DimensionPlane = new Guid("{3FBE3E22-ADFE-472D-BFCE-30F9982DB55A}");
            public static Guid AnnotativeDimension = new Guid("{DA4241A0-1B3D-46ED-B3A7-BCF85E3942F0}");
            public static Guid LinearDimension = new Guid("{BD83C46E-8D2E-4194-A37F-BD73AA63CFFD}");
            public static Guid DimensionProperties = new Guid("{BE31F957-7B1F-42EA-9E71-03F0DD25D676}");
            public static Guid ArrowHead = new Guid("{FC2C3476-2E1D-4DC8-B14D-399BAEDF6F7E}");
            public static Guid AngularDimension = new Guid("{CE74DB35-6BF4-4C75-A8EF-9B4E725E9175}");
            public static Guid RadiusDimension = new Guid("{112C95C6-1CD9-4CAF-A8D2-C7642CAA43BD}");
            public static Guid RadiusWitnessLine = new Guid("{3F2C9AE1-6DAC-46BF-9806-0D56C8959A78}");
            public static Guid DimensionStyle = new Guid("{17558A6C-40BE-4EA4-9C13-7753AFBEF55A}");
            public static Guid DimensionStyleHandle = new Guid("{C9EEC822-5674-4C75-B147-F3127DE730FF}");
            public static Guid DimensionStyleHandleCollection = new Guid("{0CDA291D-4467-46E8-8BF5-2085EB0326FE}");

        }

        public class RegisteredTypeVersions
        {
            /// <summary>
            /// Members take implicit values from 0 in declaration order: Initial is 0, Second 1,
            /// RecordTargetBasePoint 2, SupportSickDimension 3 and RedineBasePoint 4, so Current,
            /// aliasing the newest, equals 4.
            /// </summary>
            public enum AnchorPoint
            {
                Initial,
                Second,
                RecordTargetBasePoint,
                SupportSickDimension,
                RedineBasePoint,
                /// <summary>
                /// Current has to be moved whenever a member is appended, or it keeps naming the
                /// older version; inserting anywhere but the end would shift the numbers of every
                /// member after it.
                /// </summary>
                Current = RedineBasePoint
            }

            public enum DimensionPlane
            {
                Initial,
                Current = Initial
            }

            public enum AnnotativeDimension
            {
                Initial,
                TextOverrided,
                RemoveWildDimension,
                SupportStyle,
                SupportDimensionStyle,
                Current = SupportDimensionStyle
            }

            public enum LinearDimension
            {
                Initial,
                SupportClosestDistance,
                Current = SupportClosestDistance
            }

            public enum ArrowHead
            {
                Initial,
                Current = Initial
            }

            public enum AngularDimension
            {
                Initial,
                StoreInitialValue,
                Current = StoreInitialValue
            }

            public enum RadiusDimension
            {
                Initial,
                Current = Initial
            }

            public enum RadiusWitnessLine
            {
                Initial,
                Current = Initial
            }

            public enum WitnessLine
            {
                Initial,
                Current = Initial
            }

            public enum WitnessLines
            {
                Initial,
                Current = Initial
            }

            public enum DimensionLine
            {
                Initial,
                SupportCurve,
                Current = SupportCurve
            }

            public enum DimensionProperties
            {
                Initial,
                SupportHalo,
                Current = SupportHalo
            }

            /// <summary>
            /// With a single Initial member, Current is 0, and a new version goes after Initial
            /// with Current repointed to it.
            /// </summary>
            public enum DimensionStyle
            {
                Initial,
                Current = Initial
            }

            public enum DimensionStyleHandle
            {
                Initial,
                Current = Initial
            }

            public enum DimensionStyleHandleCollection
            {
                Initial,
                Current = Initial
            }
        }
    }
}
