/*
 * A context-menu source type with a shared static Instance and a public parameterless constructor,
 * so callers can use the shared object or create their own.
 */
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    public class ContextMenuSelectionSource : ContextMenuSource
    {
        static public ContextMenuSelectionSource Instance = new ContextMenuSelectionSource();

        public ContextMenuSelectionSource() : base() { }
    }
}
