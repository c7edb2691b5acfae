/*
 * Implements a model modifier that is dragged along a direction stored in a shared ExplodeContext.
 * ExplodeModifier holds that context and an options menu placed at the current position.
 * PullModifier builds a display group holding an axis, origin and widget, sends drag events to the
 * active component, and keeps the group's transform following the context's position and
 * direction. While one of its components is pre-selected, a timer advances a phase that CurTime
 * exposes as a cosine and redraws on each tick. Drag end copies the current position into the
 * start position, so each new drag is measured from where the last one stopped.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using Autodesk.Catalyst.Novastar.UI.Explode.Contexts;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Explode.Graphics;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
	#region ExplodeModifier

	internal abstract class ExplodeModifier : ModelModifier
	{
		private ExplodeContext mContext;
		private OptionsMenu mOptionsMenu;

		public ExplodeModifier(ModelDocument document, string uniqueIdentifier, ExplodeContext context)
			: base(document)
		{
			mContext = context;
			mOptionsMenu = new OptionsMenu(Application, Document, Statics.OptionsIcon);
			ContextMenuPullToolSource contextSource = new ContextMenuPullToolSource();
			mOptionsMenu.SetContextMenuSource(contextSource);
		}

		public abstract Point3d CurrentPosition { get; set; }
		public abstract ModelModifierComponent Origin { get; }
		public abstract ModelModifierComponent Axis { get; }
		public abstract bool Dragging { get; }

		public override void AddVisualization()
		{
			base.AddVisualization();
			ShowHUD();
		}
		public override void RemoveVisualization()
		{
			base.RemoveVisualization();
			HideHUD();
		}
		public override bool IsVisibleWhileDisabled()
		{
			return true;
		}

		protected ExplodeContext Context
		{
			get { return mContext; }
		}
		public Vector3d Direction
		{
			get { return mContext.Direction; }
		}
		public Point3d StartPosition
		{
			get { return mContext.StartPosition; }
		}
		/// <summary>
		/// If the options menu is open it is re-placed so it follows CurrentPosition; then this
		/// modifier is wrapped as a display node and its graphics factory is asked to rebuild it,
		/// which for PullModifier is ExplodeModifierGraphicsFactory.Instance.
		/// </summary>
		public virtual void UpdateGraphics()
		{
			if (mOptionsMenu.IsShowing())
			{
				ShowHUD();
			}
			TypedPathedObject<IDisplayNode, IDisplayNode> pathedNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
			DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathedNode);
			pathedNode.Object.GraphicsFactory.Update(request);
		}
		public virtual void CreateNode(Group topNode)
		{
		}
		public virtual void UpdateNode(Group topNode)
		{
		}
		public virtual void DeleteNode(Group topNode)
		{
		}
		public ExplodeType ExplodeType
		{
			set
			{
			}
		}
		/// <summary>
		/// Moves the menu to CurrentPosition before showing it, so calling this on a menu that is
		/// already visible also repositions it.
		/// </summary>
		protected void ShowHUD()
		{
			if (mOptionsMenu != null)
			{
				mOptionsMenu.WorldPosition = CurrentPosition;
				mOptionsMenu.Show();
			}
		}
		protected void HideHUD()
		{
			if (mOptionsMenu != null)
			{
				mOptionsMenu.Hide();
			}
		}
	}

	#endregion

	#region PullModifier

	internal class PullModifier : ExplodeModifier
	{
		private PullAxis mPullAxis;
		private PullOrigin mPullOrigin;
		private PullWidget mPullWidget;
		private Group mNodeWhole;
		private bool mDragging;
		private Vector3d mLastDirection = Vector3d.kZeroVec;
		private System.Windows.Forms.Timer mTimer;
		private double mCurTime;
		private bool mAnimation;

		public PullModifier(ModelDocument document, string uniqueIdentifier, ExplodeContext context)
			: base(document, uniqueIdentifier, context)
		{
			mPullAxis = new PullAxis(this);
			mPullOrigin = new PullOrigin(this);
			mPullWidget = new PullWidget(this);
			ExplodeType = context.ExplodeType;
		}

		public override void OnDragBegin(DragEventContext context)
		{
			if (context.Document != Document) { return; }
			// Any selection that is not a PullModifierComponent cancels the whole drag; an empty
			// selection set passes and starts one.
			foreach (Selection selection in context.Selections)
			{
				if (!(selection.PathedObject.Object is PullModifierComponent)) { return; }
			}

			// The flag is set before delegating so OnDragMove and OnDragEnd ignore drags this
			// modifier never began; the animation and menu stay hidden for the length of the drag.
			mDragging = true;
			HideAnimation();
			HideHUD();
			ActiveComponent.OnDragBegin(context);
			ModifierEventDragContext modContext = new ModifierEventDragContext(Application, Application, context, this);
			ModifierEvents.FireDragBegin(modContext);
		}
		public override void OnDragMove(DragEventContext context)
		{
			if (context.Document != Document) { return; }
			if (!mDragging) { return; }
			ActiveComponent.OnDragMove(context);
			// Events, the graphics update and the redraw happen only when the active component
			// marks the move as handled.
			if (context.Handled)
			{
				ModifierEventDragContext modContext = new ModifierEventDragContext(Application, Application, context, this);
				ModifierEvents.FireDragMove(modContext);
				UpdateGraphics();
				ModelDocument.Draw();
			}
		}
		public override void OnDragEnd(DragEventEndContext context)
		{
			if (context.Document != Document) { return; }
			if (!mDragging) { return; }
			mDragging = false;
			ActiveComponent.OnDragEnd(context);
			ModifierEventDragContext modContext = new ModifierEventDragContext(Application, Application, context, this);
			ModifierEvents.FireDragEnd(modContext);
			// Copying the end position into StartPosition makes the next drag measure its
			// displacement from here; ShowHUD runs after it so the menu appears at the new spot.
			Context.StartPosition = CurrentPosition;
			UpdateGraphics();
			ShowHUD();
			ModelDocument.Draw();
		}
		public override ModifierComponents ModifierComponents
		{
			get
			{
				ModifierComponents components = new ModifierComponents();
				// Only the axis and origin are returned as components; the widget is drawn but not
				// listed here.
				components.Add(Axis);
				components.Add(Origin);
				return components;
			}
		}
		public override void OnDisabled()
		{
			SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
			// Handlers are removed with new delegate instances, which works because delegates
			// compare equal by target and method; disabling also stops any running animation.
			selectionEvents.OnSelectionEventPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
			selectionEvents.OnSelectionEventUnPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
			HideAnimation();
			base.OnDisabled();
		}
		public override void OnEnabled()
		{
			SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
			selectionEvents.OnSelectionEventPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
			selectionEvents.OnSelectionEventUnPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
			base.OnEnabled();
		}
		/// <summary>
		/// Un-preselecting one of this modifier's own pull components stops the animation and
		/// pre-selecting one starts it; components of other modifiers are ignored.
		/// </summary>
		private void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
		{
			PullModifierComponent component = context.Selection.PathedObject.Object as PullModifierComponent;
			if (component != null && component.Modifier == this)
			{
				HideAnimation();
			}
		}
		private void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
		{
			PullModifierComponent component = context.Selection.PathedObject.Object as PullModifierComponent;
			if (component != null && component.Modifier == this)
			{
				ShowAnimation();
			}
		}

		public override Point3d CurrentPosition
		{
			get { return Context.CurrentPosition; }
			set { Context.CurrentPosition = value; }
		}
		public override ModelModifierComponent Origin
		{
			get { return mPullOrigin; }
		}
		public override ModelModifierComponent Axis
		{
			get { return mPullAxis; }
		}
		public override bool Dragging
		{
			get { return mDragging; }
		}

		public override void CreateNode(Group topNode)
		{
			// The group's transform translates to CurrentPosition, and the axis, origin and widget
			// nodes are all created under this group so they move as one.
			mNodeWhole = new Group(topNode._StorageProvider);
			Matrix3d transform = Matrix3d.Identity;
			transform.setTranslation(CurrentPosition);
			mNodeWhole.Attributes.Add(new TransformAttribute(transform));
			mNodeWhole.Attributes.Add(new PixelScalingAttribute(PullModifierComponent.fPixelScaling));
			mNodeWhole.Attributes.SetClipability(false, PullModifierComponent.clientID);
			mNodeWhole.Attributes.SetDepthLayer(0xFF, PullModifierComponent.clientID);
			topNode.AddNode(mNodeWhole);
			mPullAxis.CreateNode(topNode, mNodeWhole);
			mPullOrigin.CreateNode(topNode, mNodeWhole);
			mPullWidget.CreateNode(topNode, mNodeWhole);

			// Records the direction the group was built with; UpdateNode rotates the group by any
			// later change from this value.
			mLastDirection = Direction;
		}
		public override void UpdateNode(Group topNode)
		{
			if (topNode == null || mNodeWhole == null) { return; }
			// The transform is rebuilt only during a drag; otherwise the children are updated
			// under the existing transform.
			if (mDragging)
			{
				TransformAttribute orgTransAttr = mNodeWhole.Attributes.TransformAttribute;
				Matrix3d transform = orgTransAttr.Transform;
				transform.setTranslation(CurrentPosition);
				// The transform attribute is replaced rather than edited: it is removed here, then
				// rebuilt and added back below.
				mNodeWhole.Attributes.Remove(orgTransAttr);
				if (!mLastDirection.isEqualTo(Direction, Tol.defaultTol))
				{
					Matrix3d mat = Matrix3d.Identity;
					// Rounding can push the dot product of two unit vectors just past ±1, where
					// Acos returns NaN, so it is clamped.
					double dot = mLastDirection.normal().dotProduct(Direction.normal());
					if (dot > 1.0)
						dot = 1.0;
					else if (dot < -1.0)
						dot = -1.0;
					double angle = System.Math.Acos(dot);
					// Example: last (0,0,1) and new (1,0,0) give dot 0, angle π/2 and axis
					// (0,1,0). The cross product is zero only for parallel directions; since they
					// already differ that means opposite, a half turn, so any perpendicular vector
					// serves as the axis.
					Vector3d axis = mLastDirection.crossProduct(Direction);
					if (axis.isZero(Tol.defaultTol))
					{
						axis = Direction.perpVector();
					}
					axis.normalize();
					// The rotation is about CurrentPosition, which is also the group's new
					// translation, so the group turns in place around its own origin.
					mat.setRotation(CurrentPosition, axis, angle);
					transform = mat * transform;
					// mLastDirection advances only after a rotation is applied, so the next call
					// rotates only by the change since then.
					mLastDirection = Direction;
				}
				orgTransAttr = new TransformAttribute(transform);
				mNodeWhole.Attributes.Add(orgTransAttr);
			}

			mPullAxis.UpdateNode(topNode, mNodeWhole);
			mPullOrigin.UpdateNode(topNode, mNodeWhole);
			mPullWidget.UpdateNode(topNode, mNodeWhole);
		}
		public override void DeleteNode(Group topNode)
		{
			if (topNode == null || mNodeWhole == null) { return; }

			mPullAxis.DeleteNode(topNode, mNodeWhole);
			mPullOrigin.DeleteNode(topNode, mNodeWhole);
			mPullWidget.DeleteNode(topNode, mNodeWhole);
			// Children are removed first, and the group only if it is still attached; clearing
			// mNodeWhole makes later UpdateNode and DeleteNode calls return early until CreateNode
			// runs again.
			if (topNode.ContainsNode(mNodeWhole))
			{
				topNode.RemoveNode(mNodeWhole);
			}
			mNodeWhole = null;
		}
		public override IDisplayNodeGraphicsFactory GraphicsFactory
		{
			get { return ExplodeModifierGraphicsFactory.Instance; }
		}
		internal bool Animation
		{
			get { return mAnimation; }
		}
		/// <summary>
		/// Returns the cosine of the timer phase, so the value lies in [-1, 1] and is 1 when the
		/// phase is 0.
		/// </summary>
		internal double CurTime
		{
			get { return System.Math.Cos(mCurTime); }
		}
		private void ShowAnimation()
		{
			// The mAnimation guard keeps the Tick handler subscribed at most once, and
			// HideAnimation unsubscribes it, so repeated pre-select events don't stack handlers;
			// the timer is created on first use and reused.
			if (mAnimation) { return; }
			mAnimation = true;
			if (mTimer == null)
			{
				mTimer = new System.Windows.Forms.Timer();
				mTimer.Interval = 1;
			}
			mTimer.Enabled = true;
			mTimer.Tick += new System.EventHandler(mTimer_Tick);
			mTimer.Start();
		}
		private void HideAnimation()
		{
			// Returning early when not animating also covers the case where mTimer was never
			// created.
			if (!mAnimation) { return; }
			mAnimation = false;
			mTimer.Stop();
			mTimer.Tick -= new System.EventHandler(mTimer_Tick);
		}
		private void mTimer_Tick(object sender, System.EventArgs e)
		{
			// The phase steps 0.5 radians per tick and resets once past 2π: 0.5, 1.0 … 6.0, then
			// 6.5 exceeds 6.283 and becomes 0, a 13-tick cycle.
			mCurTime += 0.5;
			if (mCurTime > 2.0 * System.Math.PI)
			{
				mCurTime = 0.0;
			}
			UpdateGraphics();
			Document.Draw();
		}
	}

	#endregion
}
