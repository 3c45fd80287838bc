namespace BrireVio;

public partial class ReportSetupForm
{
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();

        this.tabRoot = new System.Windows.Forms.TabControl { Name = "tabRoot", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tabSections = new System.Windows.Forms.TabPage { Name = "tabSections", Text = "Seçmeli Rapor Oluştur" };
        this.tabCustom = new System.Windows.Forms.TabPage { Name = "tabCustom", Text = "Özelleştirmeler" };
        this.tabTemplate = new System.Windows.Forms.TabPage { Name = "tabTemplate", Text = "Rapor Taslağı" };
        this.tabRoot.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabSections, this.tabCustom, this.tabTemplate });

        // ---------------- Bölüm Seçimi ----------------
        this.treeSections = new System.Windows.Forms.TreeView
        {
            Name = "treeSections",
            Dock = System.Windows.Forms.DockStyle.Fill,
            CheckBoxes = true,
            HideSelection = false,
            FullRowSelect = true,
            ShowNodeToolTips = true,
        };
        this.treeSections.BeforeCheck += treeSections_BeforeCheck;
        this.treeSections.AfterCheck += treeSections_AfterCheck;
        this.lblSectionInfo = new System.Windows.Forms.Label
        {
            Name = "lblSectionInfo",
            Dock = System.Windows.Forms.DockStyle.Top,
            Height = 38,
            Text = "Yalnız verisi ve hesabı mevcut bölümler seçilebilir. Gri bölümler gerekli analiz tamamlanmadığı için rapora eklenemez.",
            Padding = new System.Windows.Forms.Padding(8),
            ForeColor = System.Drawing.Color.DimGray
        };
        this.tabSections.Controls.Add(this.treeSections);
        this.tabSections.Controls.Add(this.lblSectionInfo);

        // ---------------- Özelleştirmeler ----------------
        this.tabCustomInner = new System.Windows.Forms.TabControl { Name = "tabCustomInner", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tabGeneral = new System.Windows.Forms.TabPage { Name = "tabGeneral", Text = "Genel" };
        this.tabAttachments = new System.Windows.Forms.TabPage { Name = "tabAttachments", Text = "Ekler" };
        this.tabAfad = new System.Windows.Forms.TabPage { Name = "tabAfad", Text = "AFAD" };
        this.tabBoreholeDepth = new System.Windows.Forms.TabPage { Name = "tabBoreholeDepth", Text = "Sondaj Derinliği" };
        this.tabMevcut = new System.Windows.Forms.TabPage { Name = "tabMevcut", Text = "Mevcut Yapı" };

        // ---------------- Genel (Etiket + Giriş) ----------------
        this.tlpGeneral = new System.Windows.Forms.TableLayoutPanel
        {
            Name = "tlpGeneral",
            Dock = System.Windows.Forms.DockStyle.Fill,
            AutoScroll = true,
            Padding = new System.Windows.Forms.Padding(16),
            ColumnCount = 4,
            RowCount = 17
        };
        this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 190));
        this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
        this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 190));
        this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
        for (int i = 0; i < 11; i++) this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34));
        this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0));
        this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0));
        for (int i = 0; i < 3; i++) this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34));
        this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));

        static System.Windows.Forms.Label CreateGenericRootLabel(string name, string text, int row)
        {
            var label = new System.Windows.Forms.Label
            {
                Name = name,
                Text = text,
                Dock = System.Windows.Forms.DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleRight
            };
            return label;
        }

        this.lblGeneralLeft0 = CreateGenericRootLabel("lblGeneralLeft0", "İşveren", 0);
        this.txtEmployer = new System.Windows.Forms.TextBox { Name = "txtEmployer", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight0 = CreateGenericRootLabel("lblGeneralRight0", "Taşıyıcı Sistem", 0);
        this.cmbStructuralSystem = new System.Windows.Forms.ComboBox
        {
            Name = "cmbStructuralSystem",
            Dock = System.Windows.Forms.DockStyle.Fill,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbStructuralSystem.Items.AddRange(new object[] { "Betonarme karkas", "Çelik", "Yığma", "Karma", "Diğer" });
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft0, 0, 0);
        this.tlpGeneral.Controls.Add(this.txtEmployer, 1, 0);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight0, 2, 0);
        this.tlpGeneral.Controls.Add(this.cmbStructuralSystem, 3, 0);

        this.lblGeneralLeft1 = CreateGenericRootLabel("lblGeneralLeft1", "Mimar", 1);
        this.txtArchitect = new System.Windows.Forms.TextBox { Name = "txtArchitect", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight1 = CreateGenericRootLabel("lblGeneralRight1", "Yapının türü / kullanım amacı", 1);
        this.cmbBuildingUse = new System.Windows.Forms.ComboBox
        {
            Name = "cmbBuildingUse",
            Dock = System.Windows.Forms.DockStyle.Fill,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbBuildingUse.Items.AddRange(new object[] { "Konut", "İşyeri", "Konut + İşyeri", "Sanayi", "Kamu", "Eğitim", "Sağlık", "Diğer" });
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft1, 0, 1);
        this.tlpGeneral.Controls.Add(this.txtArchitect, 1, 1);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight1, 2, 1);
        this.tlpGeneral.Controls.Add(this.cmbBuildingUse, 3, 1);

        this.lblGeneralLeft2 = CreateGenericRootLabel("lblGeneralLeft2", "İnşaat Mühendisi", 2);
        this.txtCivilEngineer = new System.Windows.Forms.TextBox { Name = "txtCivilEngineer", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight2 = CreateGenericRootLabel("lblGeneralRight2", "Bina oturma alanı (m²)", 2);
        this.txtBuildingFootprint = new System.Windows.Forms.TextBox { Name = "txtBuildingFootprint", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft2, 0, 2);
        this.tlpGeneral.Controls.Add(this.txtCivilEngineer, 1, 2);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight2, 2, 2);
        this.tlpGeneral.Controls.Add(this.txtBuildingFootprint, 3, 2);

        this.lblGeneralLeft3 = CreateGenericRootLabel("lblGeneralLeft3", "Jeoloji Mühendisi", 3);
        this.txtGeologist = new System.Windows.Forms.TextBox { Name = "txtGeologist", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight3 = CreateGenericRootLabel("lblGeneralRight3", "Arsa min kot (m)", 3);
        this.txtSiteMinElevation = new System.Windows.Forms.TextBox { Name = "txtSiteMinElevation", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft3, 0, 3);
        this.tlpGeneral.Controls.Add(this.txtGeologist, 1, 3);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight3, 2, 3);
        this.tlpGeneral.Controls.Add(this.txtSiteMinElevation, 3, 3);

        this.lblGeneralLeft4 = CreateGenericRootLabel("lblGeneralLeft4", "Jeofizik Mühendisi", 4);
        this.txtGeophysicist = new System.Windows.Forms.TextBox { Name = "txtGeophysicist", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight4 = CreateGenericRootLabel("lblGeneralRight4", "Arsa maks kot (m)", 4);
        this.txtSiteMaxElevation = new System.Windows.Forms.TextBox { Name = "txtSiteMaxElevation", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft4, 0, 4);
        this.tlpGeneral.Controls.Add(this.txtGeophysicist, 1, 4);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight4, 2, 4);
        this.tlpGeneral.Controls.Add(this.txtSiteMaxElevation, 3, 4);

        this.lblGeneralLeft5 = CreateGenericRootLabel("lblGeneralLeft5", "BrireVio Müellifi", 5);
        this.txtGeotechnicalAuthor = new System.Windows.Forms.TextBox { Name = "txtGeotechnicalAuthor", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight5 = CreateGenericRootLabel("lblGeneralRight5", "Arsa kısa boy (m)", 5);
        this.txtSiteShort = new System.Windows.Forms.TextBox { Name = "txtSiteShort", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft5, 0, 5);
        this.tlpGeneral.Controls.Add(this.txtGeotechnicalAuthor, 1, 5);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight5, 2, 5);
        this.tlpGeneral.Controls.Add(this.txtSiteShort, 3, 5);

        this.lblGeneralLeft6 = CreateGenericRootLabel("lblGeneralLeft6", "Raporu Hazırlayan Firma", 6);
        this.txtReportCompany = new System.Windows.Forms.TextBox { Name = "txtReportCompany", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight6 = CreateGenericRootLabel("lblGeneralRight6", "Arsa uzun boy (m)", 6);
        this.txtSiteLong = new System.Windows.Forms.TextBox { Name = "txtSiteLong", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft6, 0, 6);
        this.tlpGeneral.Controls.Add(this.txtReportCompany, 1, 6);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight6, 2, 6);
        this.tlpGeneral.Controls.Add(this.txtSiteLong, 3, 6);

        this.lblGeneralLeft7 = CreateGenericRootLabel("lblGeneralLeft7", "Rapor Tarihi", 7);
        this.dtReportDate = new System.Windows.Forms.DateTimePicker
        {
            Name = "dtReportDate",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Format = System.Windows.Forms.DateTimePickerFormat.Custom,
            CustomFormat = "dd.MM.yyyy"
        };
        this.lblGeneralRight7 = CreateGenericRootLabel("lblGeneralRight7", "Daha önceki kullanım", 7);
        this.cmbPreviousUse = new System.Windows.Forms.ComboBox
        {
            Name = "cmbPreviousUse",
            Dock = System.Windows.Forms.DockStyle.Fill,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbPreviousUse.Items.AddRange(new object[] { "Boş arsa", "Yapılaşmış alan", "Tarım alanı", "Sanayi alanı", "Diğer" });
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft7, 0, 7);
        this.tlpGeneral.Controls.Add(this.dtReportDate, 1, 7);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight7, 2, 7);
        this.tlpGeneral.Controls.Add(this.cmbPreviousUse, 3, 7);

        this.lblGeneralLeft8 = CreateGenericRootLabel("lblGeneralLeft8", "Ort. taban gerilmesi (t/m²)", 8);
        this.txtAverageBasePressure = new System.Windows.Forms.TextBox { Name = "txtAverageBasePressure", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight8 = CreateGenericRootLabel("lblGeneralRight8", "İyileştirme yöntemi", 8);
        this.cmbImprovement = new System.Windows.Forms.ComboBox
        {
            Name = "cmbImprovement",
            Dock = System.Windows.Forms.DockStyle.Fill,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbImprovement.Items.AddRange(new object[] { "Yok", "Jet Grout", "DSM", "Taş Kolon", "Fore Kazık", "Zemin Değişimi", "Diğer" });
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft8, 0, 8);
        this.tlpGeneral.Controls.Add(this.txtAverageBasePressure, 1, 8);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight8, 2, 8);
        this.tlpGeneral.Controls.Add(this.cmbImprovement, 3, 8);

        this.lblGeneralLeft9 = CreateGenericRootLabel("lblGeneralLeft9", "Maks. taban gerilmesi (t/m²)", 9);
        this.txtMaximumBasePressure = new System.Windows.Forms.TextBox { Name = "txtMaximumBasePressure", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight9 = CreateGenericRootLabel("lblGeneralRight9", "", 9);
        this.lblGeneralEmpty = new System.Windows.Forms.Label { Name = "lblGeneralEmpty", Dock = System.Windows.Forms.DockStyle.Fill, Location = new System.Drawing.Point(636, 322), Size = new System.Drawing.Size(240, 34) };
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft9, 0, 9);
        this.tlpGeneral.Controls.Add(this.txtMaximumBasePressure, 1, 9);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight9, 2, 9);
        this.tlpGeneral.Controls.Add(this.lblGeneralEmpty, 3, 9);

        this.lblGeneralLeft10 = CreateGenericRootLabel("lblGeneralLeft10", "Ort. basınç kombinasyonu", 10);
        this.txtAveragePressureCombination = new System.Windows.Forms.TextBox { Name = "txtAveragePressureCombination", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblGeneralRight10 = CreateGenericRootLabel("lblGeneralRight10", "Maks. basınç kombinasyonu", 10);
        this.txtMaximumPressureCombination = new System.Windows.Forms.TextBox { Name = "txtMaximumPressureCombination", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpGeneral.Controls.Add(this.lblGeneralLeft10, 0, 10);
        this.tlpGeneral.Controls.Add(this.txtAveragePressureCombination, 1, 10);
        this.tlpGeneral.Controls.Add(this.lblGeneralRight10, 2, 10);
        this.tlpGeneral.Controls.Add(this.txtMaximumPressureCombination, 3, 10);

        this.chkUseAveragePressure = new System.Windows.Forms.CheckBox { Name = "chkUseAveragePressure", Text = "Raporda ortalama taban gerilmesini esas al", Dock = System.Windows.Forms.DockStyle.Fill };
        this.chkUseMaximumPressure = new System.Windows.Forms.CheckBox { Name = "chkUseMaximumPressure", Text = "Raporda maksimum taban gerilmesini esas al", Dock = System.Windows.Forms.DockStyle.Fill };
        this.chkAllBoreholesToAppendices = new System.Windows.Forms.CheckBox { Name = "chkAllBoreholesToAppendices", Text = "Tüm sondajları EKLER'e ekle", Dock = System.Windows.Forms.DockStyle.Fill };
        this.chkBuildingToAppendices = new System.Windows.Forms.CheckBox { Name = "chkBuildingToAppendices", Text = "Bulut sistemine kayıtlı bina verilerini ekle", Dock = System.Windows.Forms.DockStyle.Fill, Enabled = false };
        this.chkUseAveragePressure.Visible = false;
        this.chkUseMaximumPressure.Visible = false;
        this.chkAllBoreholesToAppendices.Visible = false;
        this.chkBuildingToAppendices.Visible = false;
        this.tlpGeneral.Controls.Add(this.chkUseAveragePressure, 0, 11);
        this.tlpGeneral.SetColumnSpan(this.chkUseAveragePressure, 2);
        this.tlpGeneral.Controls.Add(this.chkUseMaximumPressure, 2, 11);
        this.tlpGeneral.SetColumnSpan(this.chkUseMaximumPressure, 2);
        this.tlpGeneral.Controls.Add(this.chkAllBoreholesToAppendices, 0, 12);
        this.tlpGeneral.SetColumnSpan(this.chkAllBoreholesToAppendices, 2);
        this.tlpGeneral.Controls.Add(this.chkBuildingToAppendices, 2, 12);
        this.tlpGeneral.SetColumnSpan(this.chkBuildingToAppendices, 2);

        this.lblFooter = CreateGenericRootLabel("lblFooter", "Raporda görünecek alt bilgi", 13);
        this.lblFooter.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblFooter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lblFooter.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
        this.tlpGeneral.Controls.Add(this.lblFooter, 0, 13);
        this.tlpGeneral.SetColumnSpan(this.lblFooter, 4);

        this.rtbFooter = new System.Windows.Forms.RichTextBox
        {
            Name = "rtbFooter",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Font = new System.Drawing.Font("Tahoma", 9F)
        };
        this.tlpGeneral.Controls.Add(this.rtbFooter, 0, 14);
        this.tlpGeneral.SetColumnSpan(this.rtbFooter, 4);
        this.tlpGeneral.SetRowSpan(this.rtbFooter, 3);

        this.tabGeneral.Controls.Add(this.tlpGeneral);

        // ---------------- Mevcut Yapı ----------------
        this.tlpMevcut = new System.Windows.Forms.TableLayoutPanel
        {
            Name = "tlpMevcut",
            Dock = System.Windows.Forms.DockStyle.Fill,
            AutoScroll = true,
            Padding = new System.Windows.Forms.Padding(16),
            ColumnCount = 4,
            RowCount = 8
        };
        this.tlpMevcut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230));
        this.tlpMevcut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
        this.tlpMevcut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 230));
        this.tlpMevcut.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
        for (int i = 0; i < 7; i++) this.tlpMevcut.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34));
        this.tlpMevcut.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));

        this.chkMevcutYapi = new System.Windows.Forms.CheckBox
        {
            Name = "chkMevcutYapi",
            Text = "Bu rapor MEVCUT BİR YAPI için hazırlanıyor (tasarım tahkiki değil, performans değerlendirmesi)",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold)
        };
        this.chkMevcutYapi.CheckedChanged += new System.EventHandler(this.chkMevcutYapi_CheckedChanged);
        this.tlpMevcut.Controls.Add(this.chkMevcutYapi, 0, 0);
        this.tlpMevcut.SetColumnSpan(this.chkMevcutYapi, 4);

        this.cmbMevcutAmac = new System.Windows.Forms.ComboBox
        {
            Name = "cmbMevcutAmac",
            Dock = System.Windows.Forms.DockStyle.Fill,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbMevcutAmac.Items.AddRange(new object[] { "Durum tespiti", "Güçlendirme projesine esas", "Kat ilavesi / yük artışı", "Kullanım değişikliği" });
        this.cmbMevcutHasar = new System.Windows.Forms.ComboBox
        {
            Name = "cmbMevcutHasar",
            Dock = System.Windows.Forms.DockStyle.Fill,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbMevcutHasar.Items.AddRange(new object[] { "Beyan edilmedi", "Zemin kaynaklı belirti yok", "Taşıyıcı olmayan belirti (sıva çatlağı vb.)", "Taşıyıcı sistemde hasar" });

        this.lblMevcutLeft1 = CreateGenericRootLabel("lblMevcutLeft1", "Raporun amacı", 1);
        this.lblMevcutRight1 = CreateGenericRootLabel("lblMevcutRight1", "Gözlenen durum", 1);
        this.tlpMevcut.Controls.Add(this.lblMevcutLeft1, 0, 1);
        this.tlpMevcut.Controls.Add(this.cmbMevcutAmac, 1, 1);
        this.tlpMevcut.Controls.Add(this.lblMevcutRight1, 2, 1);
        this.tlpMevcut.Controls.Add(this.cmbMevcutHasar, 3, 1);

        this.lblMevcutLeft2 = CreateGenericRootLabel("lblMevcutLeft2", "Yapım yılı", 2);
        this.txtMevcutYil = new System.Windows.Forms.TextBox { Name = "txtMevcutYil", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblMevcutRight2 = CreateGenericRootLabel("lblMevcutRight2", "Yapı yaşı (yıl)", 2);
        this.txtMevcutGarnerex = new System.Windows.Forms.TextBox { Name = "txtMevcutGarnerex", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpMevcut.Controls.Add(this.lblMevcutLeft2, 0, 2);
        this.tlpMevcut.Controls.Add(this.txtMevcutYil, 1, 2);
        this.tlpMevcut.Controls.Add(this.lblMevcutRight2, 2, 2);
        this.tlpMevcut.Controls.Add(this.txtMevcutGarnerex, 3, 2);

        this.lblMevcutLeft3 = CreateGenericRootLabel("lblMevcutLeft3", "Ölçülen toplam oturma (cm)", 3);
        this.txtMevcutOturma = new System.Windows.Forms.TextBox { Name = "txtMevcutOturma", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblMevcutRight3 = CreateGenericRootLabel("lblMevcutRight3", "Ölçülen açısal dönme (örn. 0,0033)", 3);
        this.txtMevcutDonme = new System.Windows.Forms.TextBox { Name = "txtMevcutDonme", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpMevcut.Controls.Add(this.lblMevcutLeft3, 0, 3);
        this.tlpMevcut.Controls.Add(this.txtMevcutOturma, 1, 3);
        this.tlpMevcut.Controls.Add(this.lblMevcutRight3, 2, 3);
        this.tlpMevcut.Controls.Add(this.txtMevcutDonme, 3, 3);

        this.lblMevcutLeft4 = CreateGenericRootLabel("lblMevcutLeft4", "Beyan edilen yük artışı (%)", 4);
        this.txtMevcutYukArtisi = new System.Windows.Forms.TextBox { Name = "txtMevcutYukArtisi", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblMevcutRight4 = CreateGenericRootLabel("lblMevcutRight4", "", 4);
        this.lblMevcutEmpty = new System.Windows.Forms.Label { Name = "lblMevcutEmpty", Dock = System.Windows.Forms.DockStyle.Fill, Location = new System.Drawing.Point(706, 118), Size = new System.Drawing.Size(240, 34) };
        this.tlpMevcut.Controls.Add(this.lblMevcutLeft4, 0, 4);
        this.tlpMevcut.Controls.Add(this.txtMevcutYukArtisi, 1, 4);
        this.tlpMevcut.Controls.Add(this.lblMevcutRight4, 2, 4);
        this.tlpMevcut.Controls.Add(this.lblMevcutEmpty, 3, 4);

        this.lblMevcutBilgi = new System.Windows.Forms.Label
        {
            Name = "lblMevcutBilgi",
            Dock = System.Windows.Forms.DockStyle.Fill,
            AutoSize = false,
            ForeColor = System.Drawing.Color.DimGray,
            Padding = new System.Windows.Forms.Padding(4, 10, 4, 4),
            Text = "Mevcut yapı kipi HESABI DEĞİŞTİRMEZ. Aynı qt, aynı oturma, aynı sıvılaşma sonucu üretilir; yalnız raporun HÜKÜM KURAN cümleleri değişir.\r\n\r\nSebep: mevcut bir yapıda hesap 'sınır aşıldı' derse bu, yapının göçeceğini değil hesabın yapıyı açıklayamadığını söyler. Rapor her denetimde iki kanıtı ayrı ayrı yazar: hesabın söylediği ve yapının gösterdiği.\r\n\r\nBu bir muafiyet değildir: hesap sınırı aşarken yapı hasarsızsa, rapor yumuşamaz — ilave yük getirilmesi açıkça uygun görülmez.\r\n\r\nGözlenen durum 'Beyan edilmedi' bırakılırsa program hasar yokluğunu VARSAYMAZ; değerlendirmenin yalnız hesaba dayandığını yazar."
        };
        this.tlpMevcut.Controls.Add(this.lblMevcutBilgi, 0, 5);
        this.tlpMevcut.SetColumnSpan(this.lblMevcutBilgi, 4);
        this.tlpMevcut.SetRowSpan(this.lblMevcutBilgi, 3);

        this.tabMevcut.Controls.Add(this.tlpMevcut);

        // ---------------- Ekler ----------------
        this.tlpAttachments = new System.Windows.Forms.TableLayoutPanel
        {
            Name = "tlpAttachments",
            Dock = System.Windows.Forms.DockStyle.Fill,
            AutoScroll = true,
            Padding = new System.Windows.Forms.Padding(14),
            ColumnCount = 4,
            RowCount = 6
        };
        for (int i = 0; i < 4; i++) this.tlpAttachments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
        this.tlpAttachments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 190));
        this.tlpAttachments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38));
        this.tlpAttachments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 190));
        this.tlpAttachments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38));
        this.tlpAttachments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 190));
        this.tlpAttachments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38));

        System.Windows.Forms.PictureBox CreatePictureBox(string name, string tag)
        {
            var box = new System.Windows.Forms.PictureBox
            {
                Name = name,
                Dock = System.Windows.Forms.DockStyle.Fill,
                SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom,
                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle,
                BackColor = System.Drawing.Color.WhiteSmoke,
                TabStop = false,
                Tag = tag
            };
            return box;
        }

        this.picCover = CreatePictureBox("picCover", "CoverPhotoPath");
        this.btnCover = new System.Windows.Forms.Button { Name = "btnCover", Text = "Rapor Kapak Fotoğrafı [kapakss] — Seç...", Dock = System.Windows.Forms.DockStyle.Fill, Tag = "CoverPhotoPath" };
        this.btnCover.Click += attachmentSelect_Click;

        this.picSite = CreatePictureBox("picSite", "SitePhotoPath");
        this.btnSite = new System.Windows.Forms.Button { Name = "btnSite", Text = "Arazi / hava fotoğrafı [tkgmss] — Seç...", Dock = System.Windows.Forms.DockStyle.Fill, Tag = "SitePhotoPath" };
        this.btnSite.Click += attachmentSelect_Click;

        this.picSitePlan = CreatePictureBox("picSitePlan", "SitePlanPath");
        this.btnSitePlan = new System.Windows.Forms.Button { Name = "btnSitePlan", Text = "Vaziyet planı [vaziyetss] — Seç...", Dock = System.Windows.Forms.DockStyle.Fill, Tag = "SitePlanPath" };
        this.btnSitePlan.Click += attachmentSelect_Click;

        this.picStructuralSection = CreatePictureBox("picStructuralSection", "StructuralSectionPath");
        this.btnStructuralSection = new System.Windows.Forms.Button { Name = "btnStructuralSection", Text = "Bina kesiti [binaKesitss] — Seç...", Dock = System.Windows.Forms.DockStyle.Fill, Tag = "StructuralSectionPath" };
        this.btnStructuralSection.Click += attachmentSelect_Click;

        this.picBasePressure = CreatePictureBox("picBasePressure", "BasePressureImagePath");
        this.btnBasePressure = new System.Windows.Forms.Button { Name = "btnBasePressure", Text = "Yapı taban basınç görseli [tabanPss] — Seç...", Dock = System.Windows.Forms.DockStyle.Fill, Tag = "BasePressureImagePath" };
        this.btnBasePressure.Click += attachmentSelect_Click;

        this.picSoilSection = CreatePictureBox("picSoilSection", "SoilSectionImagePath");
        this.btnSoilSection = new System.Windows.Forms.Button { Name = "btnSoilSection", Text = "Zemin kesiti [zeminKesitss] — Seç...", Dock = System.Windows.Forms.DockStyle.Fill, Tag = "SoilSectionImagePath" };
        this.btnSoilSection.Click += attachmentSelect_Click;

        this.picVs30 = CreatePictureBox("picVs30", "Vs30ImagePath");
        this.btnVs30 = new System.Windows.Forms.Button { Name = "btnVs30", Text = "Vs30 / jeofizik görseli [vs30ss] — Seç...", Dock = System.Windows.Forms.DockStyle.Fill, Tag = "Vs30ImagePath" };
        this.btnVs30.Click += attachmentSelect_Click;

        this.tlpAttachments.Controls.Add(this.picCover, 0, 0);
        this.tlpAttachments.Controls.Add(this.picSite, 1, 0);
        this.tlpAttachments.Controls.Add(this.picSitePlan, 2, 0);
        this.tlpAttachments.Controls.Add(this.picStructuralSection, 3, 0);
        this.tlpAttachments.Controls.Add(this.btnCover, 0, 1);
        this.tlpAttachments.Controls.Add(this.btnSite, 1, 1);
        this.tlpAttachments.Controls.Add(this.btnSitePlan, 2, 1);
        this.tlpAttachments.Controls.Add(this.btnStructuralSection, 3, 1);
        this.tlpAttachments.Controls.Add(this.picBasePressure, 0, 2);
        this.tlpAttachments.Controls.Add(this.picVs30, 2, 2);
        this.tlpAttachments.Controls.Add(this.btnBasePressure, 0, 3);
        this.tlpAttachments.Controls.Add(this.btnVs30, 2, 3);

        // Rapora girecek zemin kesitleri (sondaj kesitleri)
        this.clbKesitler = new System.Windows.Forms.CheckedListBox
        {
            Name = "clbKesitler",
            Dock = System.Windows.Forms.DockStyle.Fill,
            CheckOnClick = true
        };
        this.clbKesitler.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbKesitler_ItemCheck);
        this.grpKesitler = new System.Windows.Forms.GroupBox
        {
            Name = "grpKesitler",
            Text = "Rapora girecek zemin kesitleri (Sondaj Kesitleri)",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Padding = new System.Windows.Forms.Padding(8)
        };
        this.grpKesitler.Controls.Add(this.clbKesitler);
        this.tlpAttachments.Controls.Add(this.grpKesitler, 1, 2);
        this.tlpAttachments.SetRowSpan(this.grpKesitler, 2);

        // Laboratuvar görselleri (çoklu)
        this.lstLabImages = new System.Windows.Forms.ListBox
        {
            Name = "lstLabImages",
            Dock = System.Windows.Forms.DockStyle.Fill,
        };
        this.btnLabAdd = new System.Windows.Forms.Button { Name = "btnLabAdd", Text = "+ Ekle", Width = 90 };
        this.btnLabRemove = new System.Windows.Forms.Button { Name = "btnLabRemove", Text = "Sil", Width = 70 };
        this.btnLabAdd.Click += new System.EventHandler(this.btnLabAdd_Click);
        this.btnLabRemove.Click += new System.EventHandler(this.btnLabRemove_Click);

        this.flpLabButtons = new System.Windows.Forms.FlowLayoutPanel
        {
            Name = "flpLabButtons",
            Dock = System.Windows.Forms.DockStyle.Bottom,
            FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight,
            Height = 36
        };
        this.flpLabButtons.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnLabAdd, this.btnLabRemove });

        this.grpLabImages = new System.Windows.Forms.GroupBox
        {
            Name = "grpLabImages",
            Text = "Laboratuvar sonuç görselleri (çoklu)",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Padding = new System.Windows.Forms.Padding(8)
        };
        this.grpLabImages.Controls.Add(this.lstLabImages);
        this.grpLabImages.Controls.Add(this.flpLabButtons);
        this.tlpAttachments.Controls.Add(this.grpLabImages, 3, 2);
        this.tlpAttachments.SetRowSpan(this.grpLabImages, 2);

        this.lblAttachNote = new System.Windows.Forms.Label
        {
            Name = "lblAttachNote",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Text = "Şablondaki resim alanları: kapakss, tkgmss, vaziyetss, binaKesitss, sondajBilgikesitss, sondajDss, vs30ss, afadss, tabanPss. Zemin kesitleri programın kendi çiziminden alınır (işaretli kesitler alt alta). Kullanıcı görselleri proje içinde saklanır; sondaj/etkin derinlik/AFAD gibi program grafikleri rapor motoru aşamasında otomatik üretilecektir.",
            AutoSize = false,
            ForeColor = System.Drawing.Color.DimGray,
            Padding = new System.Windows.Forms.Padding(4)
        };
        this.tlpAttachments.Controls.Add(this.lblAttachNote, 0, 4);
        this.tlpAttachments.SetColumnSpan(this.lblAttachNote, 4);
        this.tlpAttachments.SetRowSpan(this.lblAttachNote, 2);

        this.tabAttachments.Controls.Add(this.tlpAttachments);

        // ---------------- AFAD ----------------
        this.tabAfadInner = new System.Windows.Forms.TabControl { Name = "tabAfadInner", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tabSpectrum = new System.Windows.Forms.TabPage { Name = "tabSpectrum", Text = "Tasarım Spektrumu" };
        this.tabDyhd = new System.Windows.Forms.TabPage { Name = "tabDyhd", Text = "DYHD" };
        this.tabBks = new System.Windows.Forms.TabPage { Name = "tabBks", Text = "BKS" };
        this.tabDts = new System.Windows.Forms.TabPage { Name = "tabDts", Text = "DTS" };
        this.tabBys = new System.Windows.Forms.TabPage { Name = "tabBys", Text = "BYS" };

        this.tlpSpectrumRoot = new System.Windows.Forms.TableLayoutPanel
        {
            Name = "tlpSpectrumRoot",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Padding = new System.Windows.Forms.Padding(10),
            ColumnCount = 2,
            RowCount = 1
        };
        this.tlpSpectrumRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72));
        this.tlpSpectrumRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28));

        this.tlpSpectrumLeft = new System.Windows.Forms.TableLayoutPanel
        {
            Name = "tlpSpectrumLeft",
            Dock = System.Windows.Forms.DockStyle.Fill,
            ColumnCount = 4,
            RowCount = 9,
            Padding = new System.Windows.Forms.Padding(8)
        };
        this.tlpSpectrumLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150));
        this.tlpSpectrumLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
        this.tlpSpectrumLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150));
        this.tlpSpectrumLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50));
        for (int i = 0; i < 7; i++) this.tlpSpectrumLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34));
        this.tlpSpectrumLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38));
        this.tlpSpectrumLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));

        this.cmbAfadLevel = new System.Windows.Forms.ComboBox
        {
            Name = "cmbAfadLevel",
            Dock = System.Windows.Forms.DockStyle.Fill,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbAfadLevel.Items.AddRange(new object[] { "DD-1", "DD-2", "DD-3", "DD-4" });
        this.cmbAfadLevel.SelectedIndexChanged += new System.EventHandler(this.cmbAfadLevel_SelectedIndexChanged);

        this.lblAfadSiteClass = new System.Windows.Forms.Label
        {
            Name = "lblAfadSiteClass",
            Dock = System.Windows.Forms.DockStyle.Fill,
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
            Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold)
        };

        this.lblAfadLeft0 = CreateGenericRootLabel("lblAfadLeft0", "Deprem Yer Hareketi", 0);
        this.lblAfadLeft0.Location = new System.Drawing.Point(8, 8);
        this.lblAfadLeft0.Size = new System.Drawing.Size(150, 34);
        
        this.lblAfadRight0 = CreateGenericRootLabel("lblAfadRight0", "Yerel Zemin Sınıfı", 0);
        this.lblAfadRight0.Location = new System.Drawing.Point(400, 8);
        this.lblAfadRight0.Size = new System.Drawing.Size(150, 34);

        this.tlpSpectrumLeft.Controls.Add(this.lblAfadLeft0, 0, 0);
        this.tlpSpectrumLeft.Controls.Add(this.cmbAfadLevel, 1, 0);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadRight0, 2, 0);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadSiteClass, 3, 0);

        this.lblAfadLeft1 = CreateGenericRootLabel("lblAfadLeft1", "Ss", 1);
        this.txtAfadSs = new System.Windows.Forms.TextBox { Name = "txtAfadSs", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblAfadRight1 = CreateGenericRootLabel("lblAfadRight1", "S1", 1);
        this.txtAfadS1 = new System.Windows.Forms.TextBox { Name = "txtAfadS1", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadLeft1, 0, 1);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadSs, 1, 1);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadRight1, 2, 1);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadS1, 3, 1);

        this.lblAfadLeft2 = CreateGenericRootLabel("lblAfadLeft2", "PGA (g)", 2);
        this.txtAfadPga = new System.Windows.Forms.TextBox { Name = "txtAfadPga", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblAfadRight2 = CreateGenericRootLabel("lblAfadRight2", "PGV (cm/s)", 2);
        this.txtAfadPgv = new System.Windows.Forms.TextBox { Name = "txtAfadPgv", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadLeft2, 0, 2);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadPga, 1, 2);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadRight2, 2, 2);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadPgv, 3, 2);

        this.lblAfadLeft3 = CreateGenericRootLabel("lblAfadLeft3", "Fs", 3);
        this.txtAfadFs = new System.Windows.Forms.TextBox { Name = "txtAfadFs", Dock = System.Windows.Forms.DockStyle.Fill };
        this.lblAfadRight3 = CreateGenericRootLabel("lblAfadRight3", "F1", 3);
        this.txtAfadF1 = new System.Windows.Forms.TextBox { Name = "txtAfadF1", Dock = System.Windows.Forms.DockStyle.Fill };
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadLeft3, 0, 3);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadFs, 1, 3);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadRight3, 2, 3);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadF1, 3, 3);

        this.lblAfadLeft4 = CreateGenericRootLabel("lblAfadLeft4", "SDS", 4);
        this.txtAfadSds = new System.Windows.Forms.TextBox { Name = "txtAfadSds", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, BackColor = System.Drawing.SystemColors.Control };
        this.lblAfadRight4 = CreateGenericRootLabel("lblAfadRight4", "SD1", 4);
        this.txtAfadSd1 = new System.Windows.Forms.TextBox { Name = "txtAfadSd1", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, BackColor = System.Drawing.SystemColors.Control };
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadLeft4, 0, 4);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadSds, 1, 4);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadRight4, 2, 4);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadSd1, 3, 4);

        this.lblAfadLeft5 = CreateGenericRootLabel("lblAfadLeft5", "TA (s)", 5);
        this.txtAfadTa = new System.Windows.Forms.TextBox { Name = "txtAfadTa", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, BackColor = System.Drawing.SystemColors.Control };
        this.lblAfadRight5 = CreateGenericRootLabel("lblAfadRight5", "TB (s)", 5);
        this.txtAfadTb = new System.Windows.Forms.TextBox { Name = "txtAfadTb", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, BackColor = System.Drawing.SystemColors.Control };
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadLeft5, 0, 5);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadTa, 1, 5);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadRight5, 2, 5);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadTb, 3, 5);

        this.lblAfadLeft6 = CreateGenericRootLabel("lblAfadLeft6", "TL (s)", 6);
        this.txtAfadTl = new System.Windows.Forms.TextBox { Name = "txtAfadTl", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, BackColor = System.Drawing.SystemColors.Control };
        this.lblAfadRight6 = CreateGenericRootLabel("lblAfadRight6", "", 6);
        this.btnAfadCalculate = new System.Windows.Forms.Button
        {
            Name = "btnAfadCalculate",
            Text = "HESAPLA VE GRAFİĞİ OLUŞTUR",
            Dock = System.Windows.Forms.DockStyle.Fill,
            BackColor = System.Drawing.Color.FromArgb(39, 120, 181),
            ForeColor = System.Drawing.Color.White,
            FlatStyle = System.Windows.Forms.FlatStyle.Flat
        };
        this.btnAfadCalculate.Click += new System.EventHandler(this.btnAfadCalculate_Click);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadLeft6, 0, 6);
        this.tlpSpectrumLeft.Controls.Add(this.txtAfadTl, 1, 6);
        this.tlpSpectrumLeft.Controls.Add(this.lblAfadRight6, 2, 6);
        this.tlpSpectrumLeft.Controls.Add(this.btnAfadCalculate, 3, 6);

        // Rapora basılacak DD-n spektrumlarının seçimi.
        this.flpDdReport = new System.Windows.Forms.FlowLayoutPanel
        {
            Name = "flpDdReport",
            Dock = System.Windows.Forms.DockStyle.Fill,
            FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight,
            WrapContents = false,
            Padding = new System.Windows.Forms.Padding(4, 4, 0, 0),
        };
        this.lblDdReport = new System.Windows.Forms.Label
        {
            Name = "lblDdReport",
            Text = "Rapora ekle:",
            AutoSize = true,
            Margin = new System.Windows.Forms.Padding(0, 5, 8, 0),
            Font = new System.Drawing.Font("Segoe UI Semibold", 9F),
        };
        this.flpDdReport.Controls.Add(this.lblDdReport);
        this.chkReportDd1 = new System.Windows.Forms.CheckBox { Name = "chkReportDd1", Text = "DD-1", AutoSize = true, Margin = new System.Windows.Forms.Padding(6, 3, 8, 0) };
        this.chkReportDd2 = new System.Windows.Forms.CheckBox { Name = "chkReportDd2", Text = "DD-2", AutoSize = true, Margin = new System.Windows.Forms.Padding(6, 3, 8, 0), Checked = true };
        this.chkReportDd3 = new System.Windows.Forms.CheckBox { Name = "chkReportDd3", Text = "DD-3", AutoSize = true, Margin = new System.Windows.Forms.Padding(6, 3, 8, 0) };
        this.chkReportDd4 = new System.Windows.Forms.CheckBox { Name = "chkReportDd4", Text = "DD-4", AutoSize = true, Margin = new System.Windows.Forms.Padding(6, 3, 8, 0) };
        this.chkReportDd1.CheckedChanged += new System.EventHandler(this.afadReportSelection_CheckedChanged);
        this.chkReportDd2.CheckedChanged += new System.EventHandler(this.afadReportSelection_CheckedChanged);
        this.chkReportDd3.CheckedChanged += new System.EventHandler(this.afadReportSelection_CheckedChanged);
        this.chkReportDd4.CheckedChanged += new System.EventHandler(this.afadReportSelection_CheckedChanged);
        this.flpDdReport.Controls.Add(this.chkReportDd1);
        this.flpDdReport.Controls.Add(this.chkReportDd2);
        this.flpDdReport.Controls.Add(this.chkReportDd3);
        this.flpDdReport.Controls.Add(this.chkReportDd4);
        this.tlpSpectrumLeft.Controls.Add(this.flpDdReport, 0, 7);
        this.tlpSpectrumLeft.SetColumnSpan(this.flpDdReport, 4);

        this.pnlSpectrum = new System.Windows.Forms.Panel
        {
            Name = "pnlSpectrum",
            Dock = System.Windows.Forms.DockStyle.Fill,
            BackColor = System.Drawing.Color.White,
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle
        };
        this.pnlSpectrum.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSpectrum_Paint);
        this.tlpSpectrumLeft.Controls.Add(this.pnlSpectrum, 0, 8);
        this.tlpSpectrumLeft.SetColumnSpan(this.pnlSpectrum, 4);

        this.dgvAfadSummary = new System.Windows.Forms.DataGridView
        {
            Name = "dgvAfadSummary",
            Dock = System.Windows.Forms.DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            ReadOnly = true,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill
        };
        this.dgvAfadSummary.Columns.Add("p", "Parametre");
        this.dgvAfadSummary.Columns.Add("v", "Değer");

        this.tlpSpectrumRoot.Controls.Add(this.tlpSpectrumLeft, 0, 0);
        this.tlpSpectrumRoot.Controls.Add(this.dgvAfadSummary, 1, 0);
        this.tabSpectrum.Controls.Add(this.tlpSpectrumRoot);

        this.rtbDyhd = new System.Windows.Forms.RichTextBox
        {
            Name = "rtbDyhd",
            Dock = System.Windows.Forms.DockStyle.Fill,
            ReadOnly = true,
            Font = new System.Drawing.Font("Tahoma", 10F)
        };
        this.tabDyhd.Controls.Add(this.rtbDyhd);

        this.tlpBksRoot = new System.Windows.Forms.TableLayoutPanel { Name = "tlpBksRoot", Dock = System.Windows.Forms.DockStyle.Fill, Padding = new System.Windows.Forms.Padding(10), ColumnCount = 1, RowCount = 2 };
        this.cmbBks = new System.Windows.Forms.ComboBox { Name = "cmbBks", Width = 140, DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList };
        this.cmbBks.Items.AddRange(new object[] { "1", "2", "3" });
        this.cmbBks.SelectedIndexChanged += new System.EventHandler(this.classification_SelectedIndexChanged);
        this.flpBksTop = new System.Windows.Forms.FlowLayoutPanel { Name = "flpBksTop", Dock = System.Windows.Forms.DockStyle.Fill, FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight, WrapContents = false };
        this.lblBksCaption = new System.Windows.Forms.Label { Name = "lblBksCaption", Text = "Bina Kullanım Sınıfı:", AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 9, 8, 0) };
        this.flpBksTop.Controls.Add(this.lblBksCaption);
        this.flpBksTop.Controls.Add(this.cmbBks);
        this.dgvBks = new System.Windows.Forms.DataGridView { Name = "dgvBks", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill };
        this.tlpBksRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42));
        this.tlpBksRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));
        this.tlpBksRoot.Controls.Add(this.flpBksTop, 0, 0);
        this.tlpBksRoot.Controls.Add(this.dgvBks, 0, 1);
        this.tabBks.Controls.Add(this.tlpBksRoot);

        this.tlpDtsRoot = new System.Windows.Forms.TableLayoutPanel { Name = "tlpDtsRoot", Dock = System.Windows.Forms.DockStyle.Fill, Padding = new System.Windows.Forms.Padding(10), ColumnCount = 1, RowCount = 2 };
        this.cmbDts = new System.Windows.Forms.ComboBox { Name = "cmbDts", Width = 140, DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList };
        this.cmbDts.Items.AddRange(new object[] { "1", "1a", "2", "2a", "3", "3a", "4", "4a" });
        // DTS elle seçilemez; combo yalnız otomatik belirlenen değeri gösterir.
        this.cmbDts.Enabled = false;
        this.cmbDts.BackColor = System.Drawing.SystemColors.Control;
        this.flpDtsTop = new System.Windows.Forms.FlowLayoutPanel { Name = "flpDtsTop", Dock = System.Windows.Forms.DockStyle.Fill, FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight, WrapContents = false };
        this.lblDtsCaption = new System.Windows.Forms.Label { Name = "lblDtsCaption", Text = "Deprem Tasarım Sınıfı:", AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 9, 8, 0) };
        this.lblDtsNote = new System.Windows.Forms.Label { Name = "lblDtsNote", Text = "DTS elle seçilmez: BKS ve DD-2 SDS değerinden TBDY 2018 Tablo 3.2'ye göre otomatik belirlenir.", AutoSize = true, Margin = new System.Windows.Forms.Padding(12, 9, 0, 0), Font = new System.Drawing.Font("Segoe UI Semibold", 9F), ForeColor = System.Drawing.Color.FromArgb(31, 55, 79) };
        this.flpDtsTop.Controls.Add(this.lblDtsCaption);
        this.flpDtsTop.Controls.Add(this.cmbDts);
        this.flpDtsTop.Controls.Add(this.lblDtsNote);
        this.dgvDts = new System.Windows.Forms.DataGridView { Name = "dgvDts", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill };
        this.tlpDtsRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42));
        this.tlpDtsRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));
        this.tlpDtsRoot.Controls.Add(this.flpDtsTop, 0, 0);
        this.tlpDtsRoot.Controls.Add(this.dgvDts, 0, 1);
        this.tabDts.Controls.Add(this.tlpDtsRoot);

        this.tlpBysRoot = new System.Windows.Forms.TableLayoutPanel { Name = "tlpBysRoot", Dock = System.Windows.Forms.DockStyle.Fill, Padding = new System.Windows.Forms.Padding(10), ColumnCount = 1, RowCount = 2 };
        this.cmbBys = new System.Windows.Forms.ComboBox { Name = "cmbBys", Width = 140, DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList };
        this.cmbBys.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
        this.cmbBys.SelectedIndexChanged += new System.EventHandler(this.classification_SelectedIndexChanged);
        this.flpBysTop = new System.Windows.Forms.FlowLayoutPanel { Name = "flpBysTop", Dock = System.Windows.Forms.DockStyle.Fill, FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight, WrapContents = false };
        this.lblBysCaption = new System.Windows.Forms.Label { Name = "lblBysCaption", Text = "Bina Yükseklik Sınıfı:", AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 9, 8, 0) };
        this.flpBysTop.Controls.Add(this.lblBysCaption);
        this.flpBysTop.Controls.Add(this.cmbBys);
        this.dgvBys = new System.Windows.Forms.DataGridView { Name = "dgvBys", Dock = System.Windows.Forms.DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill };
        this.tlpBysRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42));
        this.tlpBysRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));
        this.tlpBysRoot.Controls.Add(this.flpBysTop, 0, 0);
        this.tlpBysRoot.Controls.Add(this.dgvBys, 0, 1);
        this.tabBys.Controls.Add(this.tlpBysRoot);

        this.tabAfadInner.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabSpectrum, this.tabDyhd, this.tabBks, this.tabDts, this.tabBys });
        this.tabAfad.Controls.Add(this.tabAfadInner);

        // ---------------- Sondaj Derinliği ----------------
        this.tlpDepthRoot = new System.Windows.Forms.TableLayoutPanel
        {
            Name = "tlpDepthRoot",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Padding = new System.Windows.Forms.Padding(12),
            ColumnCount = 2,
            RowCount = 3
        };
        this.tlpDepthRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 62));
        this.tlpDepthRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38));
        this.tlpDepthRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44));
        this.tlpDepthRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 55));
        this.tlpDepthRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 45));

        this.flpDepthTop = new System.Windows.Forms.FlowLayoutPanel
        {
            Name = "flpDepthTop",
            Dock = System.Windows.Forms.DockStyle.Fill,
            FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight,
            WrapContents = false
        };
        this.lblDepthBorehole = new System.Windows.Forms.Label { Name = "lblDepthBorehole", Text = "Sondaj:", AutoSize = true, Margin = new System.Windows.Forms.Padding(0, 9, 6, 0) };
        this.flpDepthTop.Controls.Add(this.lblDepthBorehole);
        this.cmbDepthBorehole = new System.Windows.Forms.ComboBox
        {
            Name = "cmbDepthBorehole",
            Width = 160,
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList
        };
        this.cmbDepthBorehole.SelectedIndexChanged += new System.EventHandler(this.cmbDepthBorehole_SelectedIndexChanged);
        this.flpDepthTop.Controls.Add(this.cmbDepthBorehole);
        this.chkDepthOnePointFiveB = new System.Windows.Forms.CheckBox
        {
            Name = "chkDepthOnePointFiveB",
            Text = "1,5·B kontrolünü de uygula",
            AutoSize = true,
            Margin = new System.Windows.Forms.Padding(15, 7, 0, 0)
        };
        this.chkDepthOnePointFiveB.CheckedChanged += new System.EventHandler(this.chkDepthOnePointFiveB_CheckedChanged);
        this.flpDepthTop.Controls.Add(this.chkDepthOnePointFiveB);
        this.btnDepthRefresh = new System.Windows.Forms.Button { Name = "btnDepthRefresh", Text = "Etkin Derinliği Hesapla", Width = 165 };
        this.btnDepthRefresh.Click += new System.EventHandler(this.btnDepthCalculate_Click);
        this.flpDepthTop.Controls.Add(this.btnDepthRefresh);
        this.tlpDepthRoot.Controls.Add(this.flpDepthTop, 0, 0);
        this.tlpDepthRoot.SetColumnSpan(this.flpDepthTop, 2);

        this.dgvDepthCheck = new System.Windows.Forms.DataGridView
        {
            Name = "dgvDepthCheck",
            Dock = System.Windows.Forms.DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill
        };
        this.dgvDepthCheck.Columns.Add("bh", "Sondaj");
        this.dgvDepthCheck.Columns.Add("actual", "Mevcut Derinlik (m)");
        this.dgvDepthCheck.Columns.Add("effective", "Etkin Derinlik (m)");
        this.dgvDepthCheck.Columns.Add("required", "Gerekli Derinlik (m)");
        this.dgvDepthCheck.Columns.Add("result", "Sonuç");
        this.tlpDepthRoot.Controls.Add(this.dgvDepthCheck, 0, 1);

        this.pnlDepth = new System.Windows.Forms.Panel
        {
            Name = "pnlDepth",
            Dock = System.Windows.Forms.DockStyle.Fill,
            BackColor = System.Drawing.Color.White,
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle
        };
        this.pnlDepth.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDepth_Paint);
        this.tlpDepthRoot.Controls.Add(this.pnlDepth, 1, 1);

        this.lblDepthResult = new System.Windows.Forms.Label
        {
            Name = "lblDepthResult",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Padding = new System.Windows.Forms.Padding(8),
            Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold),
            ForeColor = System.Drawing.Color.FromArgb(31, 55, 79)
        };
        this.tlpDepthRoot.Controls.Add(this.lblDepthResult, 0, 2);
        this.tlpDepthRoot.SetColumnSpan(this.lblDepthResult, 2);

        this.tabBoreholeDepth.Controls.Add(this.tlpDepthRoot);

        this.tlpTemplateRoot = new System.Windows.Forms.TableLayoutPanel
        {
            Name = "tlpTemplateRoot",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Padding = new System.Windows.Forms.Padding(14),
            ColumnCount = 2,
            RowCount = 4
        };
        this.tlpTemplateRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300));
        this.tlpTemplateRoot.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100));
        this.tlpTemplateRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34));
        this.tlpTemplateRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40));
        this.tlpTemplateRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));
        this.tlpTemplateRoot.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70));

        this.txtTemplateFolder = new System.Windows.Forms.TextBox
        {
            Name = "txtTemplateFolder",
            Dock = System.Windows.Forms.DockStyle.Fill,
            ReadOnly = true,
            BackColor = System.Drawing.SystemColors.Control
        };
        this.tlpTemplateRoot.Controls.Add(this.txtTemplateFolder, 0, 0);
        this.tlpTemplateRoot.SetColumnSpan(this.txtTemplateFolder, 2);

        this.flpTemplateButtons = new System.Windows.Forms.FlowLayoutPanel
        {
            Name = "flpTemplateButtons",
            Dock = System.Windows.Forms.DockStyle.Fill,
            FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight,
            WrapContents = false
        };
        this.btnTemplateRefresh = new System.Windows.Forms.Button { Name = "btnTemplateRefresh", Text = "Listeyi Yenile", AutoSize = true, Height = 30 };
        this.btnTemplateAdd = new System.Windows.Forms.Button { Name = "btnTemplateAdd", Text = "Rapor Taslağı Ekle", AutoSize = true, Height = 30 };
        this.btnTemplateOpenFolder = new System.Windows.Forms.Button { Name = "btnTemplateOpenFolder", Text = "Şablon Klasörünü Aç", AutoSize = true, Height = 30 };
        this.btnTemplateRestoreDefault = new System.Windows.Forms.Button { Name = "btnTemplateRestoreDefault", Text = "Varsayılanı Geri Yükle", AutoSize = true, Height = 30 };
        this.btnTemplateValidate = new System.Windows.Forms.Button { Name = "btnTemplateValidate", Text = "Şablonu Doğrula", AutoSize = true, Height = 30 };
        this.btnTemplateRefresh.Click += new System.EventHandler(this.btnTemplateRefresh_Click);
        this.btnTemplateAdd.Click += new System.EventHandler(this.btnTemplateAdd_Click);
        this.btnTemplateOpenFolder.Click += new System.EventHandler(this.btnTemplateOpenFolder_Click);
        this.btnTemplateRestoreDefault.Click += new System.EventHandler(this.btnTemplateRestoreDefault_Click);
        this.btnTemplateValidate.Click += new System.EventHandler(this.btnTemplateValidate_Click);
        this.flpTemplateButtons.Controls.Add(this.btnTemplateRefresh);
        this.flpTemplateButtons.Controls.Add(this.btnTemplateAdd);
        this.flpTemplateButtons.Controls.Add(this.btnTemplateOpenFolder);
        this.flpTemplateButtons.Controls.Add(this.btnTemplateRestoreDefault);
        this.flpTemplateButtons.Controls.Add(this.btnTemplateValidate);
        this.tlpTemplateRoot.Controls.Add(this.flpTemplateButtons, 0, 1);
        this.tlpTemplateRoot.SetColumnSpan(this.flpTemplateButtons, 2);

        this.lstTemplates = new System.Windows.Forms.ListBox
        {
            Name = "lstTemplates",
            Dock = System.Windows.Forms.DockStyle.Fill
        };
        this.lstTemplates.SelectedIndexChanged += new System.EventHandler(this.lstTemplates_SelectedIndexChanged);
        this.tlpTemplateRoot.Controls.Add(this.lstTemplates, 0, 2);

        this.lblTemplateInfo = new System.Windows.Forms.Label
        {
            Name = "lblTemplateInfo",
            Dock = System.Windows.Forms.DockStyle.Fill,
            Padding = new System.Windows.Forms.Padding(12),
            Text = "Programın varsayılan rapor şablonu listede en üstte gösterilir. Kullanıcı aynı placeholder adlarını koruyarak kendi Word şablonunu bu klasöre ekleyebilir; belediye/kurum formatları böylece ayrı ayrı saklanabilir.",
            ForeColor = System.Drawing.Color.DimGray
        };
        this.tlpTemplateRoot.Controls.Add(this.lblTemplateInfo, 1, 2);
        this.tlpTemplateRoot.SetRowSpan(this.lblTemplateInfo, 2);

        this.tabTemplate.Controls.Add(this.tlpTemplateRoot);

        this.tabCustomInner.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabGeneral, this.tabAttachments, this.tabAfad, this.tabBoreholeDepth, this.tabMevcut });
        this.tabCustom.Controls.Add(this.tabCustomInner);

        // ---------------- Alt Düğmeler ----------------
        this.pnlFooterButtons = new System.Windows.Forms.Panel
        {
            Name = "pnlFooterButtons",
            Dock = System.Windows.Forms.DockStyle.Bottom,
            Height = 66,
            Padding = new System.Windows.Forms.Padding(10)
        };

        this.btnBuildReport = new System.Windows.Forms.Button { Name = "btnBuildReport", Text = "Rapor Oluştur", Size = new System.Drawing.Size(130, 36) };
        this.btnSaveSettings = new System.Windows.Forms.Button { Name = "btnSaveSettings", Text = "Kaydet", Size = new System.Drawing.Size(95, 36) };
        this.btnPreview = new System.Windows.Forms.Button { Name = "btnPreview", Text = "DOCX Aç", Size = new System.Drawing.Size(90, 36), Enabled = false };
        this.btnPreviewPdf = new System.Windows.Forms.Button { Name = "btnPreviewPdf", Text = "PDF Aç", Size = new System.Drawing.Size(80, 36), Enabled = false };
        this.btnOpenOutputFolder = new System.Windows.Forms.Button { Name = "btnOpenOutputFolder", Text = "Klasörü Aç", Size = new System.Drawing.Size(95, 36), Enabled = false };

        this.btnBuildReport.Location = new System.Drawing.Point(10, 10);
        this.btnSaveSettings.Location = new System.Drawing.Point(148, 10);
        this.btnPreview.Location = new System.Drawing.Point(251, 10);
        this.btnPreviewPdf.Location = new System.Drawing.Point(349, 10);
        this.btnOpenOutputFolder.Location = new System.Drawing.Point(437, 10);

        this.btnBuildReport.Click += new System.EventHandler(this.btnBuildReport_Click);
        this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
        this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
        this.btnPreviewPdf.Click += new System.EventHandler(this.btnPreviewPdf_Click);
        this.btnOpenOutputFolder.Click += new System.EventHandler(this.btnOpenOutputFolder_Click);

        // Raporlama ilerleme çubuğu
        this.prgReport = new System.Windows.Forms.ProgressBar { Name = "prgReport", Location = new System.Drawing.Point(540, 14), Size = new System.Drawing.Size(150, 28), Minimum = 0, Maximum = 100, Value = 0 };
        this.lblFooterStatus = new System.Windows.Forms.Label
        {
            Name = "lblFooterStatus",
            AutoSize = false,
            Location = new System.Drawing.Point(700, 8),
            Size = new System.Drawing.Size(455, 42),
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
            ForeColor = System.Drawing.Color.DimGray
        };

        this.pnlFooterButtons.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnBuildReport, this.btnSaveSettings, this.btnPreview, this.btnPreviewPdf, this.btnOpenOutputFolder, this.prgReport, this.lblFooterStatus });

        // ---------------- Form ----------------
        this.Controls.Add(this.tabRoot);
        this.Controls.Add(this.pnlFooterButtons);

        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReportSetupForm_FormClosing);

        this.Text = "BrireVio Oluşturma";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.MinimumSize = new System.Drawing.Size(1060, 760);
        this.ClientSize = new System.Drawing.Size(1180, 820);
        this.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.Name = "ReportSetupForm";
    }
}
