using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ecg.Sample
{
    partial class TVCG_Sample
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        # region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TVCG_Sample
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1182, 739);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "TVCG_Sample";
            this.Text = GetLangString(838);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new FormClosingEventHandler(TVCG_Sample_FormClosing);
            this.Load += new System.EventHandler(this.TVCG_Sample_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
