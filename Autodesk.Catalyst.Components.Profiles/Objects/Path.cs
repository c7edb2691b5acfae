using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Profiles.Objects
{
    /// <summary>
    /// One closed outline of a profile: lines and elliptical arcs, each starting where the one
    /// before it ends, the last ending where the first starts.
    /// </summary>
    public class Path
    {
        private readonly List<Entity2d> mEntities = new List<Entity2d>();

        public List<Entity2d> Entities
        {
            get { return mEntities; }
        }
    }

    /// <summary>
    /// How the inside of a profile is drawn: not at all, filled, or filled on screen only (left out
    /// when printing).
    /// </summary>
    public enum FilledStyle
    {
        Filled_Off,
        Solid,
        Filled_On_Print_Off
    }
}
