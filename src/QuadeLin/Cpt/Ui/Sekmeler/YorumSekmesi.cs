/*
 * A user control that edits a project's interpretation settings, lists interpreted rows in a
 * read-only grid and draws a profile beside it. Bagla must be called first to supply a project
 * getter and a change callback; until then Tazele and the edit handlers return without doing
 * anything. Tazele copies the settings into the controls while Kuruluyor is set, so the change
 * events that this raises neither write back nor report. The edit handlers write control values
 * into the project's Yorum settings, lock some fields in ElleKilitli and show a flag for them,
 * then invoke the callback. Goster renders a computed package on its own and never touches the
 * settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Yorum;
using QuadeLin.Ortak;
using Utilities;

namespace QuadeLin.Cpt.Ui.Sekmeler;

/// <summary>
/// Sekme Yorum: yorum ayarları, yorumlanmış tablo ve profil aynı ekranda;
/// her ayar değişikliği bildirilir, elle değiştirilen alanlar kilitlenip işaretlenir.
/// </summary>
public sealed class YorumSekmesi : UserControl
{
    private const string ElleIpucuMetni = "✎ elle düzeltildi — geri almak için tıklayın";

    /// <summary>
    /// This is a getter, not a stored model, so each handler calls it again and works on whatever
    /// project the owner returns at that moment.
    /// </summary>
    private Func<CptProjeModeli>? Proje;
    private Action? Degisti;
    /// <summary>
    /// This is true only inside Tazele's try block. AyarDegisti, IcDegisti, NumDegisti and
    /// SkYassDegisti check it directly, and the flag-click handlers reach it through
    /// AyariUygulaTetikle.
    /// </summary>
    private bool Kuruluyor;
    private readonly SplitterLayoutManager _formu;

    private IContainer? components;
    private Panel _panelAyar = null!;
    private Label _lblBaslik = null!;
    private Label _lblGammaKaynak = null!;
    private ComboBox _cbGammaKaynak = null!;
    private Label _lblIc = null!;
    private ComboBox _cbIc = null!;
    private Label _lblPa = null!;
    private NumericUpDown _numPa = null!;
    private Label _lblGammaSu = null!;
    private NumericUpDown _numGammaSu = null!;
    private Label _lblVarsGamma = null!;
    private NumericUpDown _numVarsGamma = null!;
    private CheckBox _chkSkYass = null!;
    private Label _lblSkYass = null!;
    private NumericUpDown _numSkYass = null!;
    private Label _lblElleGamma = null!;
    private Label _lblElleSondajYass = null!;
    private Label _lblBilgi = null!;
    private Label _lblUyari = null!;
    private SplitContainer _splitAna = null!;
    private DataGridView _dgTabaka = null!;
    private DataGridViewTextBoxColumn _colZ = null!;
    private DataGridViewTextBoxColumn _colQt = null!;
    private DataGridViewTextBoxColumn _colRf = null!;
    private DataGridViewTextBoxColumn _colGamma = null!;
    private DataGridViewTextBoxColumn _colSv0 = null!;
    private DataGridViewTextBoxColumn _colSv0Ef = null!;
    private DataGridViewTextBoxColumn _colFr = null!;
    private DataGridViewTextBoxColumn _colIc = null!;
    private DataGridViewTextBoxColumn _colN = null!;
    private DataGridViewTextBoxColumn _colQtn = null!;
    private DataGridViewTextBoxColumn _colSbt = null!;
    private CptProfilTuvali _profil = null!;

    public YorumSekmesi()
    {
        InitializeComponent();
        // ApplyRatio is deferred to Load because, at construction, the control still has the
        // designer size set in InitializeComponent.
        _formu = new SplitterLayoutManager(_splitAna, 0.55, 160, 160);
        Load += (_, _) => _formu.ApplyRatio();
    }

    /// <summary>
    /// A second call replaces both the getter and the callback.
    /// </summary>
    public void Bagla(Func<CptProjeModeli> proje, Action degisti)
    {
        Proje = proje;
        Degisti = degisti;
    }

    /// <summary>
    /// Fills the settings controls from the current project. Filling is not reported as an edit.
    /// </summary>
    public void Tazele()
    {
        if (Proje is null) return;
        var p = Proje();
        var ayar = p.Yorum;
        Kuruluyor = true;
        try
        {
            // Math.Min keeps the index inside the item list. For example, an enum value of 5 with
            // two items selects index 1. Setting the index fires AyarDegisti, which returns
            // because Kuruluyor is set.
            _cbGammaKaynak.SelectedIndex = Math.Min((int)ayar.GammaKaynagi, _cbGammaKaynak.Items.Count - 1);
            _cbIc.SelectedIndex = Math.Min((int)ayar.IcYontemi, _cbIc.Items.Count - 1);
            _numPa.Value = ValueConverter.ClampToNumeric(_numPa, ayar.PaKPa);
            _numGammaSu.Value = ValueConverter.ClampToNumeric(_numGammaSu, ayar.GammaSuKNm3);
            _numVarsGamma.Value = ValueConverter.ClampToNumeric(_numVarsGamma, ayar.VarsayilanGammaKNm3);
            _chkSkYass.Checked = ayar.YassDerinligi.HasValue;
            // This must be set here because setting Checked fires SkYassDegisti, which returns
            // early under Kuruluyor and so would not update Enabled itself.
            _numSkYass.Enabled = _chkSkYass.Checked;
            // When the depth is null, the box keeps its previous number, so rechecking the box
            // offers that last value again.
            if (ayar.YassDerinligi is double yass) _numSkYass.Value = ValueConverter.ClampToNumeric(_numSkYass, yass);
            // The flags follow the project's lock set, so locks added by earlier edits are shown
            // again after a refresh.
            ValueConverter.SetLabelVisible(_lblElleGamma, p.ElleKilitli.Contains(CptAlanAdlari.YorumGammaKaynagi));
            ValueConverter.SetLabelVisible(_lblElleSondajYass, p.ElleKilitli.Contains(CptAlanAdlari.YorumYassDerinligi));
        }
        finally
        {
            Kuruluyor = false;
        }
    }

    public void Goster(CptHesapPaketi? paket)
    {
        // The grid, profile and warnings are cleared before anything else, so no rows or warnings
        // from a previous package remain on either path.
        _dgTabaka.Rows.Clear();
        _profil.Temizle();
        _lblUyari.Text = string.Empty;
        var yorum = paket?.Yorum;
        if (yorum is null)
        {
            _profil.BosMetin = paket is null
                ? "CPT henüz yüklenmedi — sunucu bağlantısı (İlke 2.2) sonrası görünür"
                : "CPT'den yorumlu tabloya geçilen veri yok (CPT yükleyin/üretin, Yorumlu Tablo'dan geçin)";
            // Package warnings are shown even when there is no interpretation.
            if (paket is not null) _lblUyari.Text = ValueConverter.JoinLines(paket.Uyarilar);
            _profil.Yenile();
            return;
        }

        // Cells are added in the same order as the columns added in InitializeComponent. In the
        // last cell, zone 0 shows a dash; any other zone, such as 3, shows "3) " followed by the
        // translated name.
        foreach (var s in yorum.Satirlar)
            _dgTabaka.Rows.Add(
                ValueConverter.FormatDouble(s.Z, "0.00"), ValueConverter.FormatNumberOrDash(s.QtKPa, "0.0"), ValueConverter.FormatNumberOrDash(s.RfYuzde, "0.00"),
                ValueConverter.FormatDouble(s.GammaKNm3, "0.0"), ValueConverter.FormatDouble(s.Sv0KPa, "0.0"), ValueConverter.FormatDouble(s.Sv0EfKPa, "0.0"),
                ValueConverter.FormatNumberOrDash(s.FrYuzde, "0.00"), ValueConverter.FormatNumberOrDash(s.Ic, "0.00"), ValueConverter.FormatNumberOrDash(s.N, "0.00"), ValueConverter.FormatNumberOrDash(s.Qtn, "0.0"),
                s.SbtBolgesi == 0 ? "—" : s.SbtBolgesi + ") " + OrtakDil.T(s.SbtAdi));

        // The list is copied, so appending package warnings does not change yorum.Uyarilar.
        var uyarilar = new List<string>(yorum.Uyarilar);
        // Package warnings are appended without duplicates, and at most 8 lines are shown.
        if (paket is not null) uyarilar.AddRange(paket.Uyarilar.Where(u => !uyarilar.Contains(u)));
        // For example, 6 interpretation warnings plus 4 new package warnings give 10 lines, of
        // which only the first 8 are shown, so the last two package warnings are dropped.
        _lblUyari.Text = ValueConverter.JoinLines(uyarilar.Take(8));

        // A project setting wins. When it is null, or no project is bound, the depth sampled into
        // the package is plotted. Past the early return, paket is non-null because yorum came from
        // it.
        var yassZ = Proje?.Invoke().Yorum.YassDerinligi ?? paket!.Orneklenmis?.YassDerinligi;
        _profil.SahneYukle(CptSekilUretici.ProfilSahnesi(yorum, paket!.SondajAdi, yassZ));
    }

    /// <summary>
    /// This only locks the field and shows its flag. It does not report the change; each caller
    /// calls AyariUygulaTetikle afterwards.
    /// </summary>
    private void ElleDegisti(string alan, Label ipucu)
    {
        if (Proje is null) return;
        Proje().ElleKilitli.Add(alan);
        ValueConverter.SetLabelVisible(ipucu, true);
    }

    /// <summary>
    /// Clicking the flag only unlocks and hides it, and the value stays. The change is still
    /// reported so a recompute runs.
    /// </summary>
    private void ElleDegistiGamma(object? sender, EventArgs e)
    {
        if (Proje is null) return;
        Proje().ElleKilitli.Remove(CptAlanAdlari.YorumGammaKaynagi);
        ValueConverter.SetLabelVisible(_lblElleGamma, false);
        AyariUygulaTetikle();
    }

    private void ElleDegistiYass(object? sender, EventArgs e)
    {
        if (Proje is null) return;
        Proje().ElleKilitli.Remove(CptAlanAdlari.YorumYassDerinligi);
        ValueConverter.SetLabelVisible(_lblElleSondajYass, false);
        AyariUygulaTetikle();
    }

    private void AyariUygulaTetikle()
    {
        // While Kuruluyor is true, changes are not reported, so filling the controls does not look
        // like user edits.
        if (Kuruluyor) return;
        Degisti?.Invoke();
    }

    private void AyarDegisti(object? sender, EventArgs e)
    {
        // A choice made here locks the field. With no selection (-1), nothing is written or
        // locked.
        if (Kuruluyor || Proje is null || _cbGammaKaynak.SelectedIndex < 0) return;
        var ayar = Proje().Yorum;
        // The item order in _cbGammaKaynak must match the BirimAgirlikKaynagi enum order, because
        // the index is cast directly.
        ayar.GammaKaynagi = (BirimAgirlikKaynagi)_cbGammaKaynak.SelectedIndex;
        ElleDegisti(CptAlanAdlari.YorumGammaKaynagi, _lblElleGamma);
        AyariUygulaTetikle();
    }

    /// <summary>
    /// Unlike the unit-weight source, a method change never locks a field or shows a flag.
    /// </summary>
    private void IcDegisti(object? sender, EventArgs e)
    {
        if (Kuruluyor || Proje is null || _cbIc.SelectedIndex < 0) return;
        // The item order in _cbIc must match the IcYontemi enum order.
        Proje().Yorum.IcYontemi = (IcYontemi)_cbIc.SelectedIndex;
        AyariUygulaTetikle();
    }

    /// <summary>
    /// This handler is shared by all four numeric boxes, so any single change rewrites pa, γw and
    /// the default γ from their current control values.
    /// </summary>
    private void NumDegisti(object? sender, EventArgs e)
    {
        if (Kuruluyor || Proje is null) return;
        var ayar = Proje().Yorum;
        ayar.PaKPa = (double)_numPa.Value;
        ayar.GammaSuKNm3 = (double)_numGammaSu.Value;
        ayar.VarsayilanGammaKNm3 = (double)_numVarsGamma.Value;
        // When unchecked, the project depth is left as SkYassDegisti set it (null).
        if (_chkSkYass.Checked)
        {
            ayar.YassDerinligi = (double)_numSkYass.Value;
        }
        // Only the depth box itself locks the depth. Changing pa, γw or the default γ writes all
        // values but locks nothing.
        if (sender == _numSkYass && _chkSkYass.Checked)
        {
            ElleDegisti(CptAlanAdlari.YorumYassDerinligi, _lblElleSondajYass);
        }
        AyariUygulaTetikle();
    }

    private void SkYassDegisti(object? sender, EventArgs e)
    {
        if (Kuruluyor || Proje is null) return;
        // Outside Tazele, this is the only place that keeps the depth box's enabled state in step
        // with the checkbox.
        _numSkYass.Enabled = _chkSkYass.Checked;
        // Unchecking clears the depth to null, so the plot falls back to the sampled depth. This
        // still counts as a manual edit.
        Proje().Yorum.YassDerinligi = _chkSkYass.Checked ? (double)_numSkYass.Value : null;
        ElleDegisti(CptAlanAdlari.YorumYassDerinligi, _lblElleSondajYass);
        AyariUygulaTetikle();
    }

    /// <summary>
    /// Only the components container is disposed here. Child controls are disposed through
    /// base.Dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Each numeric box gets its Value before its ValueChanged handler is attached, and Proje is
    /// still null at this point anyway, so building the controls writes nothing. The ranges set
    /// here are pa 50–200, γw 9–11, default γ 10–25 and depth 0–100. Combo item order doubles as
    /// the enum mapping used by AyarDegisti and IcDegisti, and the grid's column order must match
    /// the cell order in Goster.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        _panelAyar = new Panel();
        _lblBaslik = new Label();
        _lblGammaKaynak = new Label();
        _cbGammaKaynak = new ComboBox();
        _lblIc = new Label();
        _cbIc = new ComboBox();
        _lblPa = new Label();
        _numPa = new NumericUpDown();
        _lblGammaSu = new Label();
        _numGammaSu = new NumericUpDown();
        _lblVarsGamma = new Label();
        _numVarsGamma = new NumericUpDown();
        _chkSkYass = new CheckBox();
        _lblSkYass = new Label();
        _numSkYass = new NumericUpDown();
        _lblElleGamma = new Label();
        _lblElleSondajYass = new Label();
        _lblBilgi = new Label();
        _lblUyari = new Label();
        _splitAna = new SplitContainer();
        _dgTabaka = new DataGridView();
        _colZ = new DataGridViewTextBoxColumn();
        _colQt = new DataGridViewTextBoxColumn();
        _colRf = new DataGridViewTextBoxColumn();
        _colGamma = new DataGridViewTextBoxColumn();
        _colSv0 = new DataGridViewTextBoxColumn();
        _colSv0Ef = new DataGridViewTextBoxColumn();
        _colFr = new DataGridViewTextBoxColumn();
        _colIc = new DataGridViewTextBoxColumn();
        _colN = new DataGridViewTextBoxColumn();
        _colQtn = new DataGridViewTextBoxColumn();
        _colSbt = new DataGridViewTextBoxColumn();
        _profil = new CptProfilTuvali();
        _panelAyar.SuspendLayout();
        ((ISupportInitialize)_numPa).BeginInit();
        ((ISupportInitialize)_numGammaSu).BeginInit();
        ((ISupportInitialize)_numVarsGamma).BeginInit();
        ((ISupportInitialize)_numSkYass).BeginInit();
        ((ISupportInitialize)_splitAna).BeginInit();
        _splitAna.Panel1.SuspendLayout();
        _splitAna.Panel2.SuspendLayout();
        _splitAna.SuspendLayout();
        ((ISupportInitialize)_dgTabaka).BeginInit();
        SuspendLayout();

        // _panelAyar
        _panelAyar.Controls.Add(_lblUyari);
        _panelAyar.Controls.Add(_lblBilgi);
        _panelAyar.Controls.Add(_lblElleSondajYass);
        _panelAyar.Controls.Add(_lblElleGamma);
        _panelAyar.Controls.Add(_numSkYass);
        _panelAyar.Controls.Add(_lblSkYass);
        _panelAyar.Controls.Add(_chkSkYass);
        _panelAyar.Controls.Add(_numVarsGamma);
        _panelAyar.Controls.Add(_lblVarsGamma);
        _panelAyar.Controls.Add(_numGammaSu);
        _panelAyar.Controls.Add(_lblGammaSu);
        _panelAyar.Controls.Add(_numPa);
        _panelAyar.Controls.Add(_lblPa);
        _panelAyar.Controls.Add(_cbIc);
        _panelAyar.Controls.Add(_lblIc);
        _panelAyar.Controls.Add(_cbGammaKaynak);
        _panelAyar.Controls.Add(_lblGammaKaynak);
        _panelAyar.Controls.Add(_lblBaslik);
        _panelAyar.AutoScroll = true;
        _panelAyar.BackColor = Color.FromArgb(242, 246, 249);
        _panelAyar.Dock = DockStyle.Left;
        _panelAyar.Name = "_panelAyar";
        _panelAyar.Padding = new Padding(12);
        _panelAyar.Width = 360;

        // _lblBaslik
        _lblBaslik.AutoSize = true;
        _lblBaslik.Font = new Font("Segoe UI Semibold", 9.5f);
        _lblBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        _lblBaslik.Location = new Point(12, 12);
        _lblBaslik.Name = "_lblBaslik";
        _lblBaslik.Text = "Yorum ayarları";

        // _lblGammaKaynak
        _lblGammaKaynak.Font = new Font("Segoe UI", 9f);
        _lblGammaKaynak.ForeColor = Color.FromArgb(32, 36, 42);
        _lblGammaKaynak.Location = new Point(12, 42);
        _lblGammaKaynak.Name = "_lblGammaKaynak";
        _lblGammaKaynak.Size = new Size(150, 20);
        _lblGammaKaynak.Text = "Birim ağırlık kaynağı";

        // _cbGammaKaynak
        _cbGammaKaynak.DropDownStyle = ComboBoxStyle.DropDownList;
        _cbGammaKaynak.Font = new Font("Segoe UI", 9f);
        _cbGammaKaynak.FormattingEnabled = true;
        _cbGammaKaynak.Items.AddRange(new object[] { "CPT korelasyonu", "Varsayılan γ" });
        _cbGammaKaynak.Location = new Point(168, 38);
        _cbGammaKaynak.DropDownWidth = 240;
        _cbGammaKaynak.Name = "_cbGammaKaynak";
        _cbGammaKaynak.Size = new Size(172, 25);
        _cbGammaKaynak.SelectedIndexChanged += AyarDegisti;

        // _lblIc
        _lblIc.Font = new Font("Segoe UI", 9f);
        _lblIc.ForeColor = Color.FromArgb(32, 36, 42);
        _lblIc.Location = new Point(12, 91);
        _lblIc.Name = "_lblIc";
        _lblIc.Size = new Size(150, 20);
        _lblIc.Text = "Ic yöntemi";

        // _cbIc
        _cbIc.DropDownStyle = ComboBoxStyle.DropDownList;
        _cbIc.Font = new Font("Segoe UI", 9f);
        _cbIc.FormattingEnabled = true;
        _cbIc.Items.AddRange(new object[] { "Yinelemeli n", "Sabit n" });
        _cbIc.Location = new Point(168, 87);
        _cbIc.DropDownWidth = 240;
        _cbIc.Name = "_cbIc";
        _cbIc.Size = new Size(172, 25);
        _cbIc.SelectedIndexChanged += IcDegisti;

        // _lblPa
        _lblPa.Font = new Font("Segoe UI", 9f);
        _lblPa.ForeColor = Color.FromArgb(32, 36, 42);
        _lblPa.Location = new Point(12, 122);
        _lblPa.Name = "_lblPa";
        _lblPa.Size = new Size(150, 20);
        _lblPa.Text = "pa (kPa)";

        // _numPa
        _numPa.DecimalPlaces = 0;
        _numPa.Font = new Font("Segoe UI", 9f);
        _numPa.Increment = 1m;
        _numPa.Location = new Point(168, 118);
        _numPa.Maximum = 200m;
        _numPa.Minimum = 50m;
        _numPa.Name = "_numPa";
        _numPa.Size = new Size(172, 27);
        _numPa.TextAlign = HorizontalAlignment.Right;
        _numPa.Value = 100m;
        _numPa.ValueChanged += NumDegisti;

        // _lblGammaSu
        _lblGammaSu.Font = new Font("Segoe UI", 9f);
        _lblGammaSu.ForeColor = Color.FromArgb(32, 36, 42);
        _lblGammaSu.Location = new Point(12, 153);
        _lblGammaSu.Name = "_lblGammaSu";
        _lblGammaSu.Size = new Size(150, 20);
        _lblGammaSu.Text = "γw (kN/m³)";

        // _numGammaSu
        _numGammaSu.DecimalPlaces = 2;
        _numGammaSu.Font = new Font("Segoe UI", 9f);
        _numGammaSu.Increment = 0.01m;
        _numGammaSu.Location = new Point(168, 149);
        _numGammaSu.Maximum = 11m;
        _numGammaSu.Minimum = 9m;
        _numGammaSu.Name = "_numGammaSu";
        _numGammaSu.Size = new Size(172, 27);
        _numGammaSu.TextAlign = HorizontalAlignment.Right;
        _numGammaSu.Value = 10m;
        _numGammaSu.ValueChanged += NumDegisti;

        // _lblVarsGamma
        _lblVarsGamma.Font = new Font("Segoe UI", 9f);
        _lblVarsGamma.ForeColor = Color.FromArgb(32, 36, 42);
        _lblVarsGamma.Location = new Point(12, 184);
        _lblVarsGamma.Name = "_lblVarsGamma";
        _lblVarsGamma.Size = new Size(150, 20);
        _lblVarsGamma.Text = "Varsayılan γ (kN/m³)";

        // _numVarsGamma
        _numVarsGamma.DecimalPlaces = 1;
        _numVarsGamma.Font = new Font("Segoe UI", 9f);
        _numVarsGamma.Increment = 0.1m;
        _numVarsGamma.Location = new Point(168, 180);
        _numVarsGamma.Maximum = 25m;
        _numVarsGamma.Minimum = 10m;
        _numVarsGamma.Name = "_numVarsGamma";
        _numVarsGamma.Size = new Size(172, 27);
        _numVarsGamma.TextAlign = HorizontalAlignment.Right;
        _numVarsGamma.Value = 18m;
        _numVarsGamma.ValueChanged += NumDegisti;

        // _chkSkYass
        _chkSkYass.AutoSize = true;
        _chkSkYass.Font = new Font("Segoe UI", 9f);
        _chkSkYass.ForeColor = Color.FromArgb(32, 36, 42);
        _chkSkYass.Location = new Point(12, 213);
        _chkSkYass.Name = "_chkSkYass";
        _chkSkYass.Text = "YASS derinliğini elle gir";
        _chkSkYass.CheckedChanged += SkYassDegisti;

        // _lblSkYass
        _lblSkYass.Font = new Font("Segoe UI", 9f);
        _lblSkYass.ForeColor = Color.FromArgb(32, 36, 42);
        _lblSkYass.Location = new Point(12, 243);
        _lblSkYass.Name = "_lblSkYass";
        _lblSkYass.Size = new Size(150, 20);
        _lblSkYass.Text = "YASS derinliği (m)";

        // _numSkYass
        _numSkYass.DecimalPlaces = 2;
        _numSkYass.Font = new Font("Segoe UI", 9f);
        _numSkYass.Increment = 0.1m;
        _numSkYass.Location = new Point(168, 239);
        _numSkYass.Maximum = 100m;
        _numSkYass.Minimum = 0m;
        _numSkYass.Name = "_numSkYass";
        _numSkYass.Size = new Size(172, 27);
        _numSkYass.TextAlign = HorizontalAlignment.Right;
        _numSkYass.Value = 2m;
        _numSkYass.Enabled = false;
        _numSkYass.ValueChanged += NumDegisti;

        // _lblElleGamma
        _lblElleGamma.Cursor = Cursors.Hand;
        _lblElleGamma.Font = new Font("Segoe UI", 7.5f);
        _lblElleGamma.ForeColor = Color.FromArgb(120, 75, 0);
        _lblElleGamma.Location = new Point(168, 64);
        _lblElleGamma.Name = "_lblElleGamma";
        _lblElleGamma.Size = new Size(172, 16);
        _lblElleGamma.Text = ElleIpucuMetni;
        _lblElleGamma.Visible = false;
        _lblElleGamma.Click += ElleDegistiGamma;

        // _lblElleSondajYass
        _lblElleSondajYass.Cursor = Cursors.Hand;
        _lblElleSondajYass.Font = new Font("Segoe UI", 7.5f);
        _lblElleSondajYass.ForeColor = Color.FromArgb(120, 75, 0);
        _lblElleSondajYass.Location = new Point(168, 267);
        _lblElleSondajYass.Name = "_lblElleSondajYass";
        _lblElleSondajYass.Size = new Size(172, 16);
        _lblElleSondajYass.Text = ElleIpucuMetni;
        _lblElleSondajYass.Visible = false;
        _lblElleSondajYass.Click += ElleDegistiYass;

        // _lblBilgi
        _lblBilgi.Font = new Font("Segoe UI", 9f);
        _lblBilgi.ForeColor = Color.FromArgb(118, 126, 136);
        _lblBilgi.Location = new Point(12, 294);
        _lblBilgi.Name = "_lblBilgi";
        _lblBilgi.Size = new Size(330, 80);
        _lblBilgi.Text = "Değerler proje ayarlarından gelir; elle değiştirilen alanlar kilitlenir ve işaretlenir.";

        // _lblUyari
        _lblUyari.Font = new Font("Segoe UI", 8.5f);
        _lblUyari.ForeColor = Color.FromArgb(196, 76, 20);
        _lblUyari.Location = new Point(12, 378);
        _lblUyari.Name = "_lblUyari";
        _lblUyari.Size = new Size(330, 200);
        _lblUyari.Text = ElleIpucuMetni;

        // _splitAna
        _splitAna.Panel1.Controls.Add(_dgTabaka);
        _splitAna.Panel2.Controls.Add(_profil);
        _splitAna.Dock = DockStyle.Fill;
        _splitAna.Name = "_splitAna";
        _splitAna.Orientation = Orientation.Vertical;
        _splitAna.SplitterDistance = 460;
        _splitAna.SplitterWidth = 6;

        // _dgTabaka
        _dgTabaka.AllowUserToAddRows = false;
        _dgTabaka.AllowUserToDeleteRows = false;
        _dgTabaka.AllowUserToResizeRows = false;
        _dgTabaka.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        _dgTabaka.ScrollBars = ScrollBars.Both;
        _dgTabaka.BackgroundColor = Color.White;
        _dgTabaka.BorderStyle = BorderStyle.None;
        _dgTabaka.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 9f);
        _dgTabaka.ColumnHeadersHeight = 34;
        _dgTabaka.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _dgTabaka.Columns.AddRange(new DataGridViewColumn[] { _colZ, _colQt, _colRf, _colGamma, _colSv0, _colSv0Ef, _colFr, _colIc, _colN, _colQtn, _colSbt });
        _dgTabaka.Dock = DockStyle.Fill;
        _dgTabaka.EnableHeadersVisualStyles = false;
        _dgTabaka.Font = new Font("Segoe UI", 9f);
        _dgTabaka.GridColor = Color.FromArgb(214, 218, 224);
        _dgTabaka.Name = "_dgTabaka";
        _dgTabaka.ReadOnly = true;
        _dgTabaka.RowHeadersVisible = false;
        _dgTabaka.RowTemplate.Height = 27;
        _dgTabaka.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        // _colZ
        _colZ.Width = 52;
        _colZ.HeaderText = "z (m)";
        _colZ.Name = "_colZ";
        _colZ.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colQt
        _colQt.Width = 64;
        _colQt.HeaderText = "qt (kPa)";
        _colQt.Name = "_colQt";
        _colQt.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colRf
        _colRf.Width = 54;
        _colRf.HeaderText = "Rf (%)";
        _colRf.Name = "_colRf";
        _colRf.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colGamma
        _colGamma.Width = 48;
        _colGamma.HeaderText = "γ";
        _colGamma.Name = "_colGamma";
        _colGamma.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colSv0
        _colSv0.Width = 58;
        _colSv0.HeaderText = "σv0";
        _colSv0.Name = "_colSv0";
        _colSv0.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colSv0Ef
        _colSv0Ef.Width = 58;
        _colSv0Ef.HeaderText = "σ'v0";
        _colSv0Ef.Name = "_colSv0Ef";
        _colSv0Ef.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colFr
        _colFr.Width = 54;
        _colFr.HeaderText = "Fr (%)";
        _colFr.Name = "_colFr";
        _colFr.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colIc
        _colIc.Width = 50;
        _colIc.HeaderText = "Ic";
        _colIc.Name = "_colIc";
        _colIc.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colN
        _colN.Width = 48;
        _colN.HeaderText = "n";
        _colN.Name = "_colN";
        _colN.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colQtn
        _colQtn.Width = 58;
        _colQtn.HeaderText = "Qtn";
        _colQtn.Name = "_colQtn";
        _colQtn.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _colSbt
        _colSbt.Width = 150;
        _colSbt.HeaderText = "SBT bölgesi";
        _colSbt.Name = "_colSbt";
        _colSbt.SortMode = DataGridViewColumnSortMode.NotSortable;

        // _profil
        _profil.BackColor = Color.White;
        _profil.Dock = DockStyle.Fill;
        _profil.Name = "_profil";

        // YorumSekmesi
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(_splitAna);
        Controls.Add(_panelAyar);
        Font = new Font("Segoe UI", 9f);
        Name = "YorumSekmesi";
        Size = new Size(1200, 760);
        _panelAyar.ResumeLayout(false);
        _panelAyar.PerformLayout();
        ((ISupportInitialize)_numPa).EndInit();
        ((ISupportInitialize)_numGammaSu).EndInit();
        ((ISupportInitialize)_numVarsGamma).EndInit();
        ((ISupportInitialize)_numSkYass).EndInit();
        _splitAna.Panel1.ResumeLayout(false);
        _splitAna.Panel2.ResumeLayout(false);
        ((ISupportInitialize)_splitAna).EndInit();
        _splitAna.ResumeLayout(false);
        ((ISupportInitialize)_dgTabaka).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
