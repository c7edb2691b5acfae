/*
 * Attaches a detail-view-mask manipulator to the active document while a highlight adorner over a
 * detail view's visible window is active. The constructor builds at most one manipulator from the
 * adorned object and disables it when the requested style is Selected. OnBegin registers the
 * stored manipulators with the active document's manipulator list. OnEnd removes them again, so
 * they stay registered between those two calls.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Adorners
{
    public class DetailViewMaskAdorner : HighlightAdorner
    {
        private PathedObject mAdornedObject;
        /// <summary>
        /// Manipulators owned by this adorner, filled once in the constructor; it holds zero or one
        /// entry, because only a DetailViewVisibleWindow yields a manipulator.
        /// </summary>
        private List<Manipulator> mManipulators;
        /// <summary>
        /// Style the caller asked for, kept separately because the base is always given the
        /// standard style; it only decides whether the manipulator may operate.
        /// </summary>
        private HighlightAdornerStyles mHighlightStyle;

        public DetailViewMaskAdorner(PathedObject adornedObject, Application application, HighlightAdornerStyles hightlightStyle) :
            base(adornedObject, HighlightAdornerStyles.Standard)
        {
            // Must be assigned before AddManipulator runs, because that call reads it to decide
            // whether to disable the new manipulator.
            mHighlightStyle = hightlightStyle;
            mAdornedObject = adornedObject;
            mManipulators = new List<Manipulator>();
            AddManipulator(mAdornedObject.Object, application);
        }
        
        //************************************
        // Methods (Private)
        //************************************
        private bool HasManipulator()
        {
            if (mManipulators.Count >= 0)
                return true;
            return false;
        }

        private void AddManipulator(object hoverObj, Application application)
        {
            if (hoverObj is DetailViewVisibleWindow)
            {
                // The manipulator acts on the window's DetailViewMask, not on the window object
                // itself.
                ManipulatorForDetailViewMask detailViewMaskManipulator = new ManipulatorForDetailViewMask((hoverObj as
                    DetailViewVisibleWindow).DetailViewMask);
                if (mHighlightStyle == HighlightAdornerStyles.Selected)
                {
                    // Under the Selected style the manipulator is still created and registered,
                    // but it is marked as unable to operate.
                    detailViewMaskManipulator.CanOperate = false;
                }
                mManipulators.Add(detailViewMaskManipulator);
            }
        }

        private void AddManipulator()
        {
            if (mManipulators.Count > 0)
            {
                foreach (Manipulator manipulator in mManipulators)
                {
                    // The Contains check keeps a repeated OnBegin from registering the same
                    // manipulator twice in the active document's list.
                    if (!Application.ApplicationInstance.ActiveDocument.Manipulators.Contains(manipulator))
                    {
                        Application.ApplicationInstance.ActiveDocument.Manipulators.AddManipulator(manipulator);
                    }
                }
            }
        }

        internal void RemoveManipulator()
        {
            if (mManipulators.Count > 0)
            {
                foreach (Manipulator manipulator in mManipulators)
                {
                    // Only manipulators still present are removed, so calling this again after
                    // they were removed, or when there are none, does nothing.
                    if (Application.ApplicationInstance.ActiveDocument.Manipulators.Contains(manipulator))
                    {
                        Application.ApplicationInstance.ActiveDocument.Manipulators.RemoveManipulator(manipulator);
                    }
                }
            }
        }

        //************************************
        // Overridden Methods (Protected)
        //************************************
        protected override void OnBegin(global::Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            AddManipulator();
        }

        protected override void OnEnd(global::Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            RemoveManipulator();
        }
    }
}
