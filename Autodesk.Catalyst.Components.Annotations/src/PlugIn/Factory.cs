using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    /// <summary>
    /// Makes again, when a document is read, every object of this assembly that can be stored: each
    /// type that is made from an activation context. A type is known in the file by an identifier
    /// drawn from its full name, so that it stays the same from one build to the next.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        public static Factory Instance = new Factory();

        private readonly RegisteredTypes mRegisteredTypes = new RegisteredTypes();
        private readonly List<ConstructorInfo> mConstructors = new List<ConstructorInfo>();

        private Factory()
        {
            foreach (Type type in typeof(Factory).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract).OrderBy(t => t.FullName))
            {
                ConstructorInfo constructor = type.GetConstructor(new[] { typeof(IRegisteredTypeActivationContext) });
                if (constructor == null)
                    continue;
                ulong version;
                Globals.RegisteredTypeVersions.Current.TryGetValue(type, out version);
                mRegisteredTypes.Register(this, type, version, TypeIdentifier(type), (uint)mConstructors.Count);
                mConstructors.Add(constructor);
            }
        }

        /// <summary>
        /// A name-based identifier of the type (an MD5 based UUID of its full name).
        /// </summary>
        internal static Guid TypeIdentifier(Type type)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(type.FullName));
                hash[7] = (byte)((hash[7] & 0x0F) | 0x30);
                hash[8] = (byte)((hash[8] & 0x3F) | 0x80);
                return new Guid(hash);
            }
        }

        public override Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            uint index = registeredType.FactoryTypeIdentifier;
            return index < mConstructors.Count ? mConstructors[(int)index].Invoke(new object[] { context }) : null;
        }
    }
}
