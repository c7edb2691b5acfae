/*
 * Marked obsolete. Attaches a StyleFlags value to an interface declaration, with Inherited set to
 * false, and exposes that value read-only.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Style
{
    [System.Obsolete("This class is obsolete, and will be removed sooner")]
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public class StyleFlagAttribute : Attribute
    {
        private StyleFlags mStyleFlags;

        public StyleFlagAttribute(StyleFlags styleFlags)
        {
            mStyleFlags = styleFlags;
        }

        public StyleFlags StyleFlags
        {
            get { return mStyleFlags; }
        }
    }
}
