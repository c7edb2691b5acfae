/*
 * Defines a settings type that is registered under a fixed Guid and built either from an
 * activation context or from a document.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Tools.Diagnostics.Objects
{
    internal class ContextSettings : Settings
    {
        /// <summary>
        /// Returned as UniqueIdentifier, so every ContextSettings instance reports the same
        /// identifier.
        /// </summary>
        static internal System.Guid _uid = new System.Guid("d531c85f-f2bd-45dd-a2f8-f9e2d6e05e2d");

        public ContextSettings(IRegisteredTypeActivationContext ctx) : base(ctx)
        {
        }

        public ContextSettings(Document doc) : base(doc)
        {
        }

        public override string UniqueIdentifier
        {
            // Converted with the default Guid format, which gives hyphenated lowercase hex.
            get { return _uid.ToString(); }
        }
    }
}
