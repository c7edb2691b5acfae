using System;
using System.Reflection;

namespace Autodesk.Catalyst.Components.Framework.PlugIn
{
    /// <summary>
    /// This class defines the globals used by the framework's own plug-in.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// The version of the framework's assembly.
        /// </summary>
        public const string BuildVersion = "3.10.0.0";

        /// <summary>
        /// This class defines the set of PlugIn.TypeFactory instances created by this plug-in project.
        /// </summary>
        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Default registered type factory.
            /// </summary>
            public static Guid Default = new Guid("{12AD3093-F0F1-51EE-8FDE-ACB41F50BA64}");
        }

        /// <summary>
        /// The storage object types of the framework, by the identifier they are stored under.
        /// </summary>
        public class RegisteredTypes
        {
            public const string Storyboard = "1C98C59F-6E6E-5A93-9709-A01772184B62";
            public const string Sequence = "C5244A05-ED67-568F-9A09-99A16B3E7247";
            public const string StoryboardSequenceEntry = "D815D06E-93B2-5CA3-A00E-FBA803CE26CE";
            public const string SnapshotSequenceEntry = "4F4B28E6-067A-5617-8170-18A0AF4D8926";
            public const string TransitionSequenceEntry = "562A900C-A4CF-5719-BD23-A6646A219836";
            public const string Transition = "6A2DED69-7AF9-57F0-9A5E-B8B7FBDFC527";
            public const string Snapshot = "0AAF887E-2A2F-52E0-9877-DB0B02B2D5AB";
            public const string SheetTraitSystem = "27F217A1-630B-574C-AB6D-068748F046A1";
            public const string SavedSelection = "6FF0D87E-E962-539A-B024-B33EF06C0E7A";
            public const string SavedSelectionSet = "81467A97-DF9A-583E-A6D4-90A19A58C069";
            public const string RenderingStyleHandle = "C504348C-C971-515B-9317-3FD25F2FF421";
            public const string RenderingStyleHandles = "D3E16D25-AF71-58BE-B2D9-4BEE38682E7E";
            public const string Action = "265BF39D-0E04-5D12-A9E7-D3A41B6206C4";
            public const string Actions = "C4ED67F4-C4E7-5EB4-BF70-8E3BE2FAAC68";
            public const string PublishArea = "89A07C4F-CC58-5DDF-9811-A948CCEA27DC";
            public const string HatchingStyle = "FB689A70-7614-5F60-919B-1DD058E39959";
            public const string SnapshotDefaultSettings = "4124A7CD-E9F7-51D0-A98F-D74787BBB9DC";
            public const string PublishAreaSizeTrait = "B0F53203-8B3D-57D1-B5BB-FA4CB7DEC9A5";
            public const string DocumentPreviews = "AF6BCC62-B77A-5BFC-885F-0DFFA96B1BC9";
            public const string PublishAreaDPITrait = "E35158F8-8520-54A6-A23F-E1AFC40D8FFA";
            public const string TransitionDefaultSettings = "7D2E4B91-3C6A-5F08-9B14-E0A5C7D3F612";
        }

        /// <summary>
        /// This is the unique identifier of this plug-in. It must be unique within all plug-ins.
        /// </summary>
        public static readonly String UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;
    }
}
