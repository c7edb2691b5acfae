/*
 * Supplies the plug-in's UniqueIdentifier, read once from the name of the assembly holding this
 * code, for PlugIn to report to its host; the three nested registration classes carry no members.
 */
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.AVI.PlugIn
{
    public class Globals
    {
        public Globals()
        { }

        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public class RegisteredTypeFactories
        {
            public RegisteredTypeFactories()
            { }
        }

        public class RegisteredTypes
        {
            public RegisteredTypes()
            { }
        }

        public class RegisteredTypeVersions
        {
            public RegisteredTypeVersions()
            { }
        }
    }
}
