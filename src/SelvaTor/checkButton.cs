/*
 * A user control pairing a radio button with a flat button; clicking the button raises Toggle
 * without changing the radio button, so the owner sets the shown state through setCheckState.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelvaTor
{
    public partial class checkButton : UserControl
    {
        public bool btn_state = false;

        public checkButton()
        {
            InitializeComponent();
        }

        public event EventHandler Toggle;

        /// <summary>
        /// Each call also resets the radio button's text colour to black.
        /// </summary>
        public void setCheckState(bool on)
        {
            check.ForeColor = Color.Black;
            if (on)
            {
                check.Checked = true;
            }
            else {
                check.Checked = false;
            }
        }

        /// <summary>
        /// This exposes the button's caption in the designer's Appearance category, reading and
        /// writing btn.Text directly.
        /// </summary>
        [Description("Name")]
        [Category("Appearance")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]

        public string BtnName
        {
            get { return btn.Text;}
            set { btn.Text = value; }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            if (Toggle != null)
            {
                Toggle(this, e);
            }
        }
    }
}
