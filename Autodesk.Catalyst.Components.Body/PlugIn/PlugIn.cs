/*
 * Hooks the body types into document reading. The plug-in answers the host with a fixed
 * identifier, no flags and no settings, and leaves every activation and UI callback empty. Its one
 * active part is a list holding the single Factory. The factory registers each body type under a
 * GUID string from Globals and a small numeric identifier. Create later switches on that numeric
 * identifier to build the matching object from the activation context.
 */
using System;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Body.PlugIn
{
    /// <summary>
    /// The plug-in of the body assembly: it hands the factory of its stored types to the
    /// application, so that bodies are read back with their documents.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.None; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
        }

        void IPlugIn.OnDeactivate()
        {
        }

        void IPlugIn.OnCreateUI()
        {
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        void IPlugIn.OnCreateCommands()
        {
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        /// <summary>
        /// A new collection is built on every read, but it holds only Factory.Instance, so every
        /// caller gets the same factory object.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                RegisteredTypeFactories factories = new RegisteredTypeFactories();
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Makes the bodies and their parts again when a document is read.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        /// <summary>
        /// Factory-local identifiers: the constructor pairs each one with a type, and Create
        /// switches on them, so each value must stay unique and be matched to the same type in both
        /// places.
        /// </summary>
        private const uint kBodies = 0;
        private const uint kBody = 1;
        private const uint kPayload = 2;
        private const uint kMesh = 3;
        private const uint kFace = 4;
        private const uint kEdge = 5;
        private const uint kLine = 6;

        /// <summary>
        /// Created once when the type loads; the constructor is private, so the plug-in's list and
        /// any other caller share this instance and its registrations.
        /// </summary>
        public static readonly Factory Instance = new Factory();

        private readonly RegisteredTypes mRegisteredTypes = new RegisteredTypes();

        /// <summary>
        /// Each call ties a type to its Globals GUID string and to its local identifier; for
        /// example, Mesh is paired with kMesh, which is 3.
        /// </summary>
        private Factory()
        {
            mRegisteredTypes.Register(this, typeof(Bodies), 0, Globals.RegisteredTypes.Bodies, kBodies);
            mRegisteredTypes.Register(this, typeof(Objects.Body), 0, Globals.RegisteredTypes.Body, kBody);
            mRegisteredTypes.Register(this, typeof(Payload), 0, Globals.RegisteredTypes.Payload, kPayload);
            mRegisteredTypes.Register(this, typeof(Mesh), 0, Globals.RegisteredTypes.Mesh, kMesh);
            mRegisteredTypes.Register(this, typeof(Face), 0, Globals.RegisteredTypes.Face, kFace);
            mRegisteredTypes.Register(this, typeof(Edge), 0, Globals.RegisteredTypes.Edge, kEdge);
            mRegisteredTypes.Register(this, typeof(Line), 0, Globals.RegisteredTypes.Line, kLine);
        }

        public override Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        /// <summary>
        /// Builds the object for a registered type from its local identifier and passes the
        /// activation context to that type's constructor; for example, identifier 4 returns a new
        /// Face.
        /// </summary>
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            switch (registeredType.FactoryTypeIdentifier)
            {
                case kBodies: return new Bodies(context);
                case kBody: return new Objects.Body(context);
                case kPayload: return new Payload(context);
                case kMesh: return new Mesh(context);
                case kFace: return new Face(context);
                case kEdge: return new Edge(context);
                case kLine: return new Line(context);
            }
            // An identifier with no case, such as 7, gives null instead of an exception.
            return null;
        }
    }

    public static class Globals
    {
        public const string UniqueIdentifier = "Autodesk.Catalyst.Components.Body";

        public static class RegisteredTypeFactories
        {
            /// <summary>
            /// The factory's identity, which UniqueIdentifier returns.
            /// </summary>
            public static readonly Guid Default = new Guid("{6FFF8B69-94E4-5F2B-A004-B9F29429B097}");
        }

        /// <summary>
        /// The type identifiers handed to Register, one for each body type the factory builds.
        /// </summary>
        public static class RegisteredTypes
        {
            public const string Bodies = "{4D4093D4-B0B6-5DB3-AB3B-29950760C1A4}";
            public const string Body = "{9C572152-83A1-53A5-828C-1124481E06D2}";
            public const string Payload = "{9515DE9C-EE3F-589B-A631-411D73616657}";
            public const string Mesh = "{6EE98285-2F7F-5BE0-B1DD-1A80BD8EDAF0}";
            public const string Face = "{7CB02522-CA80-513C-AAF7-5FB59E5A2793}";
            public const string Edge = "{71A16A20-1342-5149-BD85-FC05E6E3665E}";
            public const string Line = "{3EA7CE11-F093-59B3-9494-D423F5FD65B2}";
        }
    }
}
