/*
 * Lays out a fixed tool window of labelled controls in a two-column table and exposes each
 * control's value as a property, so the ShotEditor reads and writes the shot through the form
 * rather than through the controls. Choices are passed as list indexes and numbers as decimals.
 * User actions go one way, into the editor: changing the shot type, previewing, recording,
 * resetting the camera and closing. The editor in turn sets the button captions through Previewing
 * and Recording, and the thumbnail through UpdatePreview.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.PlugIns.ACSupport.Model;

namespace Autodesk.Catalyst.PlugIns.ACSupport.UI
{
    /// <summary>
    /// The properties of the shot being edited: its names, motion, timing, distances and angles,
    /// with a thumbnail of the view, and the preview, record and reset camera buttons.
    /// </summary>
    public class ShotPropsForm : Form
    {
        /// <summary>
        /// Receives every user action; the form keeps no shot state beyond its controls.
        /// </summary>
        private readonly ShotEditor mEditor;
        private readonly TableLayoutPanel mTable = new TableLayoutPanel();
        private readonly TextBox mShotName = new TextBox();
        private readonly TextBox mSequenceName = new TextBox();
        private readonly ComboBox mMotionType = new ComboBox();
        private readonly ComboBox mShotType = new ComboBox();
        private readonly ComboBox mTransitionType = new ComboBox();
        private readonly ComboBox mCameraPosition = new ComboBox();
        private readonly NumericUpDown mTransitionDuration = new NumericUpDown();
        private readonly NumericUpDown mShotDuration = new NumericUpDown();
        /// <summary>
        /// Indexes 0 to 2 back Distance1 to Distance3 and Direction1 to Direction3.
        /// </summary>
        private readonly NumericUpDown[] mDistances = { new NumericUpDown(), new NumericUpDown(), new NumericUpDown() };
        private readonly ComboBox[] mDirections = { new ComboBox(), new ComboBox(), new ComboBox() };
        private readonly NumericUpDown mHorizontalAngle = new NumericUpDown();
        private readonly NumericUpDown mVerticalAngle = new NumericUpDown();
        private readonly ComboBox mHorizontalDirection = new ComboBox();
        private readonly ComboBox mVerticalDirection = new ComboBox();
        private readonly CheckBox mWantDistance3 = new CheckBox();
        private readonly CheckBox mLockCamera = new CheckBox();
        private readonly CheckBox mLooped = new CheckBox();
        private readonly PictureBox mPreview = new PictureBox();
        private readonly Button mPreviewButton = new Button();
        private readonly Button mRecordButton = new Button();

        internal ShotPropsForm(ShotEditor editor)
        {
            mEditor = editor;
            Text = "Shot Properties";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            AutoSize = true;
            // With two columns, each Add call fills one row, left cell first and then right cell.
            mTable.ColumnCount = 2;
            mTable.AutoSize = true;
            mTable.Dock = DockStyle.Fill;
            Controls.Add(mTable);

            // The item order gives the indexes their meaning: MotionType 0 is camera motion, 1 is
            // pause and 2 is walk. Reordering these lists changes what stored indexes mean.
            mMotionType.Items.AddRange(new object[] { "Camera motion", "Pause", "Walk" });
            mShotType.Items.AddRange(new object[] { "Truck", "Track", "Dolly", "Zoom", "Truck and pedestal", "Dolly and truck", "Pan", "Tilt", "Free motion" });
            mTransitionType.Items.AddRange(new object[] { "Cut", "Fade", "Fade from black", "Fade to black" });
            mCameraPosition.Items.AddRange(new object[] { "Current", "Start", "End" });
            foreach (ComboBox direction in new[] { mDirections[0], mDirections[1], mDirections[2], mHorizontalDirection, mVerticalDirection })
            {
                // Every direction list has index 0 for forward and 1 for back.
                direction.Items.AddRange(new object[] { "Forward", "Back" });
            }
            foreach (NumericUpDown number in new[] { mTransitionDuration, mShotDuration, mDistances[0], mDistances[1], mDistances[2], mHorizontalAngle, mVerticalAngle })
            {
                // Two decimal places and a ceiling of 100000. The minimum stays at the
                // NumericUpDown default of 0, so negative values cannot be entered.
                number.DecimalPlaces = 2;
                number.Maximum = 100000;
            }
            // SelectionChangeCommitted fires only when the user picks a type, so setting ShotType
            // from code does not call back into the editor.
            mShotType.SelectionChangeCommitted += (sender, e) => mEditor.OnShotTypeChanged();
            mPreviewButton.Text = "Preview";
            mPreviewButton.Click += (sender, e) => mEditor.OnPreview();
            mRecordButton.Text = "Record";
            mRecordButton.Click += (sender, e) => mEditor.OnRecord();
            Button resetCamera = new Button { Text = "Reset camera" };
            resetCamera.Click += (sender, e) => mEditor.OnResetCamera();
            // The thumbnail is 72 by 54 pixels, a 4:3 shape.
            mPreview.Size = new Size(72, 54);

            // Rows appear in call order, so this sequence is the on-screen order from top to
            // bottom.
            Add("Shot", mShotName);
            Add("Sequence", mSequenceName);
            Add("Motion", mMotionType);
            Add("Shot type", mShotType);
            Add("Transition", mTransitionType);
            Add("Transition duration", mTransitionDuration);
            Add("Duration", mShotDuration);
            Add("Camera position", mCameraPosition);
            // Distances and directions alternate: Distance 1, Direction 1, Distance 2, and so on.
            for (int i = 0; i < 3; i++)
            {
                Add("Distance " + (i + 1), mDistances[i]);
                Add("Direction " + (i + 1), mDirections[i]);
            }
            Add("Horizontal angle", mHorizontalAngle);
            Add("Horizontal direction", mHorizontalDirection);
            Add("Vertical angle", mVerticalAngle);
            Add("Vertical direction", mVerticalDirection);
            Add("Third distance", mWantDistance3);
            Add("Look at the center", mLockCamera);
            Add("Loop the preview", mLooped);
            // The last two rows pair controls without labels.
            Add(mPreviewButton, mRecordButton);
            Add(resetCamera, mPreview);
        }

        private void Add(string label, Control control)
        {
            // AutoSize lets the label widen to fit its text.
            Add(new Label { Text = label, AutoSize = true }, control);
        }

        private void Add(Control left, Control right)
        {
            mTable.Controls.Add(left);
            mTable.Controls.Add(right);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing keeps the form for the next shot: the editor saves the shot and hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling keeps the form alive for reuse; closes for other reasons, such as
                // application shutdown, still go through.
                e.Cancel = true;
                mEditor.OnClose();
            }
            // Called even when the close is cancelled, so FormClosing handlers still run and see
            // Cancel set.
            base.OnFormClosing(e);
        }

        public void UpdatePreview(Bitmap bitmap)
        {
            mPreview.Image = bitmap;
        }

        public bool Previewing
        {
            // Write-only: the editor sets it to show whether a preview is running, and the button
            // calls OnPreview either way.
            set { mPreviewButton.Text = value ? "Stop" : "Preview"; }
        }

        public bool Recording
        {
            set { mRecordButton.Text = value ? "Stop recording" : "Record"; }
        }

        public string ShotName { get { return mShotName.Text; } set { mShotName.Text = value; } }
        public string SequenceName { get { return mSequenceName.Text; } set { mSequenceName.Text = value; } }
        /// <summary>
        /// Indexes into the item lists above; -1 means nothing is selected, and setting an index
        /// outside the list throws.
        /// </summary>
        public int MotionType { get { return mMotionType.SelectedIndex; } set { mMotionType.SelectedIndex = value; } }
        public int ShotType { get { return mShotType.SelectedIndex; } set { mShotType.SelectedIndex = value; } }
        public int TransitionType { get { return mTransitionType.SelectedIndex; } set { mTransitionType.SelectedIndex = value; } }
        public int CameraPostion { get { return mCameraPosition.SelectedIndex; } set { mCameraPosition.SelectedIndex = value; } }
        /// <summary>
        /// Setting a value below 0 or above 100000 throws, because NumericUpDown rejects values
        /// outside its range.
        /// </summary>
        public decimal TransitionDuration { get { return mTransitionDuration.Value; } set { mTransitionDuration.Value = value; } }
        public decimal ShotDuration { get { return mShotDuration.Value; } set { mShotDuration.Value = value; } }
        public decimal Distance1 { get { return mDistances[0].Value; } set { mDistances[0].Value = value; } }
        public decimal Distance2 { get { return mDistances[1].Value; } set { mDistances[1].Value = value; } }
        public decimal Distance3 { get { return mDistances[2].Value; } set { mDistances[2].Value = value; } }
        public int Direction1 { get { return mDirections[0].SelectedIndex; } set { mDirections[0].SelectedIndex = value; } }
        public int Direction2 { get { return mDirections[1].SelectedIndex; } set { mDirections[1].SelectedIndex = value; } }
        public int Direction3 { get { return mDirections[2].SelectedIndex; } set { mDirections[2].SelectedIndex = value; } }
        public decimal HorizontalAngle { get { return mHorizontalAngle.Value; } set { mHorizontalAngle.Value = value; } }
        public decimal VerticalAngle { get { return mVerticalAngle.Value; } set { mVerticalAngle.Value = value; } }
        public int HorizontalDirection { get { return mHorizontalDirection.SelectedIndex; } set { mHorizontalDirection.SelectedIndex = value; } }
        public int VerticalDirection { get { return mVerticalDirection.SelectedIndex; } set { mVerticalDirection.SelectedIndex = value; } }
        public bool WantDistance3 { get { return mWantDistance3.Checked; } set { mWantDistance3.Checked = value; } }
        public bool LockCamera { get { return mLockCamera.Checked; } set { mLockCamera.Checked = value; } }
        public bool Looped { get { return mLooped.Checked; } set { mLooped.Checked = value; } }
    }
}
