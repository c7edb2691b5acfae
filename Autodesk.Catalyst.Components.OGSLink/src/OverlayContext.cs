/*
 * Holds the native pointers an overlay pass works with: the device target it was built for, plus
 * an optional override stage, agent set, render context and retained target, with a byte for the
 * lowest changed layer. Only the target is fixed at construction; setters fill in the rest later.
 * Copies of the struct hold separate pointer values, so setting a property on a copy leaves the
 * original unchanged.
 */
using OGSDevices = OGS.Devices;
using OGSGraphics = OGS.Graphics;

namespace Autodesk.Catalyst.Components.OGSLink
{
    // The OverlayContext contains pointers to native OGS
    // structures/types and is blittable.
    internal struct OverlayContext
    {
        unsafe private OGSDevices::ATarget* _pTarget;
        unsafe private OGSGraphics::IStage* _pOverrideStage;
        unsafe private AgentSet* _pAgents;
        unsafe private Components.OGSLink.RenderContext* _pRenderContext;
        unsafe private OGSDevices::ATarget* _pRetainedTarget;
        private byte _lowestChangedLayer;

        /// <summary>
        /// The this() call zeroes every field first, so the retained target starts null and the
        /// lowest changed layer starts at 0.
        /// </summary>
        unsafe public OverlayContext(OGSDevices::ATarget* target)
            : this()
        {
            this._pTarget = target;
            this._pOverrideStage = null;
            this._pAgents = null;
            this._pRenderContext = null;
        }

        /// <summary>
        /// Read-only, so only the constructor sets the target.
        /// </summary>
        unsafe public OGSDevices::ATarget* Target
        {
            get { return _pTarget; }
        }

        unsafe public OGSGraphics::IStage* OverrideStage
        {
            get { return _pOverrideStage; }
            set { _pOverrideStage = value; }
        }

        unsafe public AgentSet* Agents
        {
            get { return _pAgents; }
            set { _pAgents = value; }
        }

        unsafe public Components.OGSLink.RenderContext* RenderContext
        {
            get { return _pRenderContext; }
            set { _pRenderContext = value; }
        }

        unsafe public OGSDevices::ATarget* RetainedTarget
        {
            get { return _pRetainedTarget; }
            set { _pRetainedTarget = value; }
        }

        public byte LowestChangedLayer
        {
            get { return _lowestChangedLayer; }
            set { _lowestChangedLayer = value; }
        }
    }
}
