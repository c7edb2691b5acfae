/*
 * Publishes four model-window drawing notifications (draw begin, overlay, complete and image) that
 * handlers subscribe to and that drawing code raises through the matching Fire methods. Each event
 * keeps its delegate in a private field whose add and remove accessors go through the base class's
 * IncrementListeners and DecrementListeners, casting the returned delegate back to the handler
 * type. A Fire call reaches handlers only when at least one is subscribed and Enabled is true, so
 * raising an event while disabled does nothing.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Events
{
    public class ModelWindowEvents : Framework.Events.Events
    {
		#region Public event handler list

		#region OnDrawBegin
		private ModelWindowEventContextHandler mOnDrawBegin;
		public event ModelWindowEventContextHandler OnDrawBegin
		{
			add { mOnDrawBegin = (ModelWindowEventContextHandler)IncrementListeners(mOnDrawBegin, value); }
			remove { mOnDrawBegin = (ModelWindowEventContextHandler)DecrementListeners(mOnDrawBegin, value); }
		}

		public void FireDrawBegin(ModelWindowEventContext context)
		{
			// Checking for null first avoids invoking an empty delegate when nobody has
			// subscribed; the same guard is repeated in every Fire method.
			if (null != mOnDrawBegin && Enabled)
				mOnDrawBegin(context);
		}
		#endregion

		#region OnDrawOverlay
		private ModelWindowEventContextHandler mOnDrawOverlay;
		public event ModelWindowEventContextHandler OnDrawOverlay
		{
			add { mOnDrawOverlay = (ModelWindowEventContextHandler)IncrementListeners(mOnDrawOverlay, value); }
			remove { mOnDrawOverlay = (ModelWindowEventContextHandler)DecrementListeners(mOnDrawOverlay, value); }
		}

		public void FireDrawOverlay(ModelWindowEventContext context)
		{
			if (null != mOnDrawOverlay && Enabled)
				mOnDrawOverlay(context);
		}
		#endregion

		#region OnDrawComplete
		private ModelWindowEventContextHandler mOnDrawComplete;
		public event ModelWindowEventContextHandler OnDrawComplete
		{
			add { mOnDrawComplete = (ModelWindowEventContextHandler)IncrementListeners(mOnDrawComplete, value); }
			remove { mOnDrawComplete = (ModelWindowEventContextHandler)DecrementListeners(mOnDrawComplete, value); }
		}

		public void FireDrawComplete(ModelWindowEventContext context)
		{
			if (null != mOnDrawComplete && Enabled)
				mOnDrawComplete(context);
		}
		#endregion

		#region OnDrawImage
		/// <summary>
		/// OnDrawImage uses its own handler and context types, unlike the other three events, which
		/// share ModelWindowEventContextHandler and ModelWindowEventContext.
		/// </summary>
		private DrawImageEventContextHandler mOnDrawImage;
		public event DrawImageEventContextHandler OnDrawImage
		{
			add { mOnDrawImage = (DrawImageEventContextHandler)IncrementListeners(mOnDrawImage, value); }
			remove { mOnDrawImage = (DrawImageEventContextHandler)DecrementListeners(mOnDrawImage, value); }
		}

		public void FireDrawImage(DrawImageEventContext context)
		{
			if (null != mOnDrawImage && Enabled)
				mOnDrawImage(context);
		}
		#endregion
		#endregion
		#region Registration

		public ModelWindowEvents(Application application) : base(application) { }

		public override string UniqueIdentifier { get { return "Catalyst-Events-ModelWindow"; } }

		protected override void OnEnabled()
		{
		}

		protected override void OnDisabled()
		{
		}
		#endregion
    }
}
