using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The members of the callout that its other parts call: defaults, the sick highlight, the
    /// association binding and the event handlers that Advise subscribes.
    /// </summary>
    public partial class Callout
    {

        private static readonly string DEFAULT_TEXT = Resources.DefaultText;
        public static readonly string DEFAULT_NAME = Resources.CalloutDefaultName;

        private readonly System.Guid mHaloOcclusionGroupID = System.Guid.NewGuid();

        /// <summary>
        /// A leader was taken off the definition (its part is gone from the model): the text taken
        /// from the parts' properties and the sick state are worked out again from the leaders.
        /// </summary>
        public void RemoveAssociatedObject(ComponentDefinition definition)
        {
            UpdateAssociateProperty();
            CheckSickState();
        }

        /// <summary>
        /// A part the leaders point at now stands for another definition: the text taken from the
        /// parts' properties is worked out again.
        /// </summary>
        public void UpdateWithInstanceCDChanged()
        {
            UpdateAssociateProperty();
            CheckSickState();
        }

        /// <summary>
        /// The occlusion group the halo of the leaders and the shape is drawn in.
        /// </summary>
        public System.Guid HaloOcclusionGroupID
        {
            get { return mHaloOcclusionGroupID; }
        }

        /// <summary>
        /// The settings a billboard made from settings takes its look from.
        /// </summary>
        public virtual IBillboardSettings BillBoardSettings
        {
            get { return CalloutStyleSettings.Instance; }
        }

        Bitmap IActionOwner.DisplayImage
        {
            get { return PlugIn.Statics.IconCallout; }
        }

        /// <summary>
        /// Called once the circumscribed box changed; a detail view renders its image again.
        /// </summary>
        protected virtual void OnBoundingboxChanged()
        {
        }

        public virtual void HighlightSickObject()
        {
            Document.HighlightSickObject(AnnotationUtility.BuildPathedObject(this));
        }

        public virtual void UnHighlightSickObject()
        {
            Document.UnHighlightSickObject(AnnotationUtility.BuildPathedObject(this));
        }

        /// <summary>
        /// The text follows the associated property again.
        /// </summary>
        private void Bind()
        {
            UnBind();
            if (EnableAssociateProperty)
            {
                UpdateAssociateProperty();
            }
        }

        private void UnBind()
        {
            mEvaluators.Clear();
        }

        /// <summary>
        /// Takes from the callout style the values that are not held by traits and that the user
        /// did not set himself.
        /// </summary>
        protected override void InitializeNonTraitProps()
        {
            var style = StyleHandle == null ? null : StyleHandle.Style as CalloutStyle;
            if (style != null)
            {
                if (!IsNonTraitPropertyOverridden(HaloProperty))
                    Halo = style.Halo;
                if (!IsNonTraitPropertyOverridden(LockPositionProperty))
                    base.LockPosition = style.LockPosition;
            }
            base.InitializeNonTraitProps();
        }

        /// <summary>
        /// A callout style holding the callout's current look, named as its style.
        /// </summary>
        public override Interfaces.Core.Style GenerateFlattenedStyle()
        {
            var styleAsset = ((Interfaces.Core.IStyleAssetProvider)Parent.Document).GetActiveStyleAsset();
            var style = new CalloutStyle(styleAsset, StyleHandle != null ? StyleHandle.Style.DisplayName : Interfaces.Core.Style.DEFAULT_DISPLAYNAME,
                StyleHandle != null ? StyleHandle.Style.Description : string.Empty);
            InitializeStyle(style);
            style.UpdateDescription();
            return style;
        }

        /// <summary>
        /// Writes the callout's look into a callout style made of it.
        /// </summary>
        protected override void InitializeStyle(Interfaces.Core.Style style)
        {
            base.InitializeStyle(style);
            var calloutStyle = style as CalloutStyle;
            if (calloutStyle == null)
                return;
            calloutStyle.FillColor = FillColor;
            calloutStyle.OutlineColor = LineColor;
            calloutStyle.LineWeight = LineWeight;
            calloutStyle.ShapeGuid = ShapeGuid;
            calloutStyle.ArrowHeadGuid = ArrowHeadGuid;
            calloutStyle.RTFString = RTFString;
            calloutStyle.AutoFit = AutoFit;
            calloutStyle.LeaderType = LeaderType;
            calloutStyle.NoBorder = NoBorder;
            calloutStyle.OnTop = AlwaysOnTop;
            calloutStyle.HaloGap = HaloGap;
            calloutStyle.Halo = Halo;
            calloutStyle.LockPosition = LockPosition;
        }

        /// <summary>
        /// The row of the table view that lists the component at the end of the path.
        /// </summary>
        private ViewRow FindViewRowForComponent(TableView tableView, PathedObject pathedComponent)
        {
            var definition = pathedComponent.Object as ComponentDefinition;
            if (definition != null)
                return tableView.GetRow(definition);
            var instance = pathedComponent.Object as ComponentInstance;
            return instance == null ? null : tableView.GetRow(instance);
        }

        private void UnAdvise()
        {
            Application.EventManager.EvaluationNetworkEvents.OnEvaluatorDirtied -= new EvaluationNetworkEventHandler(evalNetworkEvents_OnEvaluatorDirtied);
            Application.EventManager.DocumentEvents.OnDocumentEventClosed -= new Framework.Events.DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
            Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= new Framework.Events.WindowEventContextHandler(WindowEvents_OnWindowEventSizeChanged);
            var windowEvents = Application.EventManager["Catalyst-Events-ModelWindow"] as Model.Events.ModelWindowEvents;
            if (windowEvents != null)
                windowEvents.OnDrawImage -= new Model.Events.DrawImageEventContextHandler(this.modelWindowEvents_OnDrawImage);
            Application.EventManager.DocumentEvents.OnDocumentEventActivated -= new Framework.Events.DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            Application.EventManager.TraitSystemEvents.OnTraitLayerActivated -= new TraitSystemEventHandler(traitSystemEvents_OnTraitLayerActivated);
        }

        /// <summary>
        /// An associated component changed: its properties may give another text, and it may
        /// have been hidden.
        /// </summary>
        private void evalNetworkEvents_OnEvaluatorDirtied(EvaluationNetworkEventContext context)
        {
            if (context.Document != Document || _StorageState == StorageObjectStates.Deleted || !IsAssociated())
                return;
            if (EnableAssociateProperty)
                UpdateAssociateProperty();
            UpdateVisibility();
        }

        private void DocumentEvents_OnDocumentEventClosed(Framework.Events.DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.After && context.Document == Document)
                UnAdvise();
        }

        /// <summary>
        /// A locked callout keeps its place in the window, so its leaders follow the new size.
        /// </summary>
        private void WindowEvents_OnWindowEventSizeChanged(Framework.Events.WindowEventContext context)
        {
            if (context.Document != Document || _StorageState == StorageObjectStates.Deleted)
                return;
            foreach (Leader leader in Leaders)
                leader.HandleWindowResize();
        }

        private void DocumentEvents_OnDocumentEventActivated(Framework.Events.DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.After && context.Document == Document && Shape != null)
                Shape.SetTextBlockPosition(Position2d);
        }

        /// <summary>
        /// Another snapshot shows the callout: its text and shape come from that snapshot's traits.
        /// </summary>
        private void traitSystemEvents_OnTraitLayerActivated(TraitSystemEventContext context)
        {
            if (_StorageState == StorageObjectStates.Deleted || Shape == null || Document == null || context.TraitSystem != TraitSystem)
                return;
            Shape.SetText(RTFString, AutoFit, ShapeGuid);
            if (!AutoFit)
                Shape.UpdateShape(CircumscribedBoundingBox, false, ShapeGuid);
            Shape.SetTextBlockPosition(Position2d);
        }

    }
}
