using System;
using System.Windows.Forms;

namespace TagState_v1
{
    /// <summary>
    /// Extended TrackBar with a linked TextBox that displays the current value.
    /// </summary>
    public class TrackBarExtended : TrackBar
    {
        /// <summary>
        /// Linked TextBox for displaying the current TrackBar value.
        /// </summary>
        public TextBox Txt = null;

        /// <summary>
        /// Initializes a new instance of the TrackBarExtended class.
        /// </summary>
        public TrackBarExtended()
        {
            // ValueChanged fires for code changes to Value as well as user drags, so the TextBox
            // follows both.
            ValueChanged += trkGain_ValueChanged;
        }

        /// <summary>
        /// Handles the ValueChanged event to update the linked TextBox.
        /// </summary>
        private void trkGain_ValueChanged(object sender, EventArgs e)
        {
            // The TextBox is optional; while Txt is null, changes are not shown, and linking it
            // later shows nothing until the next change.
            if (Txt != null) Txt.Text = Value.ToString();
        }
    }
}
