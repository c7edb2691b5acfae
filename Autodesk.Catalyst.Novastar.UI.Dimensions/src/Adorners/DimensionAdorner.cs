/*
 * Highlights a dimension or one of its parts. The constructor builds manipulators that depend on
 * which part was picked: a witness line, the whole dimension, the dimension line, or the text. It
 * then points the highlight at the enclosing AnnotativeDimension path. When the adorner begins, it
 * subscribes to dimension visibility changes and registers its manipulators with the active
 * document. When it ends, it unsubscribes and unregisters them. Visibility events add or remove
 * the manipulators for this adorner's own dimension while the adorner is active. In Highlight
 * (hover) style, every manipulator is created with CanOperate set to false.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Manipulators;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Adorners
{
    /// <summary>
    /// Represents an Adorner that draws a line over the Dimension
    /// </summary>
    public class DimensionAdorner : HighlightAdorner
    {
        /// <summary>
        /// mHighlightStyle must be stored before AddManipulator runs, because each Add* helper
        /// reads it to decide whether the new manipulator can operate.
        /// </summary>
        public DimensionAdorner(PathedObject adornedObject,HighlightAdornerStyles hightlightStyle):
            base(adornedObject, hightlightStyle)
        {
            mAdornedObj = adornedObject;
            mHighlightStyle = hightlightStyle;
            mManipulators = new List<Manipulator>();
            // Manipulators are chosen from the object as picked, before AdornedObject is changed
            // to the dimension path below.
            AddManipulator(adornedObject);
            // The adorned object becomes a PathedObject built from the picked one and popped to
            // its last AnnotativeDimension. If the path has no dimension, it is left where it was.
            AdornedObject = GetDimensionAdornedObject(adornedObject);
        }

        #region private
        /// <summary>
        /// The object is tested as a witness line, then a dimension, then a dimension line, then a
        /// text block. The first match adds its manipulators and returns. Any other object type
        /// gets no manipulators.
        /// </summary>
        private void AddManipulator(PathedObject adornedObj)
        {
            // witness line select
            WitnessLine witnessLine = adornedObj.Object as WitnessLine;
            if(witnessLine!=null)
            {
                AddWitnessLineManipulator(witnessLine);
                return;
            }

            // dimension select
            AnnotativeDimension dimension = adornedObj.Object as AnnotativeDimension;
            if(dimension != null)
            {
                // A whole dimension gets a dimension-line manipulator. A LinearDimension also gets
                // an anchor-point manipulator.
                AddDimensionLineManipulator(dimension.DimensionLine);
                LinearDimension linearDimension = dimension as LinearDimension;
                if (linearDimension != null)
                {
                    AddAnchorPointManipulator(linearDimension);
                }
                
                return;
            }

            // dimension line select
            DimensionLine dimensionLine = adornedObj.Object as DimensionLine;
            if(dimensionLine!=null)
            {
                AddDimensionLineManipulator(dimensionLine);
                // A dimension line is handled like its owning dimension: the line itself, plus
                // anchor points when that dimension is linear.
                LinearDimension linearDimension = dimensionLine.Dimension as LinearDimension;
                if(linearDimension!=null)
                {
                    AddAnchorPointManipulator(linearDimension);
                }
                
                return;
            }

            // dimension text
            TextBlock textBlock = adornedObj.Object as TextBlock;
            if(textBlock!=null)
            {
                PathedObject tempObj = new PathedObject(adornedObj);
                // Text gets manipulators only when its path contains an AnnotativeDimension. The
                // popping is done on a separate PathedObject built from adornedObj.
                if (tempObj.PopToLast(typeof(AnnotativeDimension), true))
                {
                    AnnotativeDimension dim = tempObj.Object as AnnotativeDimension;

                    ManipulatorForDimensionText tempManipulator = new ManipulatorForDimensionText(dim);
                    if (mHighlightStyle == HighlightAdornerStyles.Highlight)
                        // Do nothing while mouse hover
                    {
                        tempManipulator.CanOperate = false;
                    }
                    mManipulators.Add(tempManipulator);

                    // Add anchorlineMainpulator while mouse hover
                    if (dim is LinearDimension)
                    {
                        AddAnchorPointManipulator((dim as LinearDimension));
                    }
                }
            }
        }

        private void AddDimensionLineManipulator(DimensionLine dimensionLine)
        {
            // A dimension without a dimension line adds nothing here.
            if (dimensionLine == null)
                return;

            ManipulatorForDimensionLine tempManipulator = new ManipulatorForDimensionLine(dimensionLine);
            if (mHighlightStyle == HighlightAdornerStyles.Highlight)
            {
                tempManipulator.CanOperate = false;
            }
            mManipulators.Add(tempManipulator);
        }

        private void AddAnchorPointManipulator(LinearDimension linearDimension)
        {
            if (linearDimension == null)
                return;

            ManipulatorForAnchorPoint tempManipulator = new ManipulatorForAnchorPoint(linearDimension);
            if(mHighlightStyle == HighlightAdornerStyles.Highlight)
            // Do nothing while mouse hover
            {
                tempManipulator.CanOperate = false;
            }
            mManipulators.Add(tempManipulator);
        }

        private void AddWitnessLineManipulator(WitnessLine witnessLine)
        {
            if (witnessLine == null)
                return;

            Manipulator tempManipulator = new ManipulatorForWitnessLine(witnessLine);
            if (mHighlightStyle == HighlightAdornerStyles.Highlight)
            // Do nothing while mouse hover
            {
                (tempManipulator as ManipulatorForWitnessLine).CanOperate = false;
            }
            mManipulators.Add(tempManipulator);
        }

        /// <summary>
        /// Registers each manipulator with the active document of the dimension's application,
        /// skipping any already there. This makes the repeated calls from OnBegin and visibility
        /// events harmless. Nothing is registered while the dimension is hidden or when no
        /// dimension can be resolved.
        /// </summary>
        private void AddManipulator()
        {
            AnnotativeDimension dimension = GetDimension();
            if (dimension == null)
                return;

            if (mManipulators.Count > 0 && dimension != null && dimension.Visibility)
            {
                foreach (Manipulator manipulator in mManipulators)
                {
                    if (!(dimension.Application.ActiveDocument.Manipulators.Contains(manipulator)))
                        dimension.Application.ActiveDocument.Manipulators.AddManipulator(manipulator);
                }
            }
        }

        /// <summary>
        /// Unregisters only the manipulators the document still holds. mManipulators keeps them, so
        /// a later AddManipulator call can register the same instances again.
        /// </summary>
        internal void RemoveManipulator()
        {
            AnnotativeDimension dimension = GetDimension();
            if (dimension == null)
                return;

            if (mManipulators.Count > 0)
            {
                foreach (Manipulator manipulator in mManipulators)
                {
                    // Clear Document's manipulators, but not Adorner
                    if (dimension.Application.ActiveDocument.Manipulators.Contains(manipulator))
                        dimension.Application.ActiveDocument.Manipulators.RemoveManipulator(manipulator);
                }
            }
        }

        /// <summary>
        /// Resolves the adorned dimension from the originally picked object: the dimension itself,
        /// the owner of a witness line or dimension line, or else the last AnnotativeDimension in
        /// the path. Returns null when none is found.
        /// </summary>
        private AnnotativeDimension GetDimension()
        {
            AnnotativeDimension dimension = mAdornedObj.Object as AnnotativeDimension;
            if (dimension != null)
                return dimension;

            WitnessLine witnessLine = mAdornedObj.Object as WitnessLine;
            if (witnessLine != null)
                return witnessLine.Dimension;

            DimensionLine dimensionLine = mAdornedObj.Object as DimensionLine;
            if (dimensionLine != null)
                return dimensionLine.Dimension;

            PathedObject overrideObj = new PathedObject(mAdornedObj);
            if(overrideObj.PopToLast(typeof(AnnotativeDimension),true))
            {
                return overrideObj.Object as AnnotativeDimension;
            }
            return null;
        }

        private PathedObject GetDimensionAdornedObject(PathedObject pathedObj)
        {
            PathedObject tempPathObj = new PathedObject(pathedObj);
            AnnotativeDimension dimension = tempPathObj.Object as AnnotativeDimension;
            if (dimension == null)
            {
                if (tempPathObj.PopToLast(typeof(AnnotativeDimension), true))
                {
                    dimension = tempPathObj.Object as AnnotativeDimension;
                }
            }
            return tempPathObj;
        }
        #endregion
        #region override

        /// <summary>
        /// If no DimensionEvents is registered under this name, there is no visibility tracking,
        /// but the manipulators are still registered.
        /// </summary>
        protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            DimensionEvents dimensionEvents = adorners.Application.EventManager["Catalyst-Events-Dimension"] as DimensionEvents;
            if (dimensionEvents != null)
                dimensionEvents.OnVisibilityChanged += Events_OnVisibilityChanged;
            // Make sure UI status is correct
            AddManipulator();
            base.OnBegin(adorners);
        }

        /// <summary>
        /// Mirrors OnBegin: it detaches the handler and then pulls the manipulators out of the
        /// document before the base ends.
        /// </summary>
        protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            DimensionEvents dimensionEvents = adorners.Application.EventManager["Catalyst-Events-Dimension"] as DimensionEvents;
            if (dimensionEvents != null)
                dimensionEvents.OnVisibilityChanged -= Events_OnVisibilityChanged;
            RemoveManipulator();
            
            base.OnEnd(adorners);
        }
        
        #endregion
        #region event method

        /// <summary>
        /// Events for any other dimension are ignored, by reference comparison with the dimension
        /// this adorner resolves.
        /// </summary>
        void Events_OnVisibilityChanged(DimensionEventContexts context)
        {
            if (context.Dimension != GetDimension())
                return;
            if (context.Dimension.Visibility)
                AddManipulator();
            else
                RemoveManipulator();
        }

        #endregion
        #region
        /// <summary>
        /// Filled once in the constructor and reused for every register and unregister cycle.
        /// </summary>
        List<Manipulator> mManipulators;
        PathedObject mAdornedObj;
        HighlightAdornerStyles mHighlightStyle;
        #endregion
    }
}
