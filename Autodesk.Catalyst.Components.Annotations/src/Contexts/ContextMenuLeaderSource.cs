/*
 * Carries a selection as a context menu source: the PlugIn passes the document's selection set
 * when every selected object has one Leader-derived type, and Leaders returns that same reference.
 */
namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.Model.Objects;

    public class ContextMenuLeaderSource : ContextMenuSource
    {
        PathedObjectSet mLeaders;

        public ContextMenuLeaderSource(
            PathedObjectSet leaders
            )
        {
            mLeaders = leaders;
        }

        public PathedObjectSet Leaders
        {
            get { return mLeaders; }
        }

    }
}
