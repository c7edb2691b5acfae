/*
 * Binds a pathed component instance to a native publish node. It keeps native vectors of
 * visibility, transform and material frames, plus a list of interpolated transforms for each start
 * frame. GetTraitOwner chooses whether trait values come from the instance or from its occurrence.
 * Dispose(true) releases the native vectors through ReleaseNativeResources.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    using System;
    using Autodesk.Catalyst.Components.Core.Utility;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Model.Objects;

    public partial class ComponentInstanceEntry : IDisposable
    {
        public PathedObject PathedObject;
        public unsafe firefly_publish.CNode* Node;
        private unsafe std.vector<ptr_ref<firefly.COccluderFrame> >* mVisibilityFrames;
        private unsafe std.vector<ptr_ref<firefly.CStaticTransformFrame> >* mTransformFrames;
        private unsafe std.vector<ptr_ref<firefly.CMaterialFrame> >* mMaterialFrames;
        private Dictionary<int, List<InterpolationData>> mInterpolatedTransforms;

        /// <summary>
        /// Appends (param, transform) to the list for startFrameIndex and creates that list on
        /// first use. It skips the append when the list's last entry already has a param equal
        /// within the default tolerance. Only the last entry is compared: params 0.25, 0.25 keep
        /// one entry, but 0.25, 0.5, 0.25 keep three.
        /// </summary>
        public void AddInterpolatedFrame(int startFrameIndex, double param, Matrix3d transform)
        {
            List<InterpolationData> list = null;
            if (((this.mInterpolatedTransforms.TryGetValue(startFrameIndex, out list) && (list != null)) && (list.Count > 0)) && Tol.defaultTol.isEqual(list[list.Count - 1].Param, param))
            {
            }
            else
            {
                if (list == null)
                {
                    list = new List<InterpolationData>();
                    this.mInterpolatedTransforms.Add(startFrameIndex, list);
                }
                list.Add(new InterpolationData(param, transform));
            }
        }

        /// <summary>
        /// Prefers the occurrence the occurrence manager finds for this entry's path and falls back
        /// to the one from the embedded document. If neither yields a ComponentInstanceOccurrence,
        /// it returns the plain instance. The as casts turn any other result type into that
        /// fallback.
        /// </summary>
        private ITraitOwner GetTraitOwner(ComponentInstance componentInstance)
        {
            ITraitOwner traitOwner = componentInstance;
            ComponentInstanceOccurrence componentInstanceOccurrence = null;
            IComponentInstanceOccurrenceManager cIOccurrenceManager = ComponentInstanceOccurrence.GetComponentInstanceOccurrenceManager(this.PathedObject);
            if (cIOccurrenceManager != null)
            {
                componentInstanceOccurrence = cIOccurrenceManager.FindOccurrence(this.PathedObject) as ComponentInstanceOccurrence;
            }
            if (componentInstanceOccurrence == null)
            {
                componentInstanceOccurrence = ((ComponentInstance.GetCIOFromEmbedDoc(this.PathedObject, true) as ComponentInstanceOccurrence));
                if (componentInstanceOccurrence == null)
                {
                    return traitOwner;
                }
            }
            traitOwner = componentInstanceOccurrence;
            return traitOwner;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNativeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
