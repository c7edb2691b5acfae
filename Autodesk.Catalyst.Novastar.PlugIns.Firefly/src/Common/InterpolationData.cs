/*
 * Pairs a parameter value with a 3D transform matrix in public fields that the constructor sets
 * and callers may overwrite.
 */
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common;
using firefly_publish;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
   public class InterpolationData
    {
        /// <summary>
        /// The constructor stores this value as given, without checking or normalizing its range.
        /// </summary>
        public double Param;
        public Matrix3d Transform;

        public InterpolationData(double param, Matrix3d transform)
        {
            this.Param = param;
            this.Transform = transform;
        }

    }
}
