/*
 * Empty Windows Forms window with an 800 by 450 client area; its component container is released
 * when the form is disposed.
 */
using System.Windows.Forms;

namespace BrireVio
{
    public class UpdateControlForm : Form
    {
        private System.ComponentModel.IContainer components;

        public UpdateControlForm() { InitializeComponent(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "UpdateControlForm";
        }
    }
}
