/*
 * A WinForms control for editing a measurement made of a number and a unit label, for example "12
 * px". The constructor splits the starting string into the text box and the label. Key filtering
 * limits what can be typed: whole digits for most units, and a signed decimal when the unit is
 * "%". GetValue rebuilds the string and ValueChanged reports edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fennemex.Common
{
    public class MeasureEditor : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtMeasure;
        private System.Windows.Forms.Label labUnit;

        public event EventHandler ValueChanged;

        public MeasureEditor(string originVal)
        {
            InitializeComponent();

            // Only a string with exactly one space fills the controls: "12 px" gives "12" and
            // "px", while "12" or "1 2 px" leaves both empty.
            string[] vals = originVal.Split(new char[] { ' ' });
            if (vals.Length == 2)
            {
                txtMeasure.Text = vals[0];
                labUnit.Text = vals[1];
            }
        }

        private void MeasureEditor_Load(object sender, EventArgs e)
        {
            // Subscribing in Load means the text set in the constructor does not raise
            // ValueChanged.
            this.txtMeasure.TextChanged += TxtMeasure_TextChanged;
        }

        private void TxtMeasure_TextChanged(object sender, EventArgs e)
        {
            EventHandler handler = ValueChanged;
            if (handler == null)
                return;

            handler(this, EventArgs.Empty);
        }

        public string GetValue()
        {
            // A failed parse yields 0, so "abc" with unit "px" returns "0px".
            if (labUnit.Text == "%")
            {
                float val = 0;
                float.TryParse(txtMeasure.Text.Trim(), out val);
                return val + labUnit.Text;
            }
            else
            {
                int val = 0;
                int.TryParse(txtMeasure.Text.Trim(), out val);
                return val + labUnit.Text;
            }
        }

        private void txtMeasure_KeyPress(object sender, KeyPressEventArgs e)
        {

            if (labUnit.Text != "%")
            {
                // Key code 8 is Backspace, which is always let through.
                if (e.KeyChar == 8)
                    return;

                if (!Char.IsDigit(e.KeyChar))
                    e.Handled = true;

                return;

            }

            if (e.KeyChar == 8)
                return;

            // This is true when all text is selected, and also when the box is empty or blank.
            bool selectAll = txtMeasure.SelectionLength == txtMeasure.Text.Trim().Length;

            if (txtMeasure.Text.Length <= 0 || selectAll)
            {
                if (e.KeyChar == '.')
                {
                    e.Handled = true;
                    return;
                }

            }

            // A '.' is allowed only when none exists yet. A '-' is allowed only at the start or
            // when it replaces all the text.
            if (!Char.IsDigit(e.KeyChar))
                if (e.KeyChar != '.' || txtMeasure.Text.IndexOf('.') >= 0)
                    if (e.KeyChar != '-' || (txtMeasure.SelectionStart > 0 && !selectAll)
                    || txtMeasure.Text.IndexOf('-') > 0)
                        e.Handled = true;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtMeasure = new System.Windows.Forms.TextBox();
            this.labUnit = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtMeasure
            // 
            this.txtMeasure.Location = new System.Drawing.Point(3, 0);
            this.txtMeasure.Margin = new System.Windows.Forms.Padding(0);
            this.txtMeasure.Name = "txtMeasure";
            this.txtMeasure.Size = new System.Drawing.Size(167, 21);
            this.txtMeasure.TabIndex = 0;
            this.txtMeasure.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasure_KeyPress);
            // 
            // labUnit
            // 
            this.labUnit.AutoSize = true;
            this.labUnit.Location = new System.Drawing.Point(169, 3);
            this.labUnit.Name = "labUnit";
            this.labUnit.Size = new System.Drawing.Size(0, 12);
            this.labUnit.TabIndex = 1;
            // 
            // MeasureEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labUnit);
            this.Controls.Add(this.txtMeasure);
            this.Name = "MeasureEditor";
            this.Size = new System.Drawing.Size(174, 21);
            this.Load += new System.EventHandler(this.MeasureEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
