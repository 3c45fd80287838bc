namespace KazikTemelleri.Ui
{
    public partial class DxfKatmanEslemePenceresi
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ana = new System.Windows.Forms.SplitContainer();
            this.tablo = new System.Windows.Forms.DataGridView();
            this.colKatman = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIcerik = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRol = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ustBant = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBirim = new System.Windows.Forms.Label();
            this.cboBirim = new System.Windows.Forms.ComboBox();
            this.btnOtomatik = new System.Windows.Forms.Button();
            this.lstSorunlar = new System.Windows.Forms.ListBox();
            this.lblOzet = new System.Windows.Forms.Label();
            this.onizleme = new KazikTemelleri.Ui.EslemeOnizlemePaneli();
            this.alt = new System.Windows.Forms.FlowLayoutPanel();
            this.btnIptal = new System.Windows.Forms.Button();
            this.btnKaydet = new System.Windows.Forms.Button();
            this.btnKaydetKabul = new System.Windows.Forms.Button();
            this.btnSablon = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ana)).BeginInit();
            this.ana.Panel1.SuspendLayout();
            this.ana.Panel2.SuspendLayout();
            this.ana.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablo)).BeginInit();
            this.ustBant.SuspendLayout();
            this.alt.SuspendLayout();
            this.SuspendLayout();
            // 
            // ana
            // 
            this.ana.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ana.Location = new System.Drawing.Point(0, 0);
            this.ana.Name = "ana";
            // 
            // ana.Panel1
            // 
            this.ana.Panel1.Controls.Add(this.tablo);
            this.ana.Panel1.Controls.Add(this.ustBant);
            this.ana.Panel1.Controls.Add(this.lstSorunlar);
            this.ana.Panel1.Controls.Add(this.lblOzet);
            // 
            // ana.Panel2
            // 
            this.ana.Panel2.Controls.Add(this.onizleme);
            this.ana.Size = new System.Drawing.Size(1100, 620);
            this.ana.SplitterDistance = 430;
            this.ana.TabIndex = 0;
            // 
            // tablo
            // 
            this.tablo.AllowUserToAddRows = false;
            this.tablo.AllowUserToDeleteRows = false;
            this.tablo.AllowUserToResizeRows = false;
            this.tablo.BackgroundColor = System.Drawing.Color.White;
            this.tablo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tablo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colKatman,
            this.colIcerik,
            this.colRol});
            this.tablo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablo.Location = new System.Drawing.Point(0, 36);
            this.tablo.Name = "tablo";
            this.tablo.RowHeadersVisible = false;
            this.tablo.Size = new System.Drawing.Size(430, 404);
            this.tablo.TabIndex = 1;
            this.tablo.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.TabloHucreDegisti);
            this.tablo.CurrentCellDirtyStateChanged += new System.EventHandler(this.TabloCommit);
            // 
            // colKatman
            // 
            this.colKatman.HeaderText = "Katman";
            this.colKatman.Name = "Katman";
            this.colKatman.ReadOnly = true;
            this.colKatman.Width = 160;
            // 
            // colIcerik
            // 
            this.colIcerik.HeaderText = "Çizimde (yaklaşık)";
            this.colIcerik.Name = "Icerik";
            this.colIcerik.ReadOnly = true;
            this.colIcerik.Width = 120;
            // 
            // colRol
            // 
            this.colRol.HeaderText = "Bu katman nedir?";
            this.colRol.Name = "Rol";
            this.colRol.Width = 130;
            // 
            // ustBant
            // 
            this.ustBant.Controls.Add(this.lblBirim);
            this.ustBant.Controls.Add(this.cboBirim);
            this.ustBant.Controls.Add(this.btnOtomatik);
            this.ustBant.Dock = System.Windows.Forms.DockStyle.Top;
            this.ustBant.Location = new System.Drawing.Point(0, 0);
            this.ustBant.Name = "ustBant";
            this.ustBant.Size = new System.Drawing.Size(430, 36);
            this.ustBant.TabIndex = 0;
            this.ustBant.WrapContents = false;
            // 
            // lblBirim
            // 
            this.lblBirim.Font = new System.Drawing.Font("Tahoma", 9F);
            this.lblBirim.Location = new System.Drawing.Point(3, 0);
            this.lblBirim.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblBirim.Name = "lblBirim";
            this.lblBirim.Size = new System.Drawing.Size(70, 24);
            this.lblBirim.TabIndex = 0;
            this.lblBirim.Text = "Çizim birimi:";
            // 
            // cboBirim
            // 
            this.cboBirim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBirim.Font = new System.Drawing.Font("Tahoma", 9F);
            this.cboBirim.Location = new System.Drawing.Point(79, 3);
            this.cboBirim.Name = "cboBirim";
            this.cboBirim.Size = new System.Drawing.Size(140, 23);
            this.cboBirim.TabIndex = 1;
            this.cboBirim.SelectedIndexChanged += new System.EventHandler(this.cboBirim_SelectedIndexChanged);
            // 
            // btnOtomatik
            // 
            this.btnOtomatik.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.btnOtomatik.Location = new System.Drawing.Point(225, 3);
            this.btnOtomatik.Name = "btnOtomatik";
            this.btnOtomatik.Size = new System.Drawing.Size(190, 28);
            this.btnOtomatik.TabIndex = 2;
            this.btnOtomatik.Text = "↻ Birimi bilmiyorum — tahmin et";
            this.btnOtomatik.UseVisualStyleBackColor = true;
            this.btnOtomatik.Click += new System.EventHandler(this.btnOtomatik_Click);
            // 
            // lstSorunlar
            // 
            this.lstSorunlar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lstSorunlar.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lstSorunlar.HorizontalScrollbar = true;
            this.lstSorunlar.IntegralHeight = false;
            this.lstSorunlar.Location = new System.Drawing.Point(0, 440);
            this.lstSorunlar.Name = "lstSorunlar";
            this.lstSorunlar.Size = new System.Drawing.Size(430, 130);
            this.lstSorunlar.TabIndex = 2;
            this.lstSorunlar.SelectedIndexChanged += new System.EventHandler(this.lstSorunlar_SelectedIndexChanged);
            // 
            // lblOzet
            // 
            this.lblOzet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblOzet.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOzet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0x1F)))), ((int)(((byte)(0x37)))), ((int)(((byte)(0x4F)))));
            this.lblOzet.Location = new System.Drawing.Point(0, 570);
            this.lblOzet.Name = "lblOzet";
            this.lblOzet.Size = new System.Drawing.Size(430, 50);
            this.lblOzet.TabIndex = 3;
            this.lblOzet.Text = "";
            // 
            // onizleme
            // 
            this.onizleme.BackColor = System.Drawing.Color.White;
            this.onizleme.Dock = System.Windows.Forms.DockStyle.Fill;
            this.onizleme.Location = new System.Drawing.Point(0, 0);
            this.onizleme.Name = "onizleme";
            this.onizleme.Size = new System.Drawing.Size(666, 620);
            this.onizleme.TabIndex = 0;
            this.onizleme.Paint += new System.Windows.Forms.PaintEventHandler(this.Onizleme_Paint);
            this.onizleme.DoubleClick += new System.EventHandler(this.Onizleme_DoubleClick);
            this.onizleme.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Onizleme_MouseWheel);
            this.onizleme.Resize += new System.EventHandler(this.Onizleme_Resize);
            // 
            // alt
            // 
            this.alt.Controls.Add(this.btnIptal);
            this.alt.Controls.Add(this.btnKaydet);
            this.alt.Controls.Add(this.btnKaydetKabul);
            this.alt.Controls.Add(this.btnSablon);
            this.alt.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.alt.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.alt.Location = new System.Drawing.Point(0, 620);
            this.alt.Name = "alt";
            this.alt.Padding = new System.Windows.Forms.Padding(6);
            this.alt.Size = new System.Drawing.Size(1100, 48);
            this.alt.TabIndex = 1;
            // 
            // btnIptal
            // 
            this.btnIptal.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnIptal.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnIptal.Name = "btnIptal";
            this.btnIptal.Size = new System.Drawing.Size(150, 32);
            this.btnIptal.TabIndex = 3;
            this.btnIptal.Text = "Vazgeç";
            this.btnIptal.UseVisualStyleBackColor = true;
            // 
            // btnKaydet
            // 
            this.btnKaydet.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.btnKaydet.Name = "btnKaydet";
            this.btnKaydet.Size = new System.Drawing.Size(170, 32);
            this.btnKaydet.TabIndex = 2;
            this.btnKaydet.Text = "Uygula ve seçimi koru";
            this.btnKaydet.UseVisualStyleBackColor = true;
            this.btnKaydet.Click += new System.EventHandler(this.Kabul);
            // 
            // btnKaydetKabul
            // 
            this.btnKaydetKabul.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnKaydetKabul.Name = "btnKaydetKabul";
            this.btnKaydetKabul.Size = new System.Drawing.Size(230, 32);
            this.btnKaydetKabul.TabIndex = 1;
            this.btnKaydetKabul.Text = "Planı DXF olarak kaydet…";
            this.btnKaydetKabul.UseVisualStyleBackColor = true;
            this.btnKaydetKabul.Click += new System.EventHandler(this.btnKaydet_Click);
            // 
            // btnSablon
            // 
            this.btnSablon.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnSablon.Name = "btnSablon";
            this.btnSablon.Size = new System.Drawing.Size(200, 32);
            this.btnSablon.TabIndex = 0;
            this.btnSablon.Text = "Boş şablon DXF'i kaydet";
            this.btnSablon.UseVisualStyleBackColor = true;
            this.btnSablon.Click += new System.EventHandler(this.btnSablonKaydet_Click);
            // 
            // DxfKatmanEslemePenceresi
            // 
            this.AcceptButton = this.btnKaydet;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnIptal;
            this.ClientSize = new System.Drawing.Size(1100, 668);
            this.Controls.Add(this.ana);
            this.Controls.Add(this.alt);
            this.MinimizeBox = false;
            this.Name = "DxfKatmanEslemePenceresi";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DXF katman eşleme ve önizleme";
            this.ana.Panel1.ResumeLayout(false);
            this.ana.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ana)).EndInit();
            this.ana.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablo)).EndInit();
            this.ustBant.ResumeLayout(false);
            this.alt.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
