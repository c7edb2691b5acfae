// Stand-in for COM's class registry, which Mono has not (Type.GetTypeFromCLSID gives a type no call reaches,
// Type.GetTypeFromProgID throws): a class id or program id names the class of the program that carries it
// in its Guid or ProgId attribute, looked for in the loaded assemblies, then in those beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ComActivation
{
    /// <summary>
    /// Each lookup returns the first exported class, in a non-dynamic assembly, that carries
    /// ComVisibleAttribute whatever its value and has a matching Guid, or a ProgId equal ignoring
    /// case. A search past the loaded assemblies leaves the folder's dlls loaded, files that fail
    /// to load are skipped, and no match gives null.
    /// </summary>
    public static class ClassRegistry
    {
        public static Type GetTypeFromCLSID(Guid clsid)
        {
            return Find(type =>
            {
                GuidAttribute guid = (GuidAttribute)Attribute.GetCustomAttribute(type, typeof(GuidAttribute));
                return null != guid && new Guid(guid.Value) == clsid;
            });
        }

        public static Type GetTypeFromProgID(string progID)
        {
            return Find(type =>
            {
                ProgIdAttribute progId = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
                return null != progId && string.Equals(progId.Value, progID, StringComparison.OrdinalIgnoreCase);
            });
        }

        static Type Find(Predicate<Type> fits)
        {
            List<Assembly> searched = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly assembly in searched)
            {
                Type type = Find(assembly, fits);
                if (null != type)
                    return type;
            }
            string folder = Path.GetDirectoryName(new Uri(typeof(ClassRegistry).Assembly.CodeBase).LocalPath);
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (Exception)
                {
                    continue;
                }
                if (searched.Contains(assembly))
                    continue;
                Type type = Find(assembly, fits);
                if (null != type)
                    return type;
            }
            return null;
        }

        static Type Find(Assembly assembly, Predicate<Type> fits)
        {
            if (assembly.IsDynamic)
                return null;
            Type[] types;
            try
            {
                types = assembly.GetExportedTypes();
            }
            catch (Exception)
            {
                return null;
            }
            foreach (Type type in types)
            {
                if (type.IsClass && Attribute.IsDefined(type, typeof(ComVisibleAttribute)) && fits(type))
                    return type;
            }
            return null;
        }
    }
}
