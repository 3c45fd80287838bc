using System.Drawing;
using System.Windows.Forms;
using GeoShared;

namespace LoadingManager
{
    partial class Loading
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            progressBar = new ProgressBar();
            label1 = new Label();
            panel1 = new Panel();
            Durum = new Label();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // progressBar
            // 
            progressBar.Dock = DockStyle.Bottom;
            progressBar.Location = new Point(0, 205);
            progressBar.Name = App.Text.StringPool.GetString0();
            progressBar.Size = new Size(905, 23);
            progressBar.TabIndex = 0;
            // 
            // label1
            // 
            label1.BackColor = SystemColors.ButtonFace;
            label1.Dock = DockStyle.Fill;
            label1.Font = new Font(GeoShared.GeoAppBranding.RetroFontFamily, 42F, FontStyle.Regular, GraphicsUnit.Point, 162);
            label1.ForeColor = SystemColors.ControlDarkDark;
            label1.Location = new Point(0, 0);
            label1.Name = "label1";
            label1.Size = new Size(905, 170);
            label1.TabIndex = 1;
            label1.Text = GeoShared.GeoAppBranding.ProductName;
            label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            panel1.Controls.Add(label1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(905, 170);
            panel1.TabIndex = 2;
            // 
            // Durum
            // 
            Durum.BackColor = Color.Transparent;
            Durum.Dock = DockStyle.Bottom;
            Durum.Font = new Font(GeoShared.GeoAppBranding.RetroFontFamily, 11.25F, FontStyle.Regular, GraphicsUnit.Point, 162);
            Durum.ForeColor = SystemColors.ControlDark;
            Durum.Location = new Point(0, 170);
            Durum.Name = "Durum";
            Durum.Size = new Size(905, 35);
            Durum.TabIndex = 3;
            Durum.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Loading
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(905, 228);
            Controls.Add(panel1);
            Controls.Add(Durum);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.None;
            Name = "Loading";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = App.Text.StringPool.GetString8();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
