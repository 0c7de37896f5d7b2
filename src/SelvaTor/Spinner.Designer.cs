namespace SelvaTor
{
    partial class Spinner
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.spinnerUp = new System.Windows.Forms.Button();
            this.spinnerDown = new System.Windows.Forms.Button();
            this.SpinnerLabel = new System.Windows.Forms.Label();
            this.SpinnerGroupBox = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SpinnerGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // spinnerUp
            // 
            this.spinnerUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.spinnerUp.Location = new System.Drawing.Point(6, 19);
            this.spinnerUp.Name = "spinnerUp";
            this.spinnerUp.Size = new System.Drawing.Size(75, 23);
            this.spinnerUp.TabIndex = 0;
            this.spinnerUp.Text = "Up";
            this.spinnerUp.UseVisualStyleBackColor = true;
            this.spinnerUp.Click += new System.EventHandler(this.spinnerUp_Click);
            // 
            // spinnerDown
            // 
            this.spinnerDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.spinnerDown.Location = new System.Drawing.Point(6, 61);
            this.spinnerDown.Name = "spinnerDown";
            this.spinnerDown.Size = new System.Drawing.Size(75, 23);
            this.spinnerDown.TabIndex = 1;
            this.spinnerDown.Text = "Down";
            this.spinnerDown.UseVisualStyleBackColor = true;
            this.spinnerDown.Click += new System.EventHandler(this.spinnerDown_Click);
            // 
            // SpinnerLabel
            // 
            this.SpinnerLabel.AutoSize = true;
            this.SpinnerLabel.Location = new System.Drawing.Point(22, 45);
            this.SpinnerLabel.Name = "SpinnerLabel";
            this.SpinnerLabel.Size = new System.Drawing.Size(10, 13);
            this.SpinnerLabel.TabIndex = 2;
            this.SpinnerLabel.Text = "-";
            // 
            // SpinnerGroupBox
            // 
            this.SpinnerGroupBox.Controls.Add(this.label2);
            this.SpinnerGroupBox.Controls.Add(this.label1);
            this.SpinnerGroupBox.Controls.Add(this.spinnerDown);
            this.SpinnerGroupBox.Controls.Add(this.spinnerUp);
            this.SpinnerGroupBox.Controls.Add(this.SpinnerLabel);
            this.SpinnerGroupBox.Location = new System.Drawing.Point(5, 3);
            this.SpinnerGroupBox.Name = "SpinnerGroupBox";
            this.SpinnerGroupBox.Size = new System.Drawing.Size(92, 98);
            this.SpinnerGroupBox.TabIndex = 3;
            this.SpinnerGroupBox.TabStop = false;
            this.SpinnerGroupBox.Text = "Spinner";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(71, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "-";
            // 
            // Spinner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.SpinnerGroupBox);
            this.Name = "Spinner";
            this.Size = new System.Drawing.Size(104, 104);
            this.SpinnerGroupBox.ResumeLayout(false);
            this.SpinnerGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button spinnerUp;
        private System.Windows.Forms.Button spinnerDown;
        private System.Windows.Forms.Label SpinnerLabel;
        private System.Windows.Forms.GroupBox SpinnerGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
