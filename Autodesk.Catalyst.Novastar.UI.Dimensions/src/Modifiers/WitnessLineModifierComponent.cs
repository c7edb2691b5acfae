using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Graphics;
using View = Autodesk.Catalyst.Components.Display.Common.View;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers
{
	/// <summary>
	/// Makes up an editing modifier
	/// </summary>
	class WitnessLineModifierComponent : ModelModifierComponent
    {
        /// <summary>
		/// Identifies the components of WitnessLineModifier.
		/// </summary>
		internal enum Identify
        {
			/// <summary>
			/// The near point
			/// </summary>
			Near,
			/// <summary>
			/// The far point
			/// </summary>
			Far
        }
        
        /// <summary>
        /// Selects which end of the witness line this handle moves.
        /// </summary>
        private WitnessLineModifierComponent.Identify mId;

		/// <summary>
		/// Connstructor
		/// <param name="modifier">The WitnessLineModifier</param>
		/// <param name="id">The identify</param>
		/// </summary>
		public WitnessLineModifierComponent(WitnessLineModifier modifier, Identify id) : base(modifier)
        {
            mId = id;
        }

        #region public properties

		/// <summary>
		/// The WitnessLineModifier
		/// </summary>
        public WitnessLineModifier WitnessLineModifier
        {
			get { return Modifier as WitnessLineModifier; }
        }

		/// <summary>
		/// The identify
		/// </summary>
		public WitnessLineModifierComponent.Identify Id
        {
			get { return mId; }
        }

		/// <summary>
		/// The position
		/// </summary>
        public Point3d Position
        {
            get 
            {
				if (Id == Identify.Near)
				{
					return WitnessLineModifier.PiontNear;
				}
								
				if (Id == Identify.Far)
				{
					return WitnessLineModifier.PointFar;
				}
								
				// Unreachable for the two defined ids; returns the origin only for an out-of-range
				// enum value.
				return Point3d.kOrigin;
            }
			// Setting an out-of-range id is silently ignored.
			set
			{
				if (Id == Identify.Near)
				{
					WitnessLineModifier.PiontNear = value;
				}
                else if (Id == Identify.Far)
                {
					WitnessLineModifier.PointFar = value;
                }
			}
        }

		/// <summary>
		/// Get the mouse pointer style
		/// </summary>
		public override Cursor Cursor
		{
			// Picks a resize cursor from the on-screen direction of the witness line, measured as
			// an angle from the window x axis and split into eight 45-degree sectors centered on
			// the axes and diagonals.
			get
			{
				View view = WitnessLineModifier.ModelDocument.ActiveModelSheet.Scene.View;
				Point2d pt2d1 = view.WorldToWindow(WitnessLineModifier.PiontNear);
				Point2d pt2d2 = view.WorldToWindow(WitnessLineModifier.PointFar);

				Vector2d vact1 = pt2d2 - pt2d1;
                Vector2d vact2 = new Vector2d(1.0, 0.0);
				// The sector tests assume an angle in 0 to 2π; e.g. a line going down-right in
				// window space at π/4 falls into the NE-SW sector.
				double rad = vact1.angle(vact2);

				Cursor cursor = base.Cursor;

				// Horizontal: within π/8 of 0, π or 2π, with a small tolerance on each upper
				// bound.
				if (rad - 1.0 * Math.PI / 8 <= Tol.defaultTol.equalAngle ||
					rad > 15.0 * Math.PI / 8 ||
					rad > 7.0 * Math.PI / 8 &&
					rad - 9.0 * Math.PI / 8 <= Tol.defaultTol.equalAngle)
				{
					cursor = Cursors.SizeWE;
				}
				else if (rad > 1.0 * Math.PI / 8 &&
					rad - 3.0 * Math.PI / 8 <= Tol.defaultTol.equalAngle ||
					rad > 9.0 * Math.PI / 8 &&
					rad - 11.0 * Math.PI / 8 <= Tol.defaultTol.equalAngle)
				{
					cursor = Cursors.SizeNESW;
				}
				else if (rad > 3.0 * Math.PI / 8 &&
					rad - 5.0 * Math.PI / 8 <= Tol.defaultTol.equalAngle ||
					rad > 11.0 * Math.PI / 8 &&
					rad - 13.0 * Math.PI / 8 <= Tol.defaultTol.equalAngle)
				{
					cursor = Cursors.SizeNS;
				}
				else
				{
					// Remaining sectors around 5π/8 to 7π/8 and 13π/8 to 15π/8.
					cursor = Cursors.SizeNWSE;
				}

				return cursor;
			}
		}
		#endregion

		#region FunctionPort

		/// <summary>
		/// Handles drag begin
		/// </summary>
		/// <param name="context">Event context</param>
		public override void OnDragBegin(DragEventContext context)
		{
			base.OnDragBegin(context);

			//Set active component
			WitnessLineModifier.ActiveComponent = this;

			WitnessLineModifier.ModifierEvents.FireDragBegin(new ModifierEventDragContext(context.Application, this, context, WitnessLineModifier));
		}

		/// <summary>
		/// Handles drag move
		/// </summary>
		/// <param name="context">Event context</param>
		public override void OnDragMove(DragEventContext context)
		{
			base.OnDragMove(context);

			WitnessLineModifier.ModifierEvents.FireDragMove(new ModifierEventDragContext(context.Application, this, context, WitnessLineModifier));
		}

		/// <summary>
		/// Handles drag end
		/// </summary>
		/// <param name="context">Event context</param>
		public override void OnDragEnd(DragEventEndContext context)
		{
			base.OnDragEnd(context);

			WitnessLineModifier.ModifierEvents.FireDragEnd(new ModifierEventDragContext(context.Application, this, context, WitnessLineModifier));

			// Keeps the dragged state visible after the drag instead of clearing it.
			context.ClearAfterDrag = false;

			//Revert a valid component
			WitnessLineModifier.ActiveComponent = null;
		}
		
		/// <summary>
		/// Gets a WitnessLineModifierComponentGraphicsFactory that can retrieve the graphics factory for drawing a display node
		/// </summary>
		public override IDisplayNodeGraphicsFactory GraphicsFactory
		{
			get
			{
				return WitnessLineModifierComponentGraphicsFactory.Instance;
			}
		}
		#endregion
	}
}
