namespace BrireVio
{
    partial class SondajYerlesimFormu
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel _tuval;
        private System.Windows.Forms.Label _durum;
        private System.Windows.Forms.FlowLayoutPanel flpAlt;
        private System.Windows.Forms.Button btnTamam;
        private System.Windows.Forms.Button btnVazgec;
        private System.Windows.Forms.Button btnTemizle;
        private System.Windows.Forms.Label lblBilgi;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tuval = new System.Windows.Forms.Panel();
            this._durum = new System.Windows.Forms.Label();
            this.flpAlt = new System.Windows.Forms.FlowLayoutPanel();
            this.btnTamam = new System.Windows.Forms.Button();
            this.btnVazgec = new System.Windows.Forms.Button();
            this.btnTemizle = new System.Windows.Forms.Button();
            this.lblBilgi = new System.Windows.Forms.Label();
            this.flpAlt.SuspendLayout();
            this.SuspendLayout();
            //
            // _tuval
            //
            this._tuval.BackColor = System.Drawing.Color.White;
            this._tuval.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tuval.Location = new System.Drawing.Point(0, 56);
            this._tuval.Name = "_tuval";
            this._tuval.Size = new System.Drawing.Size(844, 549);
            this._tuval.TabIndex = 0;
            this._tuval.Paint += new System.Windows.Forms.PaintEventHandler(this.Ciz);
            this._tuval.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Tikla);
            this._tuval.MouseMove += new System.Windows.Forms.MouseEventHandler(this._tuval_MouseMove);
            this._tuval.Resize += new System.EventHandler(this._tuval_Resize);
            //
            // _durum
            //
            this._durum.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._durum.Font = new System.Drawing.Font("Segoe UI", 9F);
            this._durum.Location = new System.Drawing.Point(0, 605);
            this._durum.Name = "_durum";
            this._durum.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._durum.Size = new System.Drawing.Size(844, 30);
            this._durum.TabIndex = 1;
            this._durum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // flpAlt
            //
            this.flpAlt.Controls.Add(this.btnTamam);
            this.flpAlt.Controls.Add(this.btnVazgec);
            this.flpAlt.Controls.Add(this.btnTemizle);
            this.flpAlt.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flpAlt.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flpAlt.Location = new System.Drawing.Point(0, 635);
            this.flpAlt.Name = "flpAlt";
            this.flpAlt.Padding = new System.Windows.Forms.Padding(8);
            this.flpAlt.Size = new System.Drawing.Size(844, 46);
            this.flpAlt.TabIndex = 2;
            //
            // btnTamam
            //
            this.btnTamam.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnTamam.Location = new System.Drawing.Point(713, 11);
            this.btnTamam.Name = "btnTamam";
            this.btnTamam.Size = new System.Drawing.Size(120, 30);
            this.btnTamam.TabIndex = 0;
            this.btnTamam.Text = "UYGULA";
            //
            // btnVazgec
            //
            this.btnVazgec.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnVazgec.Location = new System.Drawing.Point(617, 11);
            this.btnVazgec.Name = "btnVazgec";
            this.btnVazgec.Size = new System.Drawing.Size(90, 30);
            this.btnVazgec.TabIndex = 1;
            this.btnVazgec.Text = "Vazgeç";
            //
            // btnTemizle
            //
            this.btnTemizle.Location = new System.Drawing.Point(491, 11);
            this.btnTemizle.Name = "btnTemizle";
            this.btnTemizle.Size = new System.Drawing.Size(120, 30);
            this.btnTemizle.TabIndex = 2;
            this.btnTemizle.Text = "İşareti kaldır";
            this.btnTemizle.Click += new System.EventHandler(this.btnTemizle_Click);
            //
            // lblBilgi
            //
            this.lblBilgi.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblBilgi.Location = new System.Drawing.Point(0, 0);
            this.lblBilgi.Name = "lblBilgi";
            this.lblBilgi.Padding = new System.Windows.Forms.Padding(10, 8, 10, 4);
            this.lblBilgi.Size = new System.Drawing.Size(844, 56);
            this.lblBilgi.TabIndex = 3;
            this.lblBilgi.Text = "Temel planına tıklayarak sondajın yerini işaretleyin. Koordinatlar TEMEL MERKEZİNDEN (0, 0) ölçülür.\r\nPlan sınırı: DXF yüklüyse DXF temel planı, değilse girilen B × L boyutlarıdır.";
            //
            // SondajYerlesimFormu
            //
            this.AcceptButton = this.btnTamam;
            this.CancelButton = this.btnVazgec;
            this.Controls.Add(this._tuval);
            this.Controls.Add(this._durum);
            this.Controls.Add(this.flpAlt);
            this.Controls.Add(this.lblBilgi);
            this.MinimumSize = new System.Drawing.Size(620, 520);
            this.Name = "SondajYerlesimFormu";
            this.Size = new System.Drawing.Size(860, 720);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sondajı plan üzerinde işaretle";
            this.flpAlt.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
