/*
 * Supplies display graphics for Arrowhead objects by reading their leader and callout and passing
 * the values to the base arrowhead factory. OnCreate and OnUpdate copy four values into the base
 * class's setters and then call the base method: the leader's start point, an end point, the
 * callout's occlusion group and its line color. For elbow leaders the end point is the leader's
 * middle point. The base method reads those stored values to build or refresh the scene group. One
 * lazily created instance serves every request, so the stored values are per-call state that each
 * create or update overwrites.
 */
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using System;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Interfaces.Environments;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class ArrowheadGraphicsFactory : BaseArrowHeadGraphicsFactory
    {
        protected ArrowheadGraphicsFactory()
        {
           
        }

       
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // A node whose object is not an Arrowhead gets no graphics, because returning here
            // skips base.OnCreate and leaves request.Result unset.
            Arrowhead arrowhead = request.DisplayNode.Object as Arrowhead;
            if (arrowhead == null)
                return;

            StartPoint = arrowhead.Leader.StartPoint;
            EndPoint = arrowhead.Leader.EndPoint;
            // For an elbow leader the base class orients the arrowhead along the first segment,
            // from the start point toward the middle point.
            if(arrowhead.Leader.LeaderType == LeaderType.Elbow)
                 EndPoint = arrowhead.Leader.MiddlePoint;

            Callout callout = arrowhead.Leader.Callout;

            // Without a callout the base create is skipped, so no group is produced for this
            // arrowhead.
            if (callout == null)
                return;

            OcclusionID = callout.OcclusionGroupID;

            Color = callout.LineColor;

            
            // The setters above must run first, because the base create reads the stored points,
            // color and occlusion id when it builds the transform, material and fill.
            base.OnCreate(request);
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            this.ProcessAttach(request);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            Arrowhead arrowhead = request.DisplayNode.Object as Arrowhead;
            if (arrowhead == null)
                return;

            Callout callout = arrowhead.Leader.Callout;

            if (callout == null)
                return;

            StartPoint = arrowhead.Leader.StartPoint;
            EndPoint = arrowhead.Leader.EndPoint;
            if (arrowhead.Leader.LeaderType == LeaderType.Elbow)
                EndPoint = arrowhead.Leader.MiddlePoint;
     
            OcclusionID = callout.OcclusionGroupID;

            Color = callout.LineColor;

            // Halo settings are recomputed only when the active sheet is a ModelSheet3D; otherwise
            // the values left on this shared instance by the previous call stay in effect.
            ModelSheet3D activeSheet = callout.Document.ActiveModelSheet as ModelSheet3D;

            if (activeSheet != null)
            {
                SolidBackground defaultSolidBG = activeSheet.Background.ActiveValue as SolidBackground;

                // The halo takes its color from a SolidBackground, so it is turned off when the
                // callout has no halo or the background is not solid.
                this.Halo = callout.Halo && defaultSolidBG != null;

                if (this.Halo)
                {
                    this.HaloColor = defaultSolidBG.Color;
                    // The halo width covers the line plus the gap on both sides; line weight 1 and
                    // halo gap 2 give 1 + 2*2 = 5.
                    this.HaloGap = callout.LineWeight + callout.HaloGap * 2;  
                    this.HaloOcclusionGroupID = callout.HaloOcclusionGroupID;
                }
            }

            

            base.OnUpdate(request);
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            base.OnDelete(request);
        }

        

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            this.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            this.ProcessDirty(request);
        }

        /// <summary>
        /// The factory is created on first access and reused afterwards; because the constructor is
        /// protected, this property is how callers obtain it.
        /// </summary>
        public static ArrowheadGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new ArrowheadGraphicsFactory();

                return mInstance;
            }
        }

        private static ArrowheadGraphicsFactory mInstance;
    }
}
