/*
 * Holds the settings of one hatching style: pattern id, line color, line weight, scale and an
 * angle in degrees, plus a changed flag. The property setters only store values and never touch
 * the flag, so callers must set DataChanged themselves. ResetStyleData restores every default and
 * clears the flag. ResetPatternData restores only the four pattern values and keeps the pattern id
 * and the flag.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Transactions;
using Autodesk.Catalyst.Components.Body;

using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands {
    internal class HatchingStyleData {
        public HatchingStyleData() { }

        /// <summary>
        /// Only ResetStyleData clears this flag; nothing here sets it to true.
        /// </summary>
        private bool mbDataChanged = false;
        private string mPatternId = Globals.HatchingStylePatternANSI31Item;
        private Color mLineColor = Color.Black;
        private double mLineWeight = 1.0;
        private double mScale = 1.0;
        /// <summary>
        /// Angle is in degrees, so the default of 45 means a 45-degree hatch.
        /// </summary>
        private double mAngle = 45.0; // degrees

        public string PatternId {
            get { return mPatternId; }
            set { mPatternId = value; }
        }

        public Color LineColor {
            get { return mLineColor; }
            set { mLineColor = value; }
        }

        public double LineWeight {
            get { return mLineWeight; }
            set { mLineWeight = value; }
        }

        public double Scale {
            get { return mScale; }
            set { mScale = value; }
        }

        public double Angle {
            get { return mAngle; }
            set { mAngle = value; }
        }

        public bool DataChanged {
            get { return mbDataChanged; }
            set { mbDataChanged = value; }
        }

        public void ResetStyleData() {
            this.mPatternId = Globals.HatchingStylePatternANSI31Item;
            this.ResetPatternData();
            this.mbDataChanged = false;
        }

        /// <summary>
        /// These defaults match the field initializers. After this call the instance differs from a
        /// new one at most in PatternId and DataChanged.
        /// </summary>
        public void ResetPatternData() {
            this.mLineColor = Color.Black;
            this.mLineWeight = 1.0;
            this.mScale = 1.0;
            this.mAngle = 45.0;
        }
    } // HatchingStyleData
} // Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
