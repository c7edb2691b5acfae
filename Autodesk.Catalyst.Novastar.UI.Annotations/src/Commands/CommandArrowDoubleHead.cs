using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// This class supports the Double Headed Command .
    /// </summary>
    internal class CommandArrowDoubleHead : CommandForModel
    {
        /// <summary>
        /// Tri-state selection summary: true or false when every selected arrow agrees, null when
        /// they differ. OnExecute toggles from this value.
        /// </summary>
        private bool? mArrowDoubleHeaded = false;

        /// <summary>
        /// Initializes a new instance of the CommandArrowDoubleHead class.
        /// </summary>
        /// <param name="application"> The Application instance </param>
        public CommandArrowDoubleHead(Application application)
            : base(application)
        {
            UserName = Properties.Resources.ArrowDoubleHeaded;
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandArrowDoubleHead;
            }
        }

        /// <summary>
        /// Determines whether specified command uses selection as context input.
        /// </summary>
        /// <returns>"true" for commands that use selection. "false" otherwise. </returns>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Indicates if a command is exclusive or not. For example, Selection commands are exclusive; Zoom commands are not exclusive.
        /// </summary>
        /// <returns>"true" if selection commands; "false" if Zoom commands.</returns>
        public override bool IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// This method is used to update the check boxes on the radial wheel.
        /// </summary>
        public override void OnUpdateUI()
        {
            // Clearing the commands before update as OnUpdateUI is called multiple
            // times by the framework.
            base.OnUpdateUI();

            // Reset on every UI update so the state reflects only the current selection. An empty
            // selection leaves it false.
            bool firstarrow = true;
            mArrowDoubleHeaded = false;
            if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }
            
            foreach (var pathedObject in ModelDocument.SelectionSet)
            {
                Arrow arrow = pathedObject.Object as Arrow;
                if (arrow != null)
                {
                    // The first arrow found sets the reference value. Non-arrow objects in the
                    // selection are ignored.
                    if (firstarrow)
                    {
                        mArrowDoubleHeaded = arrow.DoubleHeaded;
                        firstarrow = false;
                    }
                    else if (mArrowDoubleHeaded != arrow.DoubleHeaded)
                    {
                        // Mixed selection: any disagreement makes the state indeterminate, and
                        // scanning further cannot change that.
                        mArrowDoubleHeaded = null;
                        break;
                    }
                }                
            }           
            // Checked is nullable, so a mixed selection shows as indeterminate on the radial
            // wheel.
            Checked = mArrowDoubleHeaded;
        }

        protected override void OnExecute()
        {
            if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
            {
                return;
            }

            IllustrationDocument docIllustration = Application.ActiveDocument as IllustrationDocument;

            // Toggle the shared state. A mixed (null) selection becomes false, so every arrow is
            // made single headed.
            if (mArrowDoubleHeaded.HasValue)
            {
                mArrowDoubleHeaded = !mArrowDoubleHeaded;
            }
            else
            {
                mArrowDoubleHeaded = false;
            }
            
            // All arrow edits go into one transaction so a single undo reverts the whole
            // selection.
            docIllustration.BeginTransaction(this, true);          
            
            AnimatedBusyCursor animatedCursor = new AnimatedBusyCursor(ModelDocument);
            animatedCursor.Start();

            // Drawing is suspended while arrows change and resumed once after the loop, avoiding a
            // redraw per arrow.
            ModelDocument.DrawSuspend();

            foreach (var pathedObject in ModelDocument.SelectionSet)
            {
                Arrow arrow = pathedObject.Object as Arrow;
                if (arrow != null)
                {
                    // update arrow if needed
                    bool changed = (arrow.DoubleHeaded != DoubleHeaded());
                    // Arrows already in the target state are left alone, so their size and
                    // transition point are not shifted twice.
                    if (changed)
                    {
                        arrow.DoubleHeaded = DoubleHeaded();

                        SizeF boxSize = arrow.BoundingBox;

                        if (arrow is LinearArrow)
                        {
                            var linearArrow = arrow as LinearArrow;
                            Point2d shaftTransitionPt = linearArrow.ShaftTransitionPoint;
                            double dAbsValue = System.Math.Abs(shaftTransitionPt.x);
                            float fAbsSizeX = System.Math.Abs(boxSize.Width);
                            // Distance from the transition point to the box half-width. For
                            // example, width 10 with transition x 2 gives 5 - 2 = 3.
                            float fDeltaValue = fAbsSizeX / 2.0f - (float)dAbsValue;

                            // Calculate the first point: 
                            // Extend bounding css  if from single head to double
                            // Shrink the css if from double to single
                            float fValue = 0.0f;
                            if (DoubleHeaded())
                            {
                                // With width 10 and delta 3, the new width is 13 when switching to
                                // double headed and 7 when switching to single headed.
                                fValue = fAbsSizeX + fDeltaValue;
                            }
                            else
                            {
                                fValue = fAbsSizeX - fDeltaValue;
                            }

                            // Provide support left arrow
                            if (boxSize.Width < 0)
                            {
                                fValue = -fValue;
                            }

                            // Update the bounding box of arrow
                            SizeF newSize = new SizeF(fValue, boxSize.Height);
                            arrow.BoundingBox = newSize;

                            // Calculate the second point                          

                            // Background: The end point of 'CSS' shaft is always locked at the 
                            // end of shaft as shown below marked with 'shaft end'
                            // -------------------->
                            // *                  *
                            // *                  *
                            // -------------------->
                            // (shaft end)

                            // Task: Keep the unit vector of transition point by adjusting it. 
                            // In other words, we increase/decrease the ratio of transition point to bounding box.
                            // Calculated by pressing radial menu

                            //We need adjust the shift point(transition point). 

                            //  *<-shft point     *
                            // /|-------------------
                            //  |
                            //  |
                            //  * <-'x'
                            //
                            // The calculation is related to unit image, for example,
                            // single head         *<-shft point     ->*
                            //                    /|-------------------
                            //                    |
                            //                    | 
                            //                    * <-'x'
                            // -0.5 ------------ 0.0 ------------ 0.5
                            // double head  <-1.0  ^             ->1.0
                            //                  translate
                            // 'x' value: a constant between 0.5 and -0.5, old value in xml file.

                            //First calculate the old vector
                            Point2d oldShaftTranStart = new Point2d(-boxSize.Width / 2.0f, 0);
                            // Only x is used, so the adjustment assumes a horizontal arrow.
                            Point2d oldShaftTranEnd = new Point2d(shaftTransitionPt.x, 0); // Does not support vertical
                            Vector2d oldTranVector = oldShaftTranEnd - oldShaftTranStart;

                            // The new shaft start is the left edge of the resized box, so the old
                            // offset from the edge can be carried over.
                            Point2d newShaftTranStart = new Point2d(-fValue / 2.0f, 0);

                            //Adjust the vector
                            if (boxSize.Width * fValue < 0)
                            {
                                // Left and right direction
                                oldTranVector *= -1;
                            }

                            //Calculate the new transition point
                            Point2d newTransitionPt = newShaftTranStart + oldTranVector;
                            // Only x moves. The transition point keeps its original y.
                            newTransitionPt.y = shaftTransitionPt.y;
                            linearArrow.ShaftTransitionPoint = newTransitionPt;
                        }
                    }
                }
            }
            // Resume drawing before ending the transaction so the final state is drawn once.
            ModelDocument.DrawResume(true);

            docIllustration.EndTransaction();
            animatedCursor.Stop();
        }

        private bool DoubleHeaded()
        {
            if (mArrowDoubleHeaded == null)
            {
                // Null (mixed) is treated as single headed, matching the toggle in OnExecute.
                return false;
            }
            return (bool)mArrowDoubleHeaded;
        }
    }
}
