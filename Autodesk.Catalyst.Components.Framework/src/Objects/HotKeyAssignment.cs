namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System.Windows.Forms;

    /// <summary>
    /// Define command hot key assignment.
    /// </summary>
    public class HotKeyAssignment
    {
        /// <summary>
        /// command ID
        /// </summary>
        private string mCommandId = string.Empty;

        /// <summary>
        /// Hot key
        /// </summary>
        private Keys mHotKey;

        /// <summary>
        /// Mode
        /// </summary>
        private HotKeyMode mMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="HotKeyAssignment"/> class.
        /// </summary>
        /// <param name="commandId">The command unique identifier.</param>
        /// <param name="hotKey">The hot key.</param>
        public HotKeyAssignment(string commandId, Keys hotKey)
        {
            // Mode is left at its default value when this constructor is used.
            this.mCommandId = commandId;
            this.mHotKey = hotKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HotKeyAssignment"/> class.
        /// </summary>
        /// <param name="commandId">The command unique identifier.</param>
        /// <param name="hotKey">The hot key.</param>
        /// <param name="mode">The mode.</param>
        public HotKeyAssignment(string commandId, Keys hotKey, HotKeyMode mode)
            : this(commandId, hotKey)
        {
            this.mMode = mode;
        }

        /// <summary>
        /// Gets the HotKey of this assignment.
        /// </summary>
        public Keys HotKey
        {
            get
            {
                return this.mHotKey;
            }
        }

        /// <summary>
        /// Gets the command id of this assgnment.
        /// </summary>
        public string CommandId
        {
            get
            {
                return this.mCommandId;
            }
        }

        /// <summary>
        /// Gets the mode of this assignment.
        /// </summary>
        public HotKeyMode Mode
        {
            get
            {
                return this.mMode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the assigned command must update UI.
        /// </summary>
        public bool NeedUpdateUI
        {
            get
            {
                // True for every key outside F1 through F24. The comparison is on the whole Keys
                // value, so modifier bits count: Control+F5 is greater than F24 and also updates
                // the UI.
                return this.mHotKey.CompareTo(Keys.F1) < 0 || this.mHotKey.CompareTo(Keys.F24) > 0;
            }
        }
    }
}
