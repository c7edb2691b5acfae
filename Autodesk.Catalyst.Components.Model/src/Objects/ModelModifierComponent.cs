/*
 * Abstract base for modifier components that also act as display nodes in the model graphics. A
 * component can hold its own graphics cache; UpdateGraphics asks the graphics factory, which comes
 * from the owning ModelModifier, to refresh this node. OnCameraChange calls UpdateGraphics, so
 * subclasses that override it decide whether a camera change rebuilds graphics.
 */
using System;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Model.Objects
{
	public abstract class ModelModifierComponent : ModifierComponent, IDisplayNode
	{
		#region Storage data members

		private IStorageObject mGraphicsCache = null;
		
		#endregion

		public ModelModifierComponent(ModelModifier modelModifier)
			: base(modelModifier)
		{
		}

		#region CatchCameraEvent and HandleCameraEvent

		bool mIsCatchCameraEvent = false;
		protected bool CatchCaremaEvent
		{
			set
			{
				mIsCatchCameraEvent = value;
				if (mIsCatchCameraEvent)
				{
					Advise();
				}
			}
		}

		private void Advise()
		{
		}

		private void UnAdvise()
		{
		}

		protected virtual void OnCameraChange(CameraEventContext context)
		{
			UpdateGraphics();
		}

		/// <summary>
		/// Updates graphics.
		/// </summary>
		protected void UpdateGraphics()
		{
			// The component's own cache takes priority; when it has none the modifier's cache is
			// checked, and if neither exists no update request is sent.
			IStorageObject cache = GraphicsCache;

			if (cache == null)
			{
				cache = ModelModifier.GraphicsCache;
			}

			if (cache != null)
			{
				TypedPathedObject<IDisplayNode, IDisplayNode> pdn = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
				DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pdn);
				pdn.Object.GraphicsFactory.Update(request);
			}
		}
		#endregion

		#region ModelModifier

		public ModelModifier ModelModifier
		{
			// Returns null when the owning modifier is not a ModelModifier; GraphicsFactory and
			// the cache fallback in UpdateGraphics both dereference this value.
			get { return Modifier as ModelModifier; }
		}
		#endregion

		#region GraphicsCache
		/// <summary>
		/// Gets or sets the graphics cache.
		/// </summary>
		/// <value>The graphics cache.</value>
		public virtual IStorageObject GraphicsCache
		{
			get { return mGraphicsCache; }
			set { mGraphicsCache = value; }
		}

		#endregion

		#region GraphicsFactory
		/// <summary>
		/// Gets the graphics factory.
		/// </summary>
		/// <value>The graphics factory.</value>
		public virtual IDisplayNodeGraphicsFactory GraphicsFactory
		{
			// Every component uses its modifier's factory, so the update requests built in
			// UpdateGraphics are handled by that factory.
			get { return ModelModifier.GraphicsFactory; }
		}
		#endregion

		#region Catalyst Events
		#region OnModifierEnabled
		public override void OnModifierEnabled()
		{
			base.OnModifierEnabled();
		}
		#endregion
		#region OnModifierDisabled
		public override void OnModifierDisabled()
		{
			base.OnModifierDisabled();
		}
		#endregion
		#endregion
	}
}
