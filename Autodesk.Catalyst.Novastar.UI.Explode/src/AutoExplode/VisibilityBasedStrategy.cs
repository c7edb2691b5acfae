/*
 * Serves as the base for strategies whose Build returns a list of pairs, each pairing a Vector3d
 * with a collection of AutoExplodeItem, and reports progress through the callback it is given.
 * Subclasses share an OcclusionManager and a blocking threshold through protected properties.
 * OcclusionIDMAPNum reads through to the manager, so a subclass must assign OcclusionManager
 * before it is read.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Novastar.UI.Explode.Properties;
namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    public abstract class VisibilityBasedStrategy
    {
        OcclusionManager mOcclusionManager;
        double mBlockingThreshold;

        internal abstract System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<Vector3d, System.Collections.Generic.ICollection<AutoExplodeItem>>> Build(ReportProgressCallback callback);

        /// <summary>
        /// Reads mOcclusionManager directly, so the manager must already be set.
        /// </summary>
        internal int OcclusionIDMAPNum
        {
            get
            { return mOcclusionManager.OcclusionIDMAPNum; }
        }


        protected OcclusionManager OcclusionManager
        {
            get { return mOcclusionManager; }
            set { mOcclusionManager = value; }
        }

        protected double BlockingThreshold
        {
            get { return mBlockingThreshold; }
            set { mBlockingThreshold = value; }
        }
    }
     
}
