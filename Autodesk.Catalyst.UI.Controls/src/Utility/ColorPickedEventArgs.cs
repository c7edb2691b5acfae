/*
 * Carries the System.Drawing.Color chosen in a colour-picking event; the colour is set once in the
 * constructor and exposed read-only.
 */
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Model;
using System;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    public class ColorPickedEventArgs : EventArgs
    {
        private System.Drawing.Color mColor;

        public ColorPickedEventArgs(System.Drawing.Color color)
        {
            mColor = color;
        }

        public System.Drawing.Color Color
        {
            get
            {
                return mColor;
            }
        }
        
    }
  
}
