/*
 * Joins a file name and block name with a hyphen into one key, and formats error text that names
 * the method where the error arose.
 */
using System;
using System.Reflection;


namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Utilities
{
    public static class Util2D
    {
        public static string BuildKey(string fileName, string blockName)
        {
            return fileName + "-" + blockName;
        }

        public static string Err(MethodBase method, string message)
        {
            string name = string.Format("{0}.{1}", method.DeclaringType.FullName, method.Name);
            // The message fills format slot 0 and the type-qualified method name fills slot 1.
            return String.Format(PublisherAnnotations.Properties.Resources.ErrorStr, message, name);
        }
    }
}
