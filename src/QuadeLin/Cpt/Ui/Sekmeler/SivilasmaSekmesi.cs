/*
 * A Windows Forms control that edits the liquefaction inputs of a CPT project and shows the
 * results of one calculation package. The constructor builds a scrollable input panel on the left,
 * and on the right a split holding a result grid above a profile canvas. Bagla must be called
 * first to supply the project accessor and the change callback. Until then every handler and
 * Tazele return early. Tazele copies project settings into the inputs with _yukleniyor set, so the
 * change handlers neither write back nor report. Edits are written into the project's Sivilasma
 * settings and reported through Tasima, while Goster renders a package into the labels, grid and
 * canvas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Proje;
using QuadeLin.Ortak;
using Utilities;

namespace QuadeLin.Cpt.Ui.Sekmeler;

public sealed class SivilasmaSekmesi : UserControl
{
    /// <summary>
    /// Project accessor from Bagla; it is invoked anew on each use, so handlers always act on
    /// whatever project it currently returns.
    /// </summary>
    private Func<CptProjeModeli>? _proje;
    /// <summary>
    /// Change callback, invoked only through Tasima.
    /// </summary>
    private Action? _degisti;
    /// <summary>
    /// True only while Tazele fills the inputs; every handler checks it so programmatic value
    /// changes are not stored or reported as edits.
    /// </summary>
    private bool _yukleniyor;
    private readonly SplitterLayoutManager _bolucu;
    private readonly IContainer _bilesenler = new Container();

    private readonly DataGridView _grid;
    private readonly Label _ozet, _lpiOzet, _uyarilar;
    private readonly ComboBox _cboYontem;
    private readonly NumericUpDown _nudPga, _nudMw, _nudFs, _nudIc;
    private readonly CheckBox _chkMsfElle, _chkIcIle, _chkKsigma;
    private readonly NumericUpDown _nudMsfDeger;
    private readonly NumericUpDown _nudLpiDerinlik;
    private readonly Label _lblPgaEl, _lblMwEl;
    private readonly CptProfilTuvali _tuval;

    public SivilasmaSekmesi()
    {
        var solPanel = new Panel
        {
            Dock = DockStyle.Left,
            Width = 360,
            Padding = new Padding(12),
            AutoScroll = true,
            BackColor = Color.FromArgb(242, 246, 249)
        };

        // Running vertical cursor for the left panel; each row is placed at y and then y advances
        // by that row's height.
        int y = 12;
        var lblGiris = Etiket("Sivilaşma girdileri", y);
        lblGiris.AutoSize = true;
        lblGiris.Font = new Font(Tema.TemaYazi, 9.5f, FontStyle.Bold);
        lblGiris.ForeColor = Color.FromArgb(28, 86, 148);
        solPanel.Controls.Add(lblGiris);
        y += 30;

        solPanel.Controls.Add(Etiket("Yöntem", y));
        _cboYontem = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font(Tema.TemaYazi, 9f), FormattingEnabled = true, Size = new Size(172, 25), DropDownWidth = 240 };
        // The item order must match the SivilasmaYontemi values, because Tazele and YontemDegisti
        // convert between SelectedIndex and the enum by a plain cast.
        _cboYontem.Items.AddRange(new object[]
        {
            "Cetin-Seed (2004) — CPT-yolu",
            "Idriss-Boulanger (2014) basitleştirilmiş"
        });
        Yerlestir(_cboYontem, 168, y - 4);
        _cboYontem.SelectedIndexChanged += YontemDegisti;
        y += 31;

        _nudPga = DecGiris(0.01, 2.00, 0.01, 3);
        // The default is set before ValueChanged is subscribed, so it does not trigger Ayar; the
        // same order is kept for every spinner below.
        _nudPga.Value = (decimal)0.14;
        _lblPgaEl = Uyari("—");
        // Hidden lock label under the PGA spinner; clicking it removes the manual lock through
        // PgaSifirla.
        Yerlestir(_lblPgaEl, 168, y + 24); _lblPgaEl.Visible = false; _lblPgaEl.Click += (s, e) => PgaSifirla();
        solPanel.Controls.Add(Etiket("PGA / g", y));
        Yerlestir(_nudPga, 168, y - 4);
        _nudPga.ValueChanged += Ayar;
        // The larger 49-pixel step leaves room for the lock label placed at y + 24.
        y += 49;

        _nudMw = DecGiris(4.0, 9.5, 0.1, 1);
        _nudMw.Value = (decimal)6.0;
        _lblMwEl = Uyari("—");
        Yerlestir(_lblMwEl, 168, y + 24); _lblMwEl.Visible = false; _lblMwEl.Click += (s, e) => MwSifirla();
        solPanel.Controls.Add(Etiket("Mw", y));
        Yerlestir(_nudMw, 168, y - 4);
        _nudMw.ValueChanged += Ayar;
        y += 49;

        _nudFs = DecGiris(1.0, 3.0, 0.05, 2);
        _nudFs.Value = (decimal)1.2;
        solPanel.Controls.Add(Etiket("Gerekli Fs", y));
        Yerlestir(_nudFs, 168, y - 4);
        _nudFs.ValueChanged += Ayar;
        y += 31;

        _nudIc = DecGiris(2.0, 3.5, 0.05, 2);
        _nudIc.Value = (decimal)2.6;
        solPanel.Controls.Add(Etiket("Ic esigi (Robertson 2010)", y));
        Yerlestir(_nudIc, 168, y - 4);
        _nudIc.ValueChanged += Ayar;
        y += 29;

        // Both check boxes share IcAyarDegisti, which writes both flags on either change.
        _chkIcIle = new CheckBox { AutoSize = true, Font = new Font(Tema.TemaYazi, 9f), ForeColor = Color.FromArgb(32, 36, 42), Text = "Ic asamasiyla birlikte belirle", Checked = true };
        Yerlestir(_chkIcIle, 12, y);
        _chkIcIle.CheckedChanged += IcAyarDegisti;
        y += 28;

        _chkKsigma = new CheckBox { AutoSize = true, Font = new Font(Tema.TemaYazi, 9f), ForeColor = Color.FromArgb(32, 36, 42), Text = "K_sigma duzeltmesi uygula (yalniz CSR)", Checked = true };
        Yerlestir(_chkKsigma, 12, y);
        _chkKsigma.CheckedChanged += IcAyarDegisti;
        y += 28;

        _chkMsfElle = new CheckBox { AutoSize = true, Font = new Font(Tema.TemaYazi, 9f), ForeColor = Color.FromArgb(32, 36, 42), Text = "MSF elle", Checked = false };
        Yerlestir(_chkMsfElle, 12, y);
        _chkMsfElle.CheckedChanged += MsfDegisti;
        y += 30;

        // Disabled until "MSF elle" is checked; MsfDegisti and Tazele keep Enabled in step with
        // the check box.
        _nudMsfDeger = DecGiris(0.5, 3.0, 0.01, 3);
        _nudMsfDeger.Value = (decimal)1.0;
        _nudMsfDeger.Enabled = false;
        solPanel.Controls.Add(Etiket("MSF", y));
        Yerlestir(_nudMsfDeger, 168, y - 4);
        _nudMsfDeger.ValueChanged += Ayar;
        y += 31;

        _nudLpiDerinlik = DecGiris(5, 30, 1, 0);
        _nudLpiDerinlik.Value = (decimal)20;
        solPanel.Controls.Add(Etiket("LPI derinligi (m)", y));
        Yerlestir(_nudLpiDerinlik, 168, y - 4);
        _nudLpiDerinlik.ValueChanged += Ayar;
        y += 33;

        var lblOzetBaslik = Etiket("Sonuc ozeti", y);
        lblOzetBaslik.AutoSize = true;
        lblOzetBaslik.Font = new Font(Tema.TemaYazi, 9.5f, FontStyle.Bold);
        lblOzetBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        solPanel.Controls.Add(lblOzetBaslik);
        y += 26;

        // Starts with the "not computed" text until Goster receives a package.
        _ozet = Etiket(HataMetinGetirici.Aktif.HesapEdilmedi, y);
        _ozet.Size = new Size(330, 170);
        solPanel.Controls.Add(_ozet);

        // Placed 174 pixels below the summary so it sits just under the 170-pixel-high summary
        // label.
        _lpiOzet = new Label
        {
            Location = new Point(12, y + 174),
            Size = new Size(330, 26),
            Font = new Font(Tema.TemaYazi, 10f, FontStyle.Bold),
            ForeColor = Color.FromArgb(28, 86, 148),
            Text = "—"
        };
        solPanel.Controls.Add(_lpiOzet);

        _uyarilar = new Label
        {
            Location = new Point(12, y + 204),
            Size = new Size(330, 160),
            Font = new Font(Tema.TemaYazi, 8.5f),
            ForeColor = Color.FromArgb(196, 76, 20),
            Text = "—"
        };
        solPanel.Controls.Add(_uyarilar);

        // Read-only grid whose 14 columns are in the same order as the 14 values Goster passes to
        // Rows.Add; reordering one side without the other shifts the data into the wrong columns.
        _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            ReadOnly = true,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None,
            ScrollBars = ScrollBars.Both,
            BackgroundColor = Color.White,
            BorderStyle = BorderStyle.None,
            Font = new Font(Tema.TemaYazi, 9f),
            ColumnHeadersDefaultCellStyle = { Font = new Font(Tema.TemaYazi, 9f, FontStyle.Bold) },
            ColumnHeadersHeight = 34,
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
            RowTemplate = { Height = 27 },
            EnableHeadersVisualStyles = false,
            GridColor = Color.FromArgb(214, 218, 224),
            Columns =
            {
                Kolon("Az", "Z (m)", 52),
                Kolon("Bz", "Ic", 50),
                Kolon("Cz", "rd", 52),
                Kolon("Dk", "CSR", 58),
                Kolon("Ek", "Qc1N", 56),
                Kolon("Fk", "Kc", 50),
                Kolon("Gk", "Qc1Ncs", 60),
                Kolon("Hk", "CRR7.5", 60),
                Kolon("Ik", "Ksigma", 50),
                Kolon("Jk", "Fs", 52),
                Kolon("Kk", "EV %", 56),
                Kolon("Lk", "Oturma mm", 58),
                Kolon("Mk", "LPI arti", 56),
                Kolon("KrkHesab", "Not", 170)
            }
        };

        _tuval = new CptProfilTuvali { Dock = DockStyle.Fill, BackColor = Color.White };

        var splitSag = new SplitContainer();
        ((ISupportInitialize)splitSag).BeginInit();
        splitSag.Dock = DockStyle.Fill;
        splitSag.Orientation = Orientation.Horizontal;
        // Initial distance only; on Load the split ratio held by _bolucu is applied instead.
        splitSag.SplitterDistance = 460;
        splitSag.SplitterWidth = 6;
        splitSag.Panel1.Controls.Add(_grid);
        splitSag.Panel2.Controls.Add(_tuval);

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Font = new Font(Tema.TemaYazi, 9f);
        Size = new Size(1200, 760);
        // Adding the fill-docked split before the left-docked panel lets the panel take its
        // 360-pixel strip and the split fill the remainder.
        Controls.Add(splitSag);
        Controls.Add(solPanel);
        ((ISupportInitialize)splitSag).EndInit();

        _bolucu = new SplitterLayoutManager(splitSag, 0.55, 160, 160);
        // The ratio is applied on Load, once the control has a real size.
        Load += TasimaniAyarlaManuel;

        // Local helper that captures solPanel, so every control it places lands on the left panel.
        void Yerlestir(Control kontrol, int x, int konumY)
        {
            kontrol.Location = new Point(x, konumY);
            solPanel.Controls.Add(kontrol);
        }
    }

    /// <summary>
    /// Only stores the accessor and callback; it does not load values, so Tazele is needed to fill
    /// the inputs.
    /// </summary>
    public void Bagla(Func<CptProjeModeli> proje, Action degisti) { _proje = proje; _degisti = degisti; }

    /// <summary>
    /// Fills the inputs from the current project's liquefaction settings. Filling is not reported
    /// as an edit.
    /// </summary>
    public void Tazele()
    {
        if (_proje is null) return;
        var p = _proje();
        var a = p.Sivilasma;
        // The finally block clears the flag again even if filling throws, so later user edits are
        // not silently ignored.
        _yukleniyor = true;
        try
        {
            // Math.Min keeps an enum value beyond the list on the last item; for example value 3
            // with 2 items selects index 1.
            _cboYontem.SelectedIndex = Math.Min((int)a.Yontem, _cboYontem.Items.Count - 1);
            _nudPga.Value = ValueConverter.ClampToNumeric(_nudPga, a.PgaG);
            _nudMw.Value = ValueConverter.ClampToNumeric(_nudMw, a.Mw);
            _nudFs.Value = ValueConverter.ClampToNumeric(_nudFs, a.GerekliFs);
            _nudIc.Value = ValueConverter.ClampToNumeric(_nudIc, a.IcEsigi);
            _chkIcIle.Checked = a.IcIleEle;
            _chkKsigma.Checked = a.KSigmaUygula;
            // The check box and spinner state follow whether a manual MSF is stored; with none,
            // the spinner keeps its previous value.
            _chkMsfElle.Checked = a.MsfElle.HasValue;
            _nudMsfDeger.Enabled = a.MsfElle.HasValue;
            if (a.MsfElle is double msf) _nudMsfDeger.Value = ValueConverter.ClampToNumeric(_nudMsfDeger, msf);
            _nudLpiDerinlik.Value = ValueConverter.ClampToNumeric(_nudLpiDerinlik, a.LpiDerinlik);
            // Lock labels reflect the ElleKilitli keys, which must match the exact strings used in
            // Ayar, PgaSifirla and MwSifirla.
            ValueConverter.SetLabelVisible(_lblPgaEl, p.ElleKilitli.Contains("Sivilasma.PgaG"));
            ValueConverter.SetLabelVisible(_lblMwEl, p.ElleKilitli.Contains("Mw"));
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    public void Goster(CptHesapPaketi? paket)
    {
        // Previous results are cleared first, so neither early-return path leaves stale rows,
        // warnings or drawings.
        _grid.Rows.Clear();
        _tuval.Temizle();
        _uyarilar.Text = string.Empty;
        _lpiOzet.Text = string.Empty;

        var s = paket?.Sivilasma;
        // Two empty cases: no package at all shows "not computed", while a package without a
        // liquefaction result shows "not concluded" plus up to eight package warnings.
        if (s is null)
        {
            _ozet.Text = OrtakDil.C(paket is null ? HataMetinGetirici.Aktif.HesapEdilmedi : HataMetinGetirici.Aktif.SifSonuclanmadi);
            if (paket is not null) _uyarilar.Text = ValueConverter.JoinLines(paket.Uyarilar.Take(8));
            _tuval.BosMetin = HataMetinGetirici.Aktif.SifBekliyor;
            _tuval.Yenile();
            return;
        }

        // Uses the project's required Fs when bound, otherwise 1.2, the same as the spinner
        // default.
        double gerekliFs = _proje?.Invoke().Sivilasma.GerekliFs ?? 1.2;
        _ozet.Text = ValueConverter.JoinLines(new[]
        {
            OrtakDil.K("Yöntem: {0}  MSF {1,5:F2}",
                s.Yontem == SivilasmaYontemi.Nceer2001 ? "Cetin-Seed (2004) — CPT-yolu" : "Idriss-Boulanger (2014) basitleştirilmiş",
                s.Msf),
            OrtakDil.K("Fs_min = {0:F3}  @ Z={1} m", s.FsMin, s.FsMinDerinlik),
            OrtakDil.K("Sivilaşan kalınlık: {0:F2} m", s.SivilasanKalinlik),
            OrtakDil.K("Gerekli Fs {0:F2} icin teorik alt kalinlik = {1:F2} m", gerekliFs, s.GerekliAltiKalinlik),
            OrtakDil.K("Toplam oturma ~ {0:F1} mm", s.ToplamOturmaMm),
            OrtakDil.K("LPI  = {0:F2}   ", s.Lpi)
        });
        _lpiOzet.Text = OrtakDil.K("LPI risk siniflamasi (Iwasaki 1982): {0}", OrtakDil.C(s.LpiRiski));
        // The colour follows Fs_min. With a required Fs of 1.2, Fs_min 0.9 gives Warning, 1.1
        // gives UyariMetin and 1.3 gives Basari.
        _lpiOzet.ForeColor = s.FsMin < 1.0 ? Tema.Warning : s.FsMin < gerekliFs ? Tema.UyariMetin : Tema.Basari;
        var tumUyarilar = new List<string>(s.Uyarilar);
        if (paket is not null)
        {
            // Package warnings are appended after the result's own warnings, skipping any already
            // present; only the first eight of the combined list are shown.
            tumUyarilar.AddRange(paket.Uyarilar.Where(u => !tumUyarilar.Contains(u)));
        }
        _uyarilar.Text = ValueConverter.JoinLines(tumUyarilar.Take(8));

        // One grid row per result row, in the column order built in the constructor.
        foreach (var r in s.Satirlar)
            _grid.Rows.Add(
                ValueConverter.FormatDouble(r.Z, OrtakDil.Nokta),
                ValueConverter.FormatNumberOrDash(r.Ic, OrtakDil.Nokta),
                ValueConverter.FormatDouble(r.Rd, "N3"),
                ValueConverter.FormatDouble(r.Csr, "N3"),
                ValueConverter.FormatNumberOrDash(r.Qc1N, OrtakDil.Dt),
                ValueConverter.FormatNumberOrDash(r.Kc, OrtakDil.Nokta),
                ValueConverter.FormatNumberOrDash(r.Qc1Ncs, OrtakDil.Dt),
                ValueConverter.FormatNumberOrDash(r.Crr75, "N3"),
                ValueConverter.FormatDouble(r.KSigma, OrtakDil.Nokta),
                ValueConverter.FormatDouble(r.Fs, OrtakDil.Nokta),
                ValueConverter.FormatDouble(r.EvYuzde, OrtakDil.Nokta),
                ValueConverter.FormatDouble(r.OturmaMm, OrtakDil.Dt),
                ValueConverter.FormatDouble(r.LpiArtisi, OrtakDil.Nokta),
                OrtakDil.Metin(r.Not));

        // Takes the project's interpretation depth when the project is bound and that value is
        // non-null, otherwise the package's sampled value, otherwise null.
        double? yass = _proje?.Invoke().Yorum.YassDerinligi ?? paket?.Orneklenmis?.YassDerinligi;
        // paket cannot be null here, because s is non-null only when paket is.
        _tuval.SahneYukle(CptSekilUretici.SivilasmaSahnesi(s, paket!.SondajAdi, gerekliFs, yass));
    }

    /// <summary>
    /// Adds the key to the project's manual-lock set and shows its label. Ayar calls it only
    /// outside loading, so Tazele never creates locks.
    /// </summary>
    private void MmlKilitle(string anahtar, Label etiket)
    {
        if (_proje is null) return;
        _proje().ElleKilitli.Add(anahtar);
        ValueConverter.SetLabelVisible(etiket, true);
    }

    /// <summary>
    /// Removing the lock does not change the stored PGA value; it only hides the label and reports
    /// a change.
    /// </summary>
    private void PgaSifirla() { if (_proje is null) return; _proje().ElleKilitli.Remove("Sivilasma.PgaG"); ValueConverter.SetLabelVisible(_lblPgaEl, false); Tasima(); }
    private void MwSifirla() { if (_proje is null) return; _proje().ElleKilitli.Remove("Mw"); ValueConverter.SetLabelVisible(_lblMwEl, false); Tasima(); }

    /// <summary>
    /// Single point for reporting edits; it is silent while loading.
    /// </summary>
    private void Tasima() { if (!_yukleniyor) _degisti?.Invoke(); }

    private void YontemDegisti(object? sender, EventArgs e)
    {
        // A negative SelectedIndex, meaning no selection, is ignored rather than cast to an enum
        // value.
        if (_yukleniyor || _proje is null || _cboYontem.SelectedIndex < 0) return;
        _proje().Sivilasma.Yontem = (SivilasmaYontemi)_cboYontem.SelectedIndex;
        Tasima();
    }

    /// <summary>
    /// Writes all spinner values on any spinner change, whichever one fired, so the project always
    /// matches the visible inputs.
    /// </summary>
    private void Ayar(object? sender, EventArgs e)
    {
        if (_yukleniyor || _proje is null) return;
        var a = _proje().Sivilasma;
        a.PgaG = (double)_nudPga.Value;
        a.Mw = (double)_nudMw.Value;
        a.GerekliFs = (double)_nudFs.Value;
        a.IcEsigi = (double)_nudIc.Value;
        // Manual MSF is written only while its check box is set; clearing it is handled by
        // MsfDegisti.
        if (_chkMsfElle.Checked) a.MsfElle = (double)_nudMsfDeger.Value;
        a.LpiDerinlik = (double)_nudLpiDerinlik.Value;

        // Only direct edits of the PGA or Mw spinner lock that value; other spinners create no
        // lock.
        if (sender == _nudPga) MmlKilitle("Sivilasma.PgaG", _lblPgaEl);
        if (sender == _nudMw) MmlKilitle("Mw", _lblMwEl);
        Tasima();
    }

    private void IcAyarDegisti(object? sender, EventArgs e)
    {
        if (_yukleniyor || _proje is null) return;
        var a = _proje().Sivilasma;
        a.IcIleEle = _chkIcIle.Checked;
        a.KSigmaUygula = _chkKsigma.Checked;
        Tasima();
    }

    /// <summary>
    /// Checking stores the current spinner value as manual MSF; unchecking sets MsfElle to null.
    /// </summary>
    private void MsfDegisti(object? sender, EventArgs e)
    {
        if (_yukleniyor || _proje is null) return;
        _nudMsfDeger.Enabled = _chkMsfElle.Checked;
        _proje().Sivilasma.MsfElle = _chkMsfElle.Checked ? (double)_nudMsfDeger.Value : null;
        Tasima();
    }

    private void TasimaniAyarlaManuel(object? sender, EventArgs e) => _bolucu.ApplyRatio();

    private static Label Etiket(string metin, int y) => new Label
    {
        Font = new Font(Tema.TemaYazi, 9f),
        ForeColor = Color.FromArgb(32, 36, 42),
        Location = new Point(12, y),
        Size = new Size(150, 20),
        Text = metin
    };

    private static Label Uyari(string metin) => new Label
    {
        Cursor = Cursors.Hand,
        Font = new Font(Tema.TemaYazi, 7.5f),
        ForeColor = Color.FromArgb(120, 75, 0),
        Size = new Size(172, 16),
        Text = metin
    };

    /// <summary>
    /// Converts the double bounds and step to decimal for NumericUpDown; callers assign Value only
    /// after construction.
    /// </summary>
    private static NumericUpDown DecGiris(double min, double max, double adim, int basamak) => new NumericUpDown
    {
        DecimalPlaces = basamak,
        Font = new Font(Tema.TemaYazi, 9f),
        Increment = (decimal)adim,
        Minimum = (decimal)min,
        Maximum = (decimal)max,
        Size = new Size(172, 27),
        TextAlign = HorizontalAlignment.Right
    };

    /// <summary>
    /// Sorting is disabled so rows stay in the order the result supplies.
    /// </summary>
    private static DataGridViewTextBoxColumn Kolon(string ad, string baslik, int genislik) => new DataGridViewTextBoxColumn
    {
        Name = ad,
        HeaderText = baslik,
        Width = genislik,
        SortMode = DataGridViewColumnSortMode.NotSortable
    };

    /// <summary>
    /// Disposes the component container with the control, before the base disposal.
    /// </summary>
    protected override void Dispose(bool disposing) { if (disposing) _bilesenler.Dispose(); base.Dispose(disposing); }
}
