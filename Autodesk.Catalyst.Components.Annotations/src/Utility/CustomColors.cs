namespace Autodesk.Catalyst.Components.Annotations.Utility
{
    /// <summary>
    /// A collection of predefined custom colors
    /// </summary>
    public static class CustomColors
    {
        /// <summary>
        /// This is an array of ints
        /// </summary>
        public static int[] ColorArray
        {
            // The getter never returns null, because the setter stores an empty array in place of
            // null. The array is handed out by reference, so changes a caller makes to its
            // elements change the shared palette.
            get { return mColorArray; }
            set { if (value == null)
                { mColorArray = new int[0];} 
                else
                mColorArray = value; }
        }

        /// <summary>
        /// Starts empty rather than null, so readers can take Length or enumerate before any
        /// palette has been assigned.
        /// </summary>
        private static int[] mColorArray = new int[0];
    }
}
