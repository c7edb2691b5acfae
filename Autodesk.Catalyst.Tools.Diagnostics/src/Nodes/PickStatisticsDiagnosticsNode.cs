/*
 * Measures picking speed by firing a grid of synthetic mouse picks at the document's default
 * window and showing the totals as child nodes. GetOperations offers Start or Stop depending on
 * mContinueCalculating. Start sets the flag and runs the whole measurement synchronously, pumping
 * window messages between picks so that Stop can clear the flag and end the loop early. The loop
 * and the overlay's draw handler share mPickPoints and mPickPoint, so the overlay marks the point
 * being picked. When the loop ends, the flag is cleared and the placeholder child is replaced by
 * the results.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    /// <summary>
    /// Track Pick statistics.
    /// </summary>
    public class PickStatisticsDiagnosticsNode : DiagnosticsNode
    {
        /// <summary>
        /// True only while a measurement runs; it chooses which operation GetOperations offers and
        /// is the loop's stop condition.
        /// </summary>
        private bool mContinueCalculating = false;
        private System.Drawing.Point[] mPickPoints = null;
        private int mPickPoint = 0;

        /// <summary>
        /// Constructor, the name of the statistic.
        /// </summary>
        public PickStatisticsDiagnosticsNode()
            : base("OnQualify Statistics")
        {
            
        }

        private void UpdateStatistics(TimeSpan elapsedTime, int picks, int pickHits)
        {
            Nodes.Clear();

            // Converts picks per millisecond to picks per second: 256 picks over 512 ms gives 0.5
            // * 1000 = 500. With zero elapsed time the double division yields infinity, or NaN if
            // no pick ran.
            double pickRate = ((double)picks)/((double)elapsedTime.TotalMilliseconds)*1000;

            DiagnosticsNode dspTime = new DiagnosticsNode("Time (ms): " + elapsedTime.TotalMilliseconds);
            DiagnosticsNode dspPicks = new DiagnosticsNode("Picks: " + picks);
            DiagnosticsNode dspHits = new DiagnosticsNode("OnQualify Hits: " + pickHits);
            DiagnosticsNode dspPicksSec = new DiagnosticsNode("Picks / Second: " + pickRate);

            Nodes.Add(dspTime);
            Nodes.Add(dspPicks);
            Nodes.Add(dspHits);
            Nodes.Add(dspPicksSec);

            Expand();            
        }

        /// <summary>
        /// Callback to calculate the statistics.
        /// </summary>
        public void OnOperationCalculateThread()
        {
            // Replaces any earlier results with a single placeholder while the run is in progress.
            Nodes.Clear();

            DiagnosticsNode node = new DiagnosticsNode(Properties.Resources.MessageCalculating);
            Nodes.Add(node);

            Expand();

            ModelDocument document = ModelDocument;
            System.Drawing.Size size = document.MDIChild.ClientWindowSize;
            mPickPoints = new System.Drawing.Point[16*16];
            for (int x = 0; x < 16; x++)
            {
                // Integer division spreads 16 columns over the client width: a width of 801 gives
                // a step of 800 / 15 = 53, so x runs 0, 53, ..., 795. A width below 16 gives a
                // step of 0, which puts every column at x = 0. Rows use the same rule on the
                // height.
                int nwidth = (size.Width - 1)/15;
                int px = x*nwidth;
                for (int y = 0; y < 16; y++)
                {
                    int nheight = (size.Height - 1) / 15;
                    int py = y*nheight;

                    mPickPoints[16*x + y] = new Point(px, py);
                }    
            }

            TimeSpan timeSpan = new TimeSpan();

            int totalPicks = 0;
            int totalHits = 0;

            // The overlay draws through overlay_OnDraw, which reads mPickPoints, so the array must
            // be filled before Show.
            UI.Overlay ov = new UI.Overlay(document);
            ov.OnDraw += new UI.OverlayDrawEvent(overlay_OnDraw);
            ov.Show();
            mPickPoint = 0;
            while ((mPickPoint < mPickPoints.Length) && (mContinueCalculating))
            {
                ov.Refresh();
                // Pumping messages here and after the pick keeps the UI responsive and lets
                // OnOperationCalculationStop run, which clears the flag checked by the loop
                // condition.
                System.Windows.Forms.Application.DoEvents();

                Point point = mPickPoints[mPickPoint];
                // Builds a buttonless, zero-click mouse event at the grid point to feed the
                // selection logic.
                MouseEventArgs args = new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0);
                Components.Framework.Events.MouseEventContext context = new Components.Framework.Events.MouseEventContext(document.Application, this, args);

                // Only the Select call is timed, so the overlay refresh and the message pumping
                // are left out of the total.
                DateTime start = DateTime.Now;
                Selection selection = null;
                selection = document.Application.EventManager.SelectionEvents.Select(document.DefaultWindow, context);				
                DateTime end = DateTime.Now;

                timeSpan += (end - start);
                totalPicks++;

                // A pick counts as a hit only when it returns a non-null, non-empty selection.
                if ((selection!=null) && (selection.Empty==false))
                {
                    totalHits++ ;
                }

                System.Windows.Forms.Application.DoEvents();

                mPickPoint++;
            }
            ov.Close();
            // Clearing the flag makes GetOperations offer Start again, whether the loop finished
            // or was stopped.
            mContinueCalculating = false;

            UpdateStatistics(timeSpan, totalPicks, totalHits);
        }

        private void overlay_OnDraw(PaintEventArgs e)
        {
            for (int i = 0; i < mPickPoints.Length; i++)
            {
                // The point about to be picked is drawn dark red and every other point dark green,
                // each as an 8 by 8 ellipse at its grid position.
                Brush brush = (i == mPickPoint ? Brushes.DarkRed : Brushes.DarkGreen);
                Point point = mPickPoints[i];
                e.Graphics.FillEllipse(brush, point.X, point.Y, 8, 8);
            }
        }

        /// <summary>
        /// End calculations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnOperationCalculationStop(object sender, EventArgs e)
        {
            mContinueCalculating = false;
        }

        /// <summary>
        /// Start calculating.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnOperationCalculationStart(object sender, EventArgs e)
        {
            mContinueCalculating = true;

            OnOperationCalculateThread();
        }

        /// <summary>
        /// Ask for available operations.
        /// </summary>
        /// <param name="operations"></param>
        public override void GetOperations (List<DiagnosticNodeOperation> operations)
        {
            // Exactly one operation is returned: Stop while running, otherwise Start.
            if (mContinueCalculating)
            {
                DiagnosticNodeOperation stop = new DiagnosticNodeOperation();
                stop.DisplayText = Properties.Resources.OperationStopCalculation;
                stop.Callback = new EventHandler(OnOperationCalculationStop);
                operations.Add(stop);
                return;
            }

            DiagnosticNodeOperation start = new DiagnosticNodeOperation();
            start.DisplayText = Properties.Resources.OperationStartCalculation;
            start.Callback = new EventHandler(OnOperationCalculationStart);
            operations.Add(start);
        }

        /// <summary>
        /// This node has no children to load, so the list is only cleared.
        /// </summary>
        public override void LoadChildren()
        {
            Nodes.Clear();            
        }

    }
}
