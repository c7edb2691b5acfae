using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Analyses;
using Autodesk.Catalyst.Components.Display.Analyses.Identification;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Imaging;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    internal abstract class CommandAutoAnnotate : CommandForModel
    {
        #region Fields

        private const int MIN_AREA_THRESHOLD = 4; // The minimum area for a region to be annotated
        private const int MIN_HEIGHT_THRESHOLD = 3; // The minimum vertical span height for a region to be annotated

        #endregion

        #region Constructors

        public CommandAutoAnnotate(Application application) : base(application)
        {
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the indentified neighborhoods of component instances
        /// path: component instances path
        /// neighbors: component neighorhoods
        /// </summary>
        /// <param name="result"></param>
        /// <returns>Dictionary containing component instance path and its neighborhoods</returns>
        protected Dictionary<PathedObject, Neighborhoods> GetComponentNeighborhoods(IdentificationAnalysisResult result)
        {
            Dictionary<PathedObject, Neighborhoods> componentNeighborhoodsPairs = new Dictionary<PathedObject, Neighborhoods>();

            // Get instance path
            IPathedObjectUtility podUtility = Singletons.PathedObjectUtility;

            // Raster image focusing on component instances
            RasterImage identificationImage = new RasterImage(result.IdentificationMap);
            Neighborhoods neighborHoods = identificationImage.Neighborhoods;

            // Iterate through all neighborhoods and see if it corresponds to a component
            foreach (Neighborhood neighbor in neighborHoods)
            {
                // Node path found
                Color color = Color.FromArgb((int)neighbor.Color);
                TreeNode node = null;
                if (result.IdentificationKey.TryGetValue(color, out node))
                {
                    // Have to reverse the array because it contains the nodes from child to parent but we want parent to child
                    Node[] nodes = node.NodePath.ToArray();
                    // NodePath runs from child to parent; reversing gives the parent-to-child
                    // order that CreatePathForModel expects.
                    Array.Reverse(nodes);

                    // Create a path from the model to the 1st-level instance
                    PathedObject path = podUtility.CreatePathForModel(nodes);
                    // Trimming to the first-level component makes every sub-part of one instance
                    // share a single dictionary key, so all their screen regions collect under
                    // that instance.
                    path.PopToLast(typeof(ComponentDefinition), true); // Remove everything lower than 1st level component

                    // Store the component path and its neighborhoods
                    Neighborhoods componentNeighbors = null;
                    // Several colors can map to the same instance, so the neighborhood list is
                    // created on first sight and appended to afterwards.
                    if (!componentNeighborhoodsPairs.TryGetValue(path, out componentNeighbors))
                    {
                        componentNeighbors = new Neighborhoods();
                        componentNeighborhoodsPairs[path] = componentNeighbors;
                    }
                    componentNeighbors.Add(neighbor);
                }
            }

            return componentNeighborhoodsPairs;
        }

        #region Evaluator Methods

        /// <summary>
        /// Determines if the given component is in the selection set
        /// </summary>
        /// <param name="compPath"></param>
        /// <returns></returns>
        private bool InSelectionSet(PathedObject compPath)
        {
            foreach(PathedObject selection in ModelDocument.SelectionSet)
            {
                // If first part of selection equals to selection, then it is within selection set
                if (compPath.BeginsWith(selection))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if anything useful is selected
        /// </summary>
        /// <returns></returns>
        private bool SelectedSomething()
        {
            // First check: Selection set is at least 1
            if(ModelDocument.SelectionSet.Count == 0)
            {
                return false;
            }

            // Second check: Check to see if selected things are actually component instances
            bool selectedComponents = false;
            foreach(PathedObject path in ModelDocument.SelectionSet)
            {
                // Heads-up display objects do not count as a useful selection; any other selected
                // object does.
                if (!(path.Object is HeadsUpDisplay))
                {
                    if (!(path.Object is HeadsUpDisplayItem))
                    {
                        selectedComponents = true;
                    }
                }
            }

            return selectedComponents;
        }

        #endregion

        /// <summary>
        /// Gets the properties that intersect between associated entities of a callout
        /// </summary>
        /// <param name="callout">The callout</param>
        /// <returns></returns>
        protected IEnumerable<KeyValuePair<string, Property>> GetCalloutIntersectProperties(Callout callout)
        {
            PropertyComparer comparer = new PropertyComparer();

            List<PropertySet> propSets = callout.GetAssociatePropertySets();
            if (propSets == null || propSets.Count == 0)
            {
                return new List<KeyValuePair<string, Property>>();
            }
            else
            {
                // Each property set is intersected with the next using PropertyComparer, so only
                // properties common to every associated entity remain; a single set is returned as
                // is.
                return propSets.Select(propertySet => propertySet.Properties.AsEnumerable())
                    .Aggregate((a, b) => a.Intersect(b, comparer));
            }
        }

        /// <summary>
        /// Filters the component instances and see if they fit the criteria that we need
        /// This criteria is: Callout is displayed, callout is a 1st-level instance, callout is at least 4 pixels big
        /// </summary>
        /// <param name="componentToneighborhoodsPairs"></param>
        /// <returns></returns>
        protected virtual Dictionary<PathedObject, Neighborhoods> FilterComponent(Dictionary<PathedObject, Neighborhoods> componentToneighborhoodsPairs)
        {
            Dictionary<PathedObject, Neighborhoods> filteredComponentNeighborPairs = new Dictionary<PathedObject, Neighborhoods>();

            foreach (KeyValuePair<PathedObject, Neighborhoods> componentToNeighborPair in componentToneighborhoodsPairs)
            {
                // Check for 1st level instances
                PathedObject compPath = new PathedObject(componentToNeighborPair.Key);
                bool isComponentInstance = compPath.PopToLast(typeof(ComponentDefinition), true);
                // The pixel area is checked later, when the callouts are created. InSelectionSet
                // keeps only instances under a selected path.
                if(isComponentInstance && InSelectionSet(compPath))
                {
                    filteredComponentNeighborPairs.Add(componentToNeighborPair.Key, componentToNeighborPair.Value);
                }
            }
            return filteredComponentNeighborPairs;
        }

        protected virtual List<Callout> PreCreateCallouts(Dictionary<PathedObject, Neighborhoods> componentToNeiborhoodsPairs)
        {
            List<Callout> callouts = new List<Callout>();

            // Create callouts of components 
            foreach (KeyValuePair<PathedObject, Neighborhoods> componentToNeighborPair in componentToNeiborhoodsPairs)
            {
                // Get component
                PathedObject compModelPath = new PathedObject(componentToNeighborPair.Key);
                compModelPath.PopToLast(typeof(ComponentDefinition), true);

                // Find space to put callout
                long maxArea = 0;
                Neighborhood maxNeighbor = null;
                // The largest neighborhood of the instance is the most likely to have room for the
                // leader anchor; on equal areas the first one seen is kept.
                foreach (Neighborhood neighbor in componentToNeighborPair.Value)
                {
                    if (neighbor.Area > maxArea)
                    {
                        maxNeighbor = neighbor;
                        maxArea = neighbor.Area;
                    }
                }

                // Make sure the area is big enough to place the callout
                if (maxNeighbor.Area >= MIN_AREA_THRESHOLD && maxNeighbor.Spans.Count >= MIN_HEIGHT_THRESHOLD)
                {
                    // Determine the center spot of largest neighborhood
                    Rectangle bounds = maxNeighbor.Bounds;
                    // The center of the bounding box can fall outside a non-convex region, such as
                    // a ring, so it is snapped onto the region below. For example, bounds at Left
                    // 10, Top 20, Width 30, Height 8 give the point (25, 24).
                    Point neighCenter = new Point(bounds.Width/2 + maxNeighbor.Bounds.Left, maxNeighbor.Bounds.Height/2 + maxNeighbor.Bounds.Top);

                    // Clamp the point to neighborhood
                    Point clampedNeighCenter = maxNeighbor.FindClosestPointOnNeighborhood(neighCenter);

                    // This is what would need to be used if the ModelDocument is the root ModelDocument, however it isn't
                    ModelWindow modelWindow = ModelDocument.DefaultModelWindow;
                    ModelSheet3D modelView = ModelDocument.ActiveModelSheet as ModelSheet3D;

                    // Get the 3D point
                    PickList pickList = modelView.Scene.Pick(componentToNeighborPair.Key, clampedNeighCenter.X, clampedNeighCenter.Y, 1.0);
                    if(pickList != null && pickList.First != null)
                    {
                        PickItem newPoint = pickList.First.Value;
                        Point3d callout3DPos = newPoint.PointWorld;
                        
                        // Create a callout
                        Callout newCallout = new Callout(modelView.Model.ComponentDefinition, callout3DPos, callout3DPos);

                        // Set the leader arrowhead to be associated with this component
                        foreach (Leader leader in newCallout.Leaders)
                        {
                            leader.ArrowHead.SetAssociatedObject(compModelPath);
                            // Only the first leader is associated with the component.
                            break; // Only 1 leader in a callout
                        }

                        // Add to callouts
                        callouts.Add(newCallout);
                    }
                }
            }

            return callouts;
        }

        /// <summary>
        /// Hook for subclasses, called after all callouts exist and are positioned, while the
        /// document transaction is still open.
        /// </summary>
        protected virtual void AfterCreateCallouts(IEnumerable<Callout> callouts)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The layout routine that positions the callouts, supplied by each subclass.
        /// </summary>
        protected abstract LayoutAlgorithm LayoutAlgorithm { get; }

        public override string UniqueIdentifier { get { return Globals.CommandAutoAnnotate; } }
        public override bool IsSelectionUsed() { return true; }

        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled && IsEnabled();
            }
        }

        #endregion

        protected override void OnExecute()
        {
            bool selectedSomething = SelectedSomething();
            if (selectedSomething)
            {
                DoAutoAnnotate();
            }
            else
            {
                // With nothing useful selected, an interactor starts instead so the user can pick
                // components first.
                CommandForAutoAnnotateInteractor commandForAutoAnnotateInteractor = new CommandForAutoAnnotateInteractor(Application, ModelDocument, this);
                commandForAutoAnnotateInteractor.Begin();
            }

        }

        private bool IsEnabled()
        {
            if (Application.ActiveDocument != null && Application.ActiveDocument.SelectionSet.Count > 0)
            {
                foreach (PathedObject po in Application.ActiveDocument.SelectionSet)
                {
                    ComponentInstance component = po.Object as ComponentInstance;
                    if (component != null)
                    {
                        // When the model's own top instance is selected, the outcome depends on
                        // whether any of its direct children show graphics; the loop stops at this
                        // entry either way.
                        if (this.IsTopComponentInstance(component))
                        {
                            if (this.IsVisibleTopComponentInstance(component))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else if ((bool)component.GetTraitValue(ComponentInstanceTraitName.Graphics, po))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void ClearComponentSelections()
        {
            if (ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }
            PathedObjectSet compPos = new PathedObjectSet();
            foreach (PathedObject po in ModelDocument.SelectionSet)
            {
                if (po.Object is ComponentInstance)
                {
                    compPos.Add(po);
                }
            }
            // Only component instances are removed from the selection, so the new callouts added
            // below become the selection.
            ModelDocument.SelectionSet.RemoveSet(compPos);
        }

        private bool IsTopComponentInstance(ComponentInstance ci)
        {
            if (ci == null)
            {
                return false;
            }

            ModelSheet3D modelView = ModelDocument.ActiveModelSheet as ModelSheet3D;
            // This is true only for the instance that is the active 3D sheet's model itself.
            return ci == modelView.Model.ComponentInstance;
        }

        private bool IsVisibleTopComponentInstance(ComponentInstance ci)
        {
            if (!IsTopComponentInstance(ci))
            {
                return false;
            }

            if (ci == null)
            {
                return false;
            }

            foreach (ComponentInstance childCi in ci.Child.ReferencedComponentInstances)
            {
                if ((bool)childCi.GetTraitValue(ComponentInstanceTraitName.Graphics, null))
                {
                    return true;
                }
            }

            return false;
        }

        internal void DoAutoAnnotate()
        {
            // Make sure something useful is selected
            bool selectedSomething = SelectedSomething();
            if (!selectedSomething)
            {
                return;
            }

            //get the neighborhoods of the displayed components for the current document
            IdentificationAnalysisRequest analysisRequest = new IdentificationAnalysisRequest();

            Analyses analyses = ModelDocument.ActiveModelSheet.Scene.Analyses;
            analyses.Requests.Add(analysisRequest);

            Application.ActiveDocument.DefaultWindow.RunAnalyses();

            AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(ModelDocument);
            busyCursor.Start();

            // When this command runs inside an outer multi-transaction, drawing suspension and the
            // document transaction are left to the caller; only a top-level run suspends drawing
            // and opens and closes its own transaction.
            bool isTopLevelTransaction = !Application.TransactionManager.IsMultiTransaction();
            if (isTopLevelTransaction)
            {
                ModelDocument.DrawSuspend();
            }

            // The request is removed right after RunAnalyses so it does not run again on later
            // redraws; its Result stays readable after removal.
            analyses.Requests.Remove(analysisRequest);

            IdentificationAnalysisResult result = analysisRequest.Result as IdentificationAnalysisResult;

            if (result != null)
            {
                // Get all of the identification neighborhoods for component instances
                Dictionary<PathedObject, Neighborhoods> componentNeighbors = this.GetComponentNeighborhoods(result);

                // Sanity check
                if (componentNeighbors != null)
                {
                    // Add the component instances to be annotated
                    IllustrationDocument doc = ModelDocument as IllustrationDocument;
                    if(isTopLevelTransaction)
                    {
                        doc.BeginTransaction(this, true);
                    }

                    // Filter it down to the onscreen components neighborhoods
                    Dictionary<PathedObject, Neighborhoods> filteredCompNeighbors = FilterComponent(componentNeighbors);

                    // Variables to track and keep track of our created callouts
                    List<Callout> createdCallouts = new List<Callout>();

                    // Variables to track locations of neighborhoods for anchor points
                    List<Point3d> anchorLocations = new List<Point3d>();
                    List<Size> calloutSizes = new List<Size>();
                    // If the style is not found, callouts keep their construction-time style.
                    IStyleHandle styleHandle = doc.StyleManager.GetStyleHandleById(typeof(Callout), "C3EA0295-1D0E-0013-BFF3-9102438EDC45");

                    // Create the pre-callouts
                    createdCallouts = PreCreateCallouts(filteredCompNeighbors);

                    // Determine the anchor positions and callouts sizes
                    foreach (Callout callout in createdCallouts)
                    {
                        calloutSizes.Add(callout.CircumscribedBoundingBox);
                        anchorLocations.Add(callout.Leaders.PrimaryLeader.StartPoint);

                        // Set the style handle of a created callout to the default
                        if (styleHandle != null)
                        {
                            callout.SetStyleHandle(styleHandle);
                        }
                    }

                    // Layout the annotations
                    LayoutAlgorithm layoutAlgo = LayoutAlgorithm;
                    layoutAlgo.Init(anchorLocations, calloutSizes);

                    //Start layout
                    layoutAlgo.Run();

                    for (int i = 0; i < layoutAlgo.TargetPositions.Count; ++i)
                    {
                        // TargetAnchorIndexes maps each laid-out slot back to the callout it
                        // belongs to, so callouts are placed by index rather than in list order;
                        // the index order matches anchorLocations and calloutSizes because all
                        // three lists were filled in the same loop.
                        createdCallouts[layoutAlgo.TargetAnchorIndexes[i]].Position = layoutAlgo.TargetPositions[i];
                    }

                    // Clear component selections
                    ClearComponentSelections();

                    // Add the generated callouts to the annotations in the current sheet
                    foreach (Callout callout in createdCallouts)
                    {
                        // Get the current sheet
                        ModelSheet3D currentSheet = ModelDocument.ActiveModelSheet as ModelSheet3D;

                        // Set the default name
                        callout.DisplayName = DefaultNameGenerator.GetDefaultName(currentSheet.Model.ComponentDefinition.Annotations, Callout.DEFAULT_NAME);

                        // Add to sheet
                        TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(this.Application.TransactionManager, currentSheet.Model.ComponentDefinition.Annotations, callout);
                        // The callout is added to the annotations and the selection before its
                        // transaction starts and commits, so the creation is recorded in the open
                        // document transaction and undoes with it.
                        currentSheet.Model.ComponentDefinition.Annotations.Add(callout);
                        ModelDocument.SelectionSet.Add(AnnotationUtility.BuildPathedObject(callout));
                        Application.TransactionManager.StartTransaction(ModelDocument, transaction);
                        transaction.Commit();
                    }

                    // After creation of callouts
                    AfterCreateCallouts(createdCallouts);

                    if (isTopLevelTransaction)
                    {
                        doc.EndTransaction(); 
                    }
                }
            }
            // DrawResume runs even when the analysis gave no result, so every DrawSuspend above is
            // matched.
            if (isTopLevelTransaction)
            {
                ModelDocument.DrawResume(true);
            }
            busyCursor.Stop();
        }

    }
}
