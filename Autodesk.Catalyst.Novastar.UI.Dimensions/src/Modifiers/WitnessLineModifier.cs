/*
 * Lets the user drag the two endpoints of a dimension's witness line through a near and a far
 * modifier component, which map to the line's start and end points. Drag begin, move and end first
 * run the base handling, then go to the first selected component that belongs to this modifier;
 * other selections are ignored. The near end can be dragged only when the owning dimension is
 * angular, and graphics come from a shared factory instance.
 */
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Contexts;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Graphics;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers
{
    /// <summary>
    /// 标注界线Modifier
    /// </summary>
    public class WitnessLineModifier:ModelModifier
    {
        /// <summary>
        /// Holds exactly the near and far components created in the constructor. The drag handlers
        /// use it to ignore components that belong to other modifiers.
        /// </summary>
        protected ModifierComponents mModifierComponents;
        private WitnessLineModifierComponentGraphics mWtnsLineMCG;
        private WitnessLine mOwner;

        public WitnessLineModifier(ModelDocument modelDocument,WitnessLine line):base(modelDocument)
        {
            mOwner=line;
            WitnessLineModifierComponent compOfNearWithness=new WitnessLineModifierComponent(this,WitnessLineModifierComponent.Identify.Near);
            WitnessLineModifierComponent compOfFarWithness=new WitnessLineModifierComponent(this,WitnessLineModifierComponent.Identify.Far);
            mModifierComponents=new ModifierComponents();
            mModifierComponents.Add(compOfNearWithness);
            mModifierComponents.Add(compOfFarWithness);
        }

        /// <summary>
        /// Reads and writes go straight through to the owning witness line's StartPoint, so setting
        /// this value moves the line itself; PointFar does the same with EndPoint.
        /// </summary>
        public Autodesk.Catalyst.Components.Core.Math.Point3d PiontNear
        {
            get { return mOwner.StartPoint; }
            set { mOwner.StartPoint = value; }
        }
        public Autodesk.Catalyst.Components.Core.Math.Point3d PointFar
        {
            get { return mOwner.EndPoint; }
            set { mOwner.EndPoint = value; }
        }
        public WitnessLine Owner
        {
            get { return mOwner; }
        }
        /// <summary>
        /// True only when the witness line belongs to an AngularDimension; for every other
        /// dimension type the near end stays fixed.
        /// </summary>
        public bool PointNearDragFree//角度标注标识线下端点是否可以拖动
        {
            get 
            {
                if (!(mOwner.Dimension is AngularDimension))
                    return false;//非角度标注标识线端点都不可拖动
                return true;
            }
        }
        /// <summary>
        /// Valid only while the active component is a witness-line component. Otherwise the as-cast
        /// gives null and reading Id throws a NullReferenceException.
        /// </summary>
        internal WitnessLineModifierComponent.Identify OperatingIdentify
        {
            get{return (base.ActiveComponent as WitnessLineModifierComponent).Id;}
        }
        /// <summary>
        /// Never assigned within this class, so it stays null until it is set from outside.
        /// </summary>
        internal WitnessLineModifierComponentGraphics ModifierComponentGraphics
        {
            get { return mWtnsLineMCG; }
            set { mWtnsLineMCG = value; }
        }
        public override ModifierComponents ModifierComponents
        {
            get{return mModifierComponents;}
        }
        /// <summary>
        /// The loop stops at the first matching component, so at most one component receives the
        /// drag even if several are selected. A null selection list means only the base handling
        /// runs.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);

            if (context.Selections == null)
            {
                return;
            }

            foreach (Selection selection in context.Selections)
            {
                WitnessLineModifierComponent comp = selection.PathedObject.Object as WitnessLineModifierComponent;

                if(comp != null && mModifierComponents.Contains(comp))
                {
                    comp.OnDragBegin(context);
                    break;
                }
            }
        }
        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);

            if (context.Selections == null)
            {
                return;
            }

            foreach (Selection selection in context.Selections)
            {
                WitnessLineModifierComponent comp = selection.PathedObject.Object as WitnessLineModifierComponent;

                if (comp != null && mModifierComponents.Contains(comp))
                {
                    comp.OnDragMove(context);
                    break;
                }
            }
        }
        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);

            if (context.Selections == null)
            {
                return;
            }

            foreach (Selection selection in context.Selections)
            {
                WitnessLineModifierComponent comp = selection.PathedObject.Object as WitnessLineModifierComponent;

                if (comp != null && mModifierComponents.Contains(comp))
                {
                    comp.OnDragEnd(context);
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the same shared factory instance for every modifier.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                return Graphics.WitnessLineModifierGraphicsFactory.Instance;
            }
        }
    }
}
