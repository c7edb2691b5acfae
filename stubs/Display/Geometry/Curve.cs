// Stand-in for the renderer: a curve drawn as a line. It keeps the curve it is given; its bounds are
// those of the curve's ends. Nothing is drawn.

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public class Curve : Geometry
    {
        private readonly Curve3d mCurve;

        public Curve(IStorageProvider provider, Curve3d curve)
            : base(provider)
        {
            mCurve = curve;
        }

        public Curve3d Curve3d
        {
            get { return mCurve; }
        }

        public override Bounds Bounds
        {
            get
            {
                Bounds bounds = new Bounds(_StorageProvider);
                if (mCurve != null)
                {
                    bounds.Add(mCurve.evalPoint(0.0));
                    bounds.Add(mCurve.evalPoint(1.0));
                }
                return bounds;
            }
        }
    }
}
