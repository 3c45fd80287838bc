/*
 * Shows a project's laboratory test results in an editable grid and keeps the project's list of
 * results in step with it. Yukle fills the grid from the model, and every cell edit, row removal
 * or unit conversion runs TabloyuModeleAktar. That method clears the model list and rebuilds it
 * from every grid row. Each row also gets two derived cells: a USCS symbol classified from the
 * row, tinted when it disagrees with the entered sheet value, and the sample's depth range looked
 * up by its ID. The _yukleniyor flag is raised while code writes cells, so the change handlers do
 * not rebuild the model halfway through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>Laboratuvar sonuçları — doğal su, birim hacim ağırlık, Atterberg, elek, kesme kutusu, üç-eksenli,
/// konsolidasyon, şişme, kaya ve kimyasal deney verilerinin girildiği tablo. Satırda numune kimliği seçilir;
/// sondaj/çukur kayıtlarındaki numune derinliği okunup salt-okunur sütunda gösterilir. USCS sınıfı satır verisinden
/// hesaplanır ve föydeki değerle uyuşmazsa hücre işaretlenir.</summary>
public class LabSekmesi : SekmeTabani
{
    /// <summary>
    /// Display formats for numbers written into cells: one, two or three decimals, or whole
    /// numbers, chosen per column in Yukle.
    /// </summary>
    private const string BicimOndalik1 = "0.0";
    private const string BicimOndalik2 = "0.00";
    private const string BicimOndalik3 = "0.000";
    private const string BicimTam = "0";

    /// <summary>
    /// Builds the controls, then attaches the shared grid helpers, which depend on the columns
    /// already existing.
    /// </summary>
    public LabSekmesi()
    {
        KurTasarim();
        tgvVeri.AutoGenerateColumns = false;
        // EkleSonraki is handed over as the callback, so grid actions bound here also take a
        // snapshot and rebuild the model.
        GridYardim.KisayollariBagla(tgvVeri, EkleSonraki);
        GridYardim.YapistirmadaAtla(kNumuneDerin);
        // Only free-text numeric columns are listed; the ID, report number, checkbox, combo,
        // derived and remark columns are not.
        GridYardim.SayiHucreleriniRenklendir(tgvVeri,
            "kSm", "kGn", "kGcurKuru", "kGs", "kN", "kLL", "kPL", "kGcExcel", "kS200", "kAC", "kCu", "kCc",
            "kCd", "kPhiD", "kUyC", "kUyPhi", "kUyCu", "kQu", "kKonCc", "kKonCr", "kPc", "kCv", "kSb", "kSy",
            "kNokta", "kKayaUcs", "kGKayaCur", "kPh", "kSO4", "kCl", "kOrg");
    }

    private Panel uPanel;
    private Label uBaslik;
    private Button uSil;
    private Button uCuKPa;
    private DataGridView tgvVeri;
    private Label uNot;
    /// <summary>
    /// Sample ID picker; its items come from NumuneListesiniDoldur, so a stored ID can only be
    /// shown once that list has been filled.
    /// </summary>
    private DataGridViewComboBoxColumn kNumune;
    private DataGridViewTextBoxColumn kLabNo;
    /// <summary>
    /// Derived and read-only, filled by NumuneDerinligiGoster from the selected sample ID.
    /// </summary>
    private DataGridViewTextBoxColumn kNumuneDerin;
    private DataGridViewTextBoxColumn kSm;
    private DataGridViewTextBoxColumn kGn;
    private DataGridViewTextBoxColumn kGcurKuru;
    private DataGridViewTextBoxColumn kGs;
    private DataGridViewTextBoxColumn kN;
    private DataGridViewTextBoxColumn kLL;
    private DataGridViewTextBoxColumn kPL;
    private DataGridViewCheckBoxColumn kNp;
    private DataGridViewTextBoxColumn kGcExcel;
    private DataGridViewTextBoxColumn kS200;
    private DataGridViewTextBoxColumn kAC;
    private DataGridViewTextBoxColumn kCu;
    private DataGridViewTextBoxColumn kCc;
    private DataGridViewTextBoxColumn kUscsFoy;
    /// <summary>
    /// Derived and read-only, holding the symbol SatiriDegertemlendir computes; it is never read
    /// back into the model.
    /// </summary>
    private DataGridViewTextBoxColumn kUscsB;
    private DataGridViewTextBoxColumn kCd;
    private DataGridViewTextBoxColumn kPhiD;
    private DataGridViewComboBoxColumn kUucTip;
    private DataGridViewTextBoxColumn kUyC;
    private DataGridViewTextBoxColumn kUyPhi;
    private DataGridViewTextBoxColumn kUyCu;
    private DataGridViewTextBoxColumn kQu;
    private DataGridViewTextBoxColumn kKonCc;
    private DataGridViewTextBoxColumn kKonCr;
    private DataGridViewTextBoxColumn kPc;
    private DataGridViewTextBoxColumn kCv;
    private DataGridViewTextBoxColumn kSb;
    private DataGridViewTextBoxColumn kSy;
    private DataGridViewTextBoxColumn kNokta;
    private DataGridViewTextBoxColumn kKayaUcs;
    private DataGridViewTextBoxColumn kGKayaCur;
    private DataGridViewTextBoxColumn kPh;
    private DataGridViewTextBoxColumn kSO4;
    private DataGridViewTextBoxColumn kCl;
    private DataGridViewTextBoxColumn kOrg;
    private DataGridViewTextBoxColumn kAciklama;

    private void KurTasarim()
    {
        SuspendLayout();
        uPanel = new Panel { Dock = DockStyle.Top, Height = 50, BackColor = Color.FromArgb(242, 246, 249), Name = "uPanel" };
        uBaslik = new Label { Dock = DockStyle.Fill, Padding = new Padding(14, 0, 0, 0), Font = new Font("Segoe UI", 10.5f, FontStyle.Bold), ForeColor = Color.FromArgb(31, 55, 79), TextAlign = ContentAlignment.MiddleLeft, Text = "Laboratuvar Sonuçları — ÜÇ-Eksenli Dayanım değerleri bu sekmede", Name = "uBaslik" };
        uSil = new Button { Dock = DockStyle.Right, Width = 110, Text = "＋ Satır Ekle", Name = "uEkle", FlatStyle = FlatStyle.Flat, Margin = new Padding(4), BackColor = Color.FromArgb(192, 57, 43), ForeColor = Color.White };
        uSil.Click += uSil_Click;
        uCuKPa = new Button { Dock = DockStyle.Right, Width = 240, Text = "σ(kN/m²) Hücrelerini kPa'ya Çevir (×9.80665)", Name = "uCuKPa", FlatStyle = FlatStyle.Flat, Margin = new Padding(4), BackColor = Color.White };
        // Multiplies each selected editable number cell by 9.80665 and rounds the result to one
        // decimal, then saves once.
        uCuKPa.Click += (_, _) =>
        {
            // The filter drops read-only derived cells, the new-row placeholder, and checkbox and
            // combo cells, so only typed values are converted.
            List<DataGridViewCell> sec = tgvVeri.SelectedCells.Cast<DataGridViewCell>().Where(DogurDusunulenHucre).ToList();
            if (sec.Count == 0) { MessageHelper.ShowMessage("En az bir adet σ(kN/m²) hücresini seçip tekrar deneyin (pas geç'ten önce hücre seçilmiş olmalı).", "Sm Değerleri"); return; }
            // The snapshot is taken before any cell changes, so the whole conversion counts as one
            // step.
            _durum?.AnlikGoruntuAl();
            // Raised so that each Value assignment below does not fire CellValueChanged and
            // rebuild the model cell by cell.
            _yukleniyor = true;
            int degisen = 0;
            // Cells that do not parse as numbers are skipped and not counted. For example, 10
            // becomes 98.0665, which rounds to 98.1.
            try { foreach (DataGridViewCell c in sec) { double? d = GridYardim.ParseNumber(c.Value); if (d.HasValue) { c.Value = GridYardim.FormatNumber(Math.Round(d.Value * 9.80665, 1), BicimOndalik1); degisen++; } } } finally { _yukleniyor = false; }
            // If no cell was converted, the model is left alone and no change is reported.
            if (degisen > 0) { TabloyuModeleAktar(); Degisti(); }
        };

        // DisplayStyle Nothing hides the drop-down arrow until the cell is being edited.
        kNumune = new DataGridViewComboBoxColumn { Name = "kNumune", HeaderText = "Numune Kimliği", FillWeight = 70f, SortMode = DataGridViewColumnSortMode.NotSortable, FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
        kLabNo = new DataGridViewTextBoxColumn { Name = "kLabNo", HeaderText = "Lab. Rapor No", FillWeight = 55f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kNumuneDerin = new DataGridViewTextBoxColumn { Name = "kNumuneDerin", HeaderText = "Numune Derinliği", FillWeight = 55f, SortMode = DataGridViewColumnSortMode.NotSortable, ReadOnly = true, DefaultCellStyle = { BackColor = Color.FromArgb(242, 243, 245) } };
        kSm = new DataGridViewTextBoxColumn { Name = "kSm", HeaderText = "Sm %", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kGn = new DataGridViewTextBoxColumn { Name = "kGn", HeaderText = "γn kg/m³", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kGcurKuru = new DataGridViewTextBoxColumn { Name = "kGcurKuru", HeaderText = "γkuru kg/m³", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kGs = new DataGridViewTextBoxColumn { Name = "kGs", HeaderText = "Gs", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kN = new DataGridViewTextBoxColumn { Name = "kN", HeaderText = "n (e değil)", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kLL = new DataGridViewTextBoxColumn { Name = "kLL", HeaderText = "LL", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kPL = new DataGridViewTextBoxColumn { Name = "kPL", HeaderText = "PL", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kNp = new DataGridViewCheckBoxColumn { Name = "kNp", HeaderText = "NP", FillWeight = 30f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kGcExcel = new DataGridViewTextBoxColumn { Name = "kGcExcel", HeaderText = "No.4 Kalan %", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kS200 = new DataGridViewTextBoxColumn { Name = "kS200", HeaderText = "No.200 Geçen %", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kAC = new DataGridViewTextBoxColumn { Name = "kAC", HeaderText = "0.074 (<0.002) %", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kCu = new DataGridViewTextBoxColumn { Name = "kCu", HeaderText = "Cu (yanlızca)", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kCc = new DataGridViewTextBoxColumn { Name = "kCc", HeaderText = "Cc (hesap)", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kUscsFoy = new DataGridViewTextBoxColumn { Name = "kUscsFoy", HeaderText = "USCS (Föy)", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kUscsB = new DataGridViewTextBoxColumn { Name = "kUscsB", HeaderText = "USCS İşaretçi (yanlızca)", FillWeight = 50f, SortMode = DataGridViewColumnSortMode.NotSortable, ReadOnly = true, DefaultCellStyle = { BackColor = Color.FromArgb(242, 243, 245) } };
        kCd = new DataGridViewTextBoxColumn { Name = "kCd", HeaderText = "Drenajlı C (kPa)", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kPhiD = new DataGridViewTextBoxColumn { Name = "kPhiD", HeaderText = "Drenajlı φ' (derece)", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kUucTip = new DataGridViewComboBoxColumn { Name = "kUucTip", HeaderText = "Üç-Eksenli (Yanlızca)", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable, FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
        // The empty entry lets a row have no triaxial type; Yukle falls back to it for any stored
        // type not in this list.
        kUucTip.Items.AddRange(new object[] { "", "UU", "CU", "CD" });
        kUyC = new DataGridViewTextBoxColumn { Name = "kUyC", HeaderText = "Üç-Ek. (Yanlızca C)", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kUyPhi = new DataGridViewTextBoxColumn { Name = "kUyPhi", HeaderText = "Üç-Ek. (Yanlızca φ')", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kUyCu = new DataGridViewTextBoxColumn { Name = "kUyCu", HeaderText = "Üç-Ek. (Yanlızca Cu)", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kQu = new DataGridViewTextBoxColumn { Name = "kQu", HeaderText = "Serbest Basınç qu (kPa)", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kKonCc = new DataGridViewTextBoxColumn { Name = "kKonCc", HeaderText = "Cc", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kKonCr = new DataGridViewTextBoxColumn { Name = "kKonCr", HeaderText = "Cr", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kPc = new DataGridViewTextBoxColumn { Name = "kPc", HeaderText = "pc (kPa)", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kCv = new DataGridViewTextBoxColumn { Name = "kCv", HeaderText = "Cv m²/yıl", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kSb = new DataGridViewTextBoxColumn { Name = "kSb", HeaderText = "Serbest Şişme Basınç (kPa)", FillWeight = 50f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kSy = new DataGridViewTextBoxColumn { Name = "kSy", HeaderText = "Serbest Şişme %", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kNokta = new DataGridViewTextBoxColumn { Name = "kNokta", HeaderText = "Nokta Yükü Is50 (MPa)", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kKayaUcs = new DataGridViewTextBoxColumn { Name = "kKayaUcs", HeaderText = "Kaya UCS (kPa)", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kGKayaCur = new DataGridViewTextBoxColumn { Name = "kGKayaCur", HeaderText = "Lab. Doğal Birim Hacim (kg/m³)", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kPh = new DataGridViewTextBoxColumn { Name = "kPh", HeaderText = "pH", FillWeight = 35f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kSO4 = new DataGridViewTextBoxColumn { Name = "kSO4", HeaderText = "Sülfat mg/L", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kCl = new DataGridViewTextBoxColumn { Name = "kCl", HeaderText = "Klorür mg/L", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kOrg = new DataGridViewTextBoxColumn { Name = "kOrg", HeaderText = "Organik Madde %", FillWeight = 45f, SortMode = DataGridViewColumnSortMode.NotSortable };
        kAciklama = new DataGridViewTextBoxColumn { Name = "kAciklama", HeaderText = "Açıklama", FillWeight = 90f, SortMode = DataGridViewColumnSortMode.NotSortable };
        tgvVeri = new DataGridView
        {
            AllowUserToAddRows = true,
            AllowUserToDeleteRows = true,
            AllowUserToResizeRows = false,
            AutoGenerateColumns = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = Color.FromArgb(246, 248, 250),
            BorderStyle = BorderStyle.None,
            ColumnHeadersHeight = 34,
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
            EnableHeadersVisualStyles = false,
            ColumnHeadersDefaultCellStyle = { BackColor = Color.FromArgb(31, 55, 79), ForeColor = Color.White, Font = new Font("Segoe UI", 9f, FontStyle.Bold), WrapMode = DataGridViewTriState.True },
            DefaultCellStyle = { SelectionBackColor = Color.FromArgb(52, 152, 219), SelectionForeColor = Color.White },
            AlternatingRowsDefaultCellStyle = { BackColor = Color.FromArgb(235, 242, 247) },
            RowHeadersVisible = false,
            RowTemplate = { Height = 29 },
            SelectionMode = DataGridViewSelectionMode.CellSelect,
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
            Dock = DockStyle.Fill,
            Name = "tgvVeri",
            TabIndex = 1
        };
        ((System.ComponentModel.ISupportInitialize)tgvVeri).BeginInit();
        // Column order on screen is set here, not by field order; the depth column sits right
        // after the sample ID.
        tgvVeri.Columns.AddRange(new DataGridViewColumn[] { kNumune, kNumuneDerin, kLabNo, kSm, kGn, kGcurKuru, kGs, kN, kLL, kPL, kNp, kGcExcel, kS200, kAC, kCu, kCc, kUscsFoy, kUscsB, kCd, kPhiD, kUucTip, kUyC, kUyPhi, kUyCu, kQu, kKonCc, kKonCr, kPc, kCv, kSb, kSy, kNokta, kKayaUcs, kGKayaCur, kPh, kSO4, kCl, kOrg, kAciklama });
        tgvVeri.CellValueChanged += tgvVeri_CellValueChanged;
        tgvVeri.RowsRemoved += tgvVeri_RowsRemoved;
        // Needed so checkbox and combo edits reach CellValueChanged as soon as they are clicked,
        // not only when the cell is left.
        tgvVeri.CurrentCellDirtyStateChanged += tgvVeri_CurrentCellDirtyStateChanged;
        // Switched to None after the columns are added, so the wide table scrolls sideways instead
        // of squeezing every column into view.
        tgvVeri.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        tgvVeri.ScrollBars = ScrollBars.Both;

        uPanel.Controls.Add(uBaslik);
        uPanel.Controls.Add(uSil);
        uPanel.Controls.Add(uCuKPa);

        uNot = new Label
        {
            Dock = DockStyle.Bottom,
            Height = 30,
            Padding = new Padding(8, 4, 8, 4),
            ForeColor = Color.FromArgb(110, 120, 132),
            Text = "Aşağıdaki listede yanlızca hesaplamalarda gerçekten kullanılan alanlar var: NP yalnız Ip hesabında (orgozg >= undefined ise Ip otomatik 0 atanır, not bırakılır); Cu ve USCS yalnız yanlızca sınıflaması için (tek başına Gc Excel etiketi gerçek bir Excel sınıflama etiketidir); φ'/C duyarlılık değerlerinde ise yanlızca drenajlı pik Serbest Şişme Dayanım verileri kullanılır (ürcuret.Hesapla).",
            Name = "uNot"
        };
        // The Fill grid is added before the docked note and header panel, so it takes the space
        // they leave free.
        Controls.Add(tgvVeri);
        Controls.Add(uNot);
        Controls.Add(uPanel);

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(238, 243, 247);
        Name = "LabSekmesi";
        Size = new Size(1000, 700);
        ((System.ComponentModel.ISupportInitialize)tgvVeri).EndInit();
        ResumeLayout(false);
    }

    /// <summary>
    /// Decides which selected cells the unit conversion may change: editable, not on the new row,
    /// and not checkbox or combo cells.
    /// </summary>
    private static bool DogurDusunulenHucre(DataGridViewCell c) => !c.ReadOnly && !c.OwningRow.IsNewRow && c is not DataGridViewCheckBoxCell && c is not DataGridViewComboBoxCell;

    /// <summary>
    /// Deletes the selected rows through the shared helper; the grid's RowsRemoved handler then
    /// saves the change.
    /// </summary>
    private void uSil_Click(object sender, EventArgs e) => GridYardim.SeciliSatirlariSil(tgvVeri);

    /// <summary>
    /// Rebuilds the sample ID choices from borehole samples, then pit samples, each ordered by top
    /// depth, then IDs already stored on lab results.
    /// </summary>
    private void NumuneListesiniDoldur()
    {
        // Without project state there is nothing to list, and the existing items are kept.
        if (_durum == null) return;
        VeriRaporuProjesi proje = _durum.Proje;
        // The leading empty entry lets a row's sample be cleared.
        List<string> kimlikler = new List<string> { "" };
        foreach (Sondaj sondaj in proje.Sondajlar)
        {
            foreach (Numune numune in sondaj.Numuneler.OrderBy(x => x.UstM))
                kimlikler.Add(numune.Kimlik(sondaj));
        }
        foreach (ArastirmaCukuru cukur in proje.Cukurlar)
        {
            foreach (Numune numune in cukur.Numuneler.OrderBy(x => x.UstM))
                kimlikler.Add(numune.KimlikCukur(cukur));
        }
        // Stored IDs are added so rows whose sample no longer exists in a borehole or pit still
        // have a matching item for their value.
        foreach (Model.LabSonucu lab in proje.LabSonuclari)
        {
            if (lab.NumuneKimligi.Length > 0) kimlikler.Add(lab.NumuneKimligi);
        }
        // Duplicates are removed before the items are replaced, so an ID found both in a sample
        // list and on a lab result appears once.
        kNumune.Items.Clear();
        foreach (string kimlik in kimlikler.Distinct())
            kNumune.Items.Add(kimlik);
    }

    /// <summary>
    /// Replaces every grid row with the project's lab results and computes each row's derived
    /// cells.
    /// </summary>
    public override void Yukle()
    {
        if (_durum == null) return;
        // Guards the handlers, which would otherwise run TabloyuModeleAktar and clear the very
        // list being looped over below.
        _yukleniyor = true;
        try
        {
            tgvVeri.Rows.Clear();
            // Filled before rows are added so each stored sample ID is already among the combo
            // items.
            NumuneListesiniDoldur();
            foreach (Model.LabSonucu kayit in _durum.Proje.LabSonuclari)
            {
                DataGridViewRow r = tgvVeri.Rows[tgvVeri.Rows.Add()];
                r.Cells[kNumune.Index].Value = kayit.NumuneKimligi;
                r.Cells[kLabNo.Index].Value = kayit.LabRaporNo;
                r.Cells[kSm.Index].Value = GridYardim.YazOpt(kayit.SuMuhtevasiYuzde, BicimOndalik1);
                r.Cells[kGn.Index].Value = GridYardim.YazOpt(kayit.DogalBhaTm3, BicimOndalik2);
                r.Cells[kGcurKuru.Index].Value = GridYardim.YazOpt(kayit.KuruBhaTm3, BicimOndalik2);
                r.Cells[kGs.Index].Value = GridYardim.YazOpt(kayit.OzgulAgirlik, BicimOndalik2);
                r.Cells[kN.Index].Value = GridYardim.YazOpt(kayit.BoslukOrani, BicimOndalik2);
                r.Cells[kLL.Index].Value = GridYardim.YazOpt(kayit.LL, BicimTam);
                r.Cells[kPL.Index].Value = GridYardim.YazOpt(kayit.PL, BicimTam);
                r.Cells[kNp.Index].Value = kayit.NonPlastik;
                r.Cells[kGcExcel.Index].Value = GridYardim.YazOpt(kayit.No4KalanYuzde, BicimOndalik1);
                r.Cells[kS200.Index].Value = GridYardim.YazOpt(kayit.No200GecenYuzde, BicimOndalik1);
                r.Cells[kAC.Index].Value = GridYardim.YazOpt(kayit.KilYuzde, BicimOndalik1);
                r.Cells[kCu.Index].Value = GridYardim.YazOpt(kayit.Cu, BicimOndalik1);
                r.Cells[kCc.Index].Value = GridYardim.YazOpt(kayit.Cc, BicimOndalik2);
                r.Cells[kUscsFoy.Index].Value = kayit.UscsFoy;
                r.Cells[kCd.Index].Value = GridYardim.YazOpt(kayit.KesmeKutusuCKpa, BicimOndalik1);
                r.Cells[kPhiD.Index].Value = GridYardim.YazOpt(kayit.KesmeKutusuPhiDerece, BicimOndalik1);
                // A stored type outside the combo's items is shown as empty, so the cell always
                // holds a listed value.
                r.Cells[kUucTip.Index].Value = kUucTip.Items.Contains(kayit.UcEksenliTur) ? kayit.UcEksenliTur : "";
                r.Cells[kUyC.Index].Value = GridYardim.YazOpt(kayit.UcEksenliCKpa, BicimOndalik1);
                r.Cells[kUyPhi.Index].Value = GridYardim.YazOpt(kayit.UcEksenliPhiDerece, BicimOndalik1);
                r.Cells[kUyCu.Index].Value = GridYardim.YazOpt(kayit.UcEksenliCuKpa, BicimOndalik1);
                r.Cells[kQu.Index].Value = GridYardim.YazOpt(kayit.SerbestBasincQuKpa, BicimOndalik1);
                r.Cells[kKonCc.Index].Value = GridYardim.YazOpt(kayit.KonsolidasyonCc, BicimOndalik3);
                r.Cells[kKonCr.Index].Value = GridYardim.YazOpt(kayit.KonsolidasyonCr, BicimOndalik3);
                r.Cells[kPc.Index].Value = GridYardim.YazOpt(kayit.OnKonsolidasyonKpa, BicimTam);
                r.Cells[kCv.Index].Value = GridYardim.YazOpt(kayit.CvM2Yil, BicimOndalik2);
                r.Cells[kSb.Index].Value = GridYardim.YazOpt(kayit.SismeBasinciKpa, BicimTam);
                r.Cells[kSy.Index].Value = GridYardim.YazOpt(kayit.SismeYuzdesi, BicimOndalik1);
                r.Cells[kNokta.Index].Value = GridYardim.YazOpt(kayit.NoktaYukuIs50Mpa, BicimOndalik2);
                r.Cells[kKayaUcs.Index].Value = GridYardim.YazOpt(kayit.KayaUcsMpa, BicimOndalik1);
                r.Cells[kGKayaCur.Index].Value = GridYardim.YazOpt(kayit.KayaBhaTm3, BicimOndalik2);
                r.Cells[kPh.Index].Value = GridYardim.YazOpt(kayit.Ph, BicimOndalik1);
                r.Cells[kSO4.Index].Value = GridYardim.YazOpt(kayit.SulfatMgL, BicimTam);
                r.Cells[kCl.Index].Value = GridYardim.YazOpt(kayit.KlorurMgL, BicimTam);
                r.Cells[kOrg.Index].Value = GridYardim.YazOpt(kayit.OrganikMaddeYuzde, BicimOndalik1);
                r.Cells[kAciklama.Index].Value = kayit.Aciklama;
                // Both derived cells are computed here because the handlers that normally refresh
                // them are held off during loading.
                SatiriDegertemlendir(r, kayit);
                NumuneDerinligiGoster(r, kayit.NumuneKimligi);
            }
        }
        finally { _yukleniyor = false; }
    }

    /// <summary>
    /// Callback for the shortcuts bound in the constructor: takes a snapshot, rebuilds the model
    /// from the grid and reports the change.
    /// </summary>
    private void EkleSonraki()
    {
        if (_yukleniyor) return;
        _durum?.AnlikGoruntuAl();
        TabloyuModeleAktar();
        Degisti();
    }

    /// <summary>
    /// Every committed cell edit rebuilds the whole result list; header events, with RowIndex below
    /// zero, are ignored.
    /// </summary>
    private void tgvVeri_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0) return;
        TabloyuModeleAktar();
        Degisti();
    }

    /// <summary>
    /// Row deletions are saved the same way, unless the rows are being cleared by Yukle.
    /// </summary>
    private void tgvVeri_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor) return;
        TabloyuModeleAktar();
        Degisti();
    }

    /// <summary>
    /// Commits checkbox and combo edits immediately; text cells still commit when editing ends.
    /// </summary>
    private void tgvVeri_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
        if (tgvVeri.IsCurrentCellDirty && (tgvVeri.CurrentCell is DataGridViewCheckBoxCell or DataGridViewComboBoxCell)) tgvVeri.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Builds a new result from one row; numbers come from ParseNumber, and text and the NP flag
    /// come from the shared helpers.
    /// </summary>
    private Model.LabSonucu SatiriModeldenOku(System.Windows.Forms.DataGridViewRow r)
    {
        // Reads one column's cell in the given row as a nullable number.
        static double? Sayi(System.Windows.Forms.DataGridViewColumn c, System.Windows.Forms.DataGridViewRow sat) => GridYardim.ParseNumber(sat.Cells[c.Index].Value);

        // The sheet USCS value is stored in upper case, whatever case was typed.
        return new Model.LabSonucu
        {
            NumuneKimligi = GridYardim.Metin(r.Cells[kNumune.Index].Value),
            LabRaporNo = GridYardim.Metin(r.Cells[kLabNo.Index].Value),
            SuMuhtevasiYuzde = Sayi(kSm, r),
            DogalBhaTm3 = Sayi(kGn, r),
            KuruBhaTm3 = Sayi(kGcurKuru, r),
            OzgulAgirlik = Sayi(kGs, r),
            BoslukOrani = Sayi(kN, r),
            LL = Sayi(kLL, r),
            PL = Sayi(kPL, r),
            NonPlastik = GridYardim.Bayrak(r.Cells[kNp.Index].Value),
            No4KalanYuzde = Sayi(kGcExcel, r),
            No200GecenYuzde = Sayi(kS200, r),
            KilYuzde = Sayi(kAC, r),
            Cu = Sayi(kCu, r),
            Cc = Sayi(kCc, r),
            UscsFoy = GridYardim.Metin(r.Cells[kUscsFoy.Index].Value).ToUpperInvariant(),
            KesmeKutusuCKpa = Sayi(kCd, r),
            KesmeKutusuPhiDerece = Sayi(kPhiD, r),
            UcEksenliTur = GridYardim.Metin(r.Cells[kUucTip.Index].Value),
            UcEksenliCKpa = Sayi(kUyC, r),
            UcEksenliPhiDerece = Sayi(kUyPhi, r),
            UcEksenliCuKpa = Sayi(kUyCu, r),
            SerbestBasincQuKpa = Sayi(kQu, r),
            KonsolidasyonCc = Sayi(kKonCc, r),
            KonsolidasyonCr = Sayi(kKonCr, r),
            OnKonsolidasyonKpa = Sayi(kPc, r),
            CvM2Yil = Sayi(kCv, r),
            SismeBasinciKpa = Sayi(kSb, r),
            SismeYuzdesi = Sayi(kSy, r),
            NoktaYukuIs50Mpa = Sayi(kNokta, r),
            KayaUcsMpa = Sayi(kKayaUcs, r),
            KayaBhaTm3 = Sayi(kGKayaCur, r),
            Ph = Sayi(kPh, r),
            SulfatMgL = Sayi(kSO4, r),
            KlorurMgL = Sayi(kCl, r),
            OrganikMaddeYuzde = Sayi(kOrg, r),
            Aciklama = GridYardim.Metin(r.Cells[kAciklama.Index].Value)
        };
    }

    /// <summary>
    /// Clears the project's result list and rebuilds it from the grid rows in display order,
    /// refreshing each kept row's derived cells.
    /// </summary>
    private void TabloyuModeleAktar()
    {
        if (_durum == null) return;
        var liste = _durum.Proje.LabSonuclari;
        // The list is cleared first, so the grid is the only source; a row that is not added back
        // below is gone from the model.
        liste.Clear();
        // Raised because writing the derived cells below would otherwise fire CellValueChanged and
        // start this rebuild again.
        _yukleniyor = true;
        try
        {
            foreach (DataGridViewRow r in tgvVeri.Rows)
            {
                // The placeholder row for new entries is never saved.
                if (r.IsNewRow) continue;
                Model.LabSonucu kayit = SatiriModeldenOku(r);
                // A row counts as blank when ID, report number, water content, LL, No.200 passing
                // and remark are all empty, even if other columns hold numbers.
                bool bosSatir = kayit.NumuneKimligi.Length == 0 && kayit.LabRaporNo.Length == 0 && kayit.SuMuhtevasiYuzde is null && kayit.LL is null && kayit.No200GecenYuzde is null && kayit.Aciklama.Length == 0;
                if (bosSatir)
                {
                    // Blank rows are not saved, and their derived cells are emptied so no old
                    // symbol or depth stays on screen.
                    r.Cells[kUscsB.Index].Value = "";
                    r.Cells[kNumuneDerin.Index].Value = "";
                    continue;
                }
                liste.Add(kayit);
                SatiriDegertemlendir(r, kayit);
                NumuneDerinligiGoster(r, kayit.NumuneKimligi);
            }
        }
        finally { _yukleniyor = false; }
    }

    /// <summary>
    /// Fills and tints the USCS marker cell for a row from the classification result.
    /// </summary>
    private void SatiriDegertemlendir(System.Windows.Forms.DataGridViewRow r, Model.LabSonucu kayit)
    {
        Hesap.UscsSonucu u = Hesap.UscsSiniflama.Sinifla(kayit);
        System.Windows.Forms.DataGridViewCell hucre = r.Cells[kUscsB.Index];
        // Shows the symbol only when the classification succeeded; the tooltip gives the reason,
        // or the missing inputs when it did not.
        hucre.Value = u.Belirlendi ? u.Sembol : "";
        hucre.ToolTipText = OrtakDil.Metin(u.Belirlendi ? u.Gerekce : u.Eksik);

        // A mismatch needs a computed symbol and a non-empty sheet value; the comparison trims and
        // ignores case, so "cl " matches CL but CH does not.
        bool uyusmuyor = u.Belirlendi && kayit.UscsFoy.Length > 0 && !string.Equals(kayit.UscsFoy.Trim(), u.Sembol, StringComparison.OrdinalIgnoreCase);
        // Color.Empty drops the cell's own colour, so the row's normal or alternating colour shows
        // again.
        hucre.Style.BackColor = uyusmuyor ? Color.FromArgb(255, 220, 220) : Color.Empty;
    }

    /// <summary>
    /// Writes the depth range of the row's sample into the read-only depth column.
    /// </summary>
    private void NumuneDerinligiGoster(System.Windows.Forms.DataGridViewRow r, string kimlik)
    {
        if (_durum == null) return;
        (double UstM, double AltM)? aralik = _durum.Proje.NumuneDerinligi(kimlik);
        // An empty ID gives an empty cell, and an ID with no range gives "Bulunamadı". A range of
        // 1.5 to 2 is shown as both ends with two decimals and a dash between.
        r.Cells[kNumuneDerin.Index].Value = kimlik.Length == 0
            ? ""
            : aralik.HasValue ? $"{GridYardim.FormatNumber(aralik.Value.UstM, BicimOndalik2)} — {GridYardim.FormatNumber(aralik.Value.AltM, BicimOndalik2)}" : "Bulunamadı";
    }
}
