/*
 * User control that steps through a list of display strings with Up and Down buttons. It keeps the
 * current position as an index into that list and can map it to a parallel list of integer return
 * values. Populate must run first with at least one entry, because it reads the first entry and
 * the buttons and SetValue read the list. Change fires only when a button moves the position;
 * Populate, SetValue and SetValueByIndex change it silently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace SelvaTor
{
    public partial class Spinner : UserControl
    {
        public event EventHandler Change;
        private List<string> vals;
        private List<int> ret_vals;
        /// <summary>
        /// Index into vals and, when it is set, ret_vals; the two lists need the same length.
        /// </summary>
        private int current_val;
        
        public Spinner()
        {
            InitializeComponent();
        }

        private void spinnerUp_Click(object sender, EventArgs e)
        {
            // Stops at the last entry without wrapping and without raising Change.
            if (current_val < vals.Count - 1)
            {
                SetValue(current_val + 1);
                Change?.Invoke(this, e);
            }
        }

        private void spinnerDown_Click(object sender, EventArgs e)
        {
            if (current_val > 0)
            {
                SetValue(current_val - 1);
                Change?.Invoke(this, e);
            }
        }

        [Description("Name"),
         Category("Appearance"),
         Browsable(true),
         EditorBrowsable(EditorBrowsableState.Always)]
        public string SpinName
        {
            get
            {
                return this.SpinnerGroupBox.Text;
            }
            set
            {
                this.SpinnerGroupBox.Text = value;
            }
        }

        // populates list with just names - returns index 0 to n
        public void Populate(List<string> display_values)
        {
            // ret_vals is left as it was, so return values from an earlier two-list call stay in
            // effect.
            vals = display_values;
            this.SpinnerLabel.Text = vals[0];
            current_val = 0;
        }

        // populates list with display values and return values
        public void Populate(List<string> display_values, List<int> return_values)
        {
            vals = display_values;
            ret_vals = return_values;
            this.SpinnerLabel.Text = vals[0];
            current_val = 0;
        }

        public string GetDisplayValue()
        {
            return this.SpinnerLabel.Text;
        }

        public int GetReturnValue()
        {
            // Example: display values Off, On with return values 0, 8 at index 1 give 8; without
            // return values the index itself is returned.
            if (ret_vals != null)
            {
                return ret_vals[current_val];
            }

            return current_val;
        }

        public void SetValueByIndex(int new_val)
        {
            // sets the spinner to the return value indicated by the new_val
            int min, max;

            // Takes a return value, not an index, and needs ret_vals to be set. With return values
            // 0, 2, 4, the value 6 is ignored silently, 3 shows an error box, and 4 selects index
            // 2.
            min = ret_vals.Min();
            max = ret_vals.Max();


            if (new_val >= min && new_val <= max)
            {
                int index = ret_vals.IndexOf(new_val);

                if (index >= 0)
                {
                    current_val = index;
                    this.SpinnerLabel.Text = vals[current_val];
                }
                else
                {
                    MessageBox.Show("set value by index error");
                }
            }
        }

        /// <summary>
        /// Moves by index without raising Change; an index outside 0 to vals.Count - 1 is ignored
        /// without notice.
        /// </summary>
        public void SetValue(int new_val)
        {
            // sets the spinner to the index value indicated by the new_val

            if (new_val >= 0 && new_val < vals.Count)
            {
                current_val = new_val;
                this.SpinnerLabel.Text = vals[current_val];
            }
        }

        public int GetCurrentIndex()
        {
            return current_val;
        }
    }
}
