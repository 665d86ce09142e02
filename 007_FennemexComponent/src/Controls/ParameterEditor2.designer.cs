using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Fennemex.Component.Controls
{
    partial class ParameterEditor2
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
            this.txtMeasure1 = new System.Windows.Forms.TextBox();
            this.txtMeasure2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labUnit = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            this.Font = new Font("微软雅黑", 10.5F);

            this.Load += new EventHandler(ParameterEditor2_Load);
            // 
            // txtMeasure1
            // 
            this.txtMeasure1.Location = new System.Drawing.Point(0, 0);
            this.txtMeasure1.Name = "txtMeasure1";
            this.txtMeasure1.Size = new System.Drawing.Size(53, 23);
            this.txtMeasure1.TabIndex = 0;
            this.txtMeasure1.WordWrap = false;
            this.txtMeasure1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtMeasure1.Margin = new System.Windows.Forms.Padding(0);
            this.txtMeasure1.Font = new Font("微软雅黑", 10F);
            this.txtMeasure1.KeyPress += new KeyPressEventHandler(txtMeasure_KeyPress);
            // 
            // txtMeasure2
            // 
            this.txtMeasure2.Location = new System.Drawing.Point(65, 0);
            this.txtMeasure2.Name = "txtMeasure2";
            this.txtMeasure2.Size = new System.Drawing.Size(53, 23);
            this.txtMeasure2.TabIndex = 1;
            this.txtMeasure2.WordWrap = false;
            this.txtMeasure2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtMeasure2.Margin = new System.Windows.Forms.Padding(0);
            this.txtMeasure2.Font = new Font("微软雅黑", 10F);
            this.txtMeasure2.KeyPress += new KeyPressEventHandler(txtMeasure_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(53, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(12, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "/";
            this.label1.Anchor = AnchorStyles.None;
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            // 
            // labUnit
            // 
            this.labUnit.AutoSize = true;
            this.labUnit.Location = new System.Drawing.Point(118, 2);
            this.labUnit.Name = "labUnit";
            this.labUnit.Size = new System.Drawing.Size(26, 17);
            this.labUnit.TabIndex = 3;
            this.labUnit.Text = "%";
            this.labUnit.Anchor = AnchorStyles.Left;
            this.labUnit.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.txtMeasure1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtMeasure2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labUnit, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(154, 21);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // ParameterEditor2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ParameterEditor2";
            this.Size = new System.Drawing.Size(154, 21);
            this.Controls.Add(this.tableLayoutPanel1);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TextBox txtMeasure1;
        private System.Windows.Forms.TextBox txtMeasure2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labUnit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
