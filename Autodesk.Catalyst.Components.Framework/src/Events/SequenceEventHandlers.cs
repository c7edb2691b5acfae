/*
 * Declares two void delegates: one taking a SequenceEventContext, and
 * SnapshotConfigurationEventHandler, which takes a SnapshotEventContext.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void SequenceEventHandler(SequenceEventContext context);

    public delegate void SnapshotConfigurationEventHandler(SnapshotEventContext context);
}
