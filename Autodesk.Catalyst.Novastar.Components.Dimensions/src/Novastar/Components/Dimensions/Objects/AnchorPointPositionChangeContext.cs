/*
 * Carries one move of an anchor point to OnPositionChanged handlers: the point that moved, its old
 * and new world positions, and the old and new world origins of its object's component-definition
 * frame.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Traits;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.UI.CommonResources;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    #region Event Contexts
    public class AnchorPointPositionChangeContext
    {
        /// <summary>
        /// Built only after the anchor point has stored basePointNewValue and its new position, so
        /// while handlers run, Sender.BasePoint equals BasePointNewValue and Sender.Position equals
        /// NewValue.
        /// </summary>
        public AnchorPointPositionChangeContext(AnchorPoint sender, Point3d originalValue, Point3d newValue, Point3d basePointOriginalValue, Point3d basePointNewValue)
        {
            Sender = sender;
            OriginalValue = originalValue;
            NewValue = newValue;
            BasePointOriginalValue = basePointOriginalValue;
            BasePointNewValue = basePointNewValue;
        }

        public AnchorPoint Sender
        {
            get;
            set;
        }

        public Point3d OriginalValue
        {
            get;
            set;
        }

        public Point3d NewValue
        {
            get;
            set;
        }

        /// <summary>
        /// The two base points differ when the object's frame itself moved; for example, an origin
        /// going from (0,0,0) to (10,0,0) means the frame shifted 10 along x.
        /// </summary>
        public Point3d BasePointOriginalValue
        {
            get;
            set;
        }

        public Point3d BasePointNewValue
        {
            get;
            set;
        }
    }
    #endregion
}
