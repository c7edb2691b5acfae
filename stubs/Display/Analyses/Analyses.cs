// Stand-in for the renderer: image analyses of a scene, asked for by requests that a window runs
// when it draws. Nothing is drawn, so a request keeps no result unless one is given to it.

using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;

namespace Autodesk.Catalyst.Components.Display.Analyses
{
    public abstract class AnalysisRequest
    {
        public object Result { get; set; }
    }

    /// <summary>
    /// The analyses to run with the next draw of a scene.
    /// </summary>
    public class Analyses
    {
        private readonly List<AnalysisRequest> mRequests = new List<AnalysisRequest>();

        public List<AnalysisRequest> Requests
        {
            get { return mRequests; }
        }
    }
}

namespace Autodesk.Catalyst.Components.Display.Analyses.Identification
{
    /// <summary>
    /// Asks for an image in which each drawn node has a colour of its own.
    /// </summary>
    public class IdentificationAnalysisRequest : AnalysisRequest
    {
    }

    public class IdentificationAnalysisResult
    {
        public IdentificationAnalysisResult(Bitmap identificationMap, Dictionary<Color, TreeNode> identificationKey)
        {
            IdentificationMap = identificationMap;
            IdentificationKey = identificationKey;
        }

        /// <summary>
        /// The image, one colour per node.
        /// </summary>
        public Bitmap IdentificationMap { get; private set; }

        /// <summary>
        /// The node drawn in each colour.
        /// </summary>
        public Dictionary<Color, TreeNode> IdentificationKey { get; private set; }
    }
}
