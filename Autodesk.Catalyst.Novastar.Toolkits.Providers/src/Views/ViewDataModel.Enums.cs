/*
 * Defines three enums for the view data: where a style is taken from, a bit set of custom style
 * attributes, and a status for stored data with None as 0.
 */
using System;

using Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Providers;
using Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.Views
{
    /// <summary>
    /// Stored in one byte; UseLayer is 0, UseBlock 1, UseEntity 2.
    /// </summary>
    public enum StyleProvider : byte
    {
        UseLayer,
        UseBlock,
        UseEntity
    }

    /// <summary>
    /// Members are distinct powers of two, so they combine with |; for example, Color | Scale is 9.
    /// </summary>
    [Flags]
    public enum CustomStyle
    {
        None = 0,
        Color = 1,
        Weight = 2,
        Type = 4,
        Scale = 8,
        PLineWeight = 16
    }

    public enum StorageStatus
    {
        None = 0,

        Current = 1,
        Newer = 2,
        Older = 3,
        NotFound = 4
    }
}
