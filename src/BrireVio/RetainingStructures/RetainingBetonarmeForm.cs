/*
 * Shows a retaining wall's reinforced concrete design in a window and lets the user override bar
 * diameter and spacing for each reinforcement position. The constructor builds the grids, tabs and
 * notes once from the design result. Yenile then recomputes the position list from the wall, the
 * detail result and the settings, refreshes the bar-schedule badge and the element tabs, and
 * rewrites the editable grid in place. An edit in the Φ or s column is deferred to Duzenlendi,
 * which checks the input, stores the choice on the wall and calls Yenile again. The _dolduruluyor
 * flag keeps the change handler quiet while Yenile writes cells, so filling the grid from code
 * never saves a choice.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Perde duvar betonarme detayı: gövde (düşeye göre tepe/alt) + plak donatı pozları.</summary>
internal sealed class RetainingBetonarmeForm : Form
{
    private readonly RetainingWallAlternative _wall;
    private readonly RetainingModuleSettings _settings;
    /// <summary>
    /// Kept only when the detail result reports success; when null, the position list, element tabs
    /// and node force chart all stay empty.
    /// </summary>
    private readonly RcDetaySonucu? _detay;
    /// <summary>
    /// True only while Yenile writes grid cells, reset in a finally block; the CellValueChanged
    /// handler returns early while it is set.
    /// </summary>
    private bool _dolduruluyor;
    /// <summary>
    /// Indexes into the header array built in the constructor: "Φ (mm)" is 10, "s (cm)" 11,
    /// "As,mev" 12, "Durum" 14 and "Gerekçe / kural" 15, so reordering the headers means updating
    /// these.
    /// </summary>
    private const int SutunCap = 10;
    private const int SutunAralik = 11;
    private const int SutunAsMev = 12;
    private const int SutunDurum = 14;
    private const int SutunGerekce = 15;
    /// <summary>
    /// Nullable because the constructor's first Yenile call reaches DetayListesiniYenile before
    /// this label exists; that call is skipped by the null check and repeated once the label is
    /// built.
    /// </summary>
    private Label? _detayRozet;

    /// <summary>
    /// Set when the reset button clears stored choices or an edit is saved without an input error;
    /// nothing sets it back to false.
    /// </summary>
    public bool DonatiDegisti { get; private set; }

    /// <summary>
    /// Positions from the latest Yenile; entry i always describes grid row i, which Duzenlendi
    /// relies on.
    /// </summary>
    private IReadOnlyList<RetainingDonatiPoz> _pozlar = Array.Empty<RetainingDonatiPoz>();
    /// <summary>
    /// Keyed by group Kod plus "|" plus AdTr so a refresh can find the tab drawn for the same
    /// group.
    /// </summary>
    private readonly Dictionary<string, RetainingElemanSekmeCizim> _elemanSekmeleri = new(StringComparer.Ordinal);

    private readonly DataGridView _donati = new()
    {
        Dock = DockStyle.Top,
        Height = 260,
        ReadOnly = false,
        AllowUserToAddRows = false,
        AllowUserToDeleteRows = false,
        RowHeadersVisible = false,
        AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
    };

    private readonly ToolTip _detayTip = new() { AutoPopDelay = 30000, InitialDelay = 300 };

    public RetainingBetonarmeForm(RetainingWallAlternative wall, RetainingModuleSettings settings, RcTasarimSonucu r, RcDetaySonucu? detay = null)
    {
        _wall = wall;
        _settings = settings;
        // A detail result that did not succeed is treated exactly like no detail result.
        _detay = detay is not null && detay.Basarili ? detay : null;
        Text = wall.Name + " — " + OrtakDil.Sec("Betonarme Tasarım (TS500 + TBDY)", "Reinforced Concrete Design (TS500 + TBDY)");
        StartPosition = FormStartPosition.CenterScreen;
        Size = new Size(1320, 920);
        Font = new Font("Segoe UI", 9f);

        var ozet = new Label { Dock = DockStyle.Top, Height = 34, Padding = new Padding(10, 8, 10, 4), Font = new Font("Segoe UI", 10f, FontStyle.Bold), Text = r.Mesaj };
        var baslik = new Label
        {
            Dock = DockStyle.Top, Height = 22, Padding = new Padding(10, 4, 10, 0),
            Font = new Font("Segoe UI", 8.5f, FontStyle.Bold),
            Text = "DONATI KONUMLARI — sarı sütunlarda Φ ve aralık s değiştirilebilir (Φ boş ya da 0 → program önerisi)"
        };

        // Donatı tablosu: kullanıcı her konum için Φ/s girebilir (Φ boş ya da 0 → program önerisi).
        foreach (string b in new[] { "Poz", "Eleman", "Konum", "Rol", "Md [t·m/m]", "Vd [t/m]", "h [m]", "d [m]", "As,ger (M)", "As,min", "Φ (mm) ✎", "s (cm) ✎", "As,mev", "Birim", "Durum", "Gerekçe / kural" })
            _donati.Columns.Add(b, b);
        // Only the Φ and s columns accept input, and sorting is disabled so row order keeps
        // matching _pozlar indexes.
        for (int c = 0; c < _donati.Columns.Count; c++)
        {
            _donati.Columns[c].ReadOnly = c != SutunCap && c != SutunAralik;
            _donati.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        _donati.Columns[SutunCap].DefaultCellStyle.BackColor = Color.FromArgb(255, 250, 225);
        _donati.Columns[SutunAralik].DefaultCellStyle.BackColor = Color.FromArgb(255, 250, 225);
        _donati.Columns[SutunGerekce].FillWeight = 320;
        _donati.Columns[SutunCap].FillWeight = 55;
        _donati.Columns[SutunAralik].FillWeight = 55;
        _donati.Columns[0].FillWeight = 40;
        // Ignores header rows, other columns and changes made while Yenile is filling the grid.
        _donati.CellValueChanged += (_, e) =>
        {
            if (_dolduruluyor || e.RowIndex < 0) return;
            if (e.ColumnIndex != SutunCap && e.ColumnIndex != SutunAralik) return;
            int satir = e.RowIndex;
            // Deferring with BeginInvoke lets the grid finish committing the edit before
            // Duzenlendi rewrites the same row through Yenile.
            if (IsHandleCreated) BeginInvoke(() => Duzenlendi(satir));
            else Duzenlendi(satir);
        };

        // Runs before any element tab exists, so the tab refresh inside Yenile is skipped; the
        // tabs below are then built from the positions this call produced.
        Yenile(ilk: true);

        // Kesit kontrolleri.
        var kt = new DataGridView { Dock = DockStyle.Top, Height = 130, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        foreach (string b in new[] { "Eleman", "Yöneten durum", "Md [t·m/m]", "Vd [t/m]", "d [m]", "As ger. [cm²/m]", "As min [cm²/m]", "Vcr [t/m]", "Kesme", "Not" })
            kt.Columns.Add(b, b);
        foreach (RcKesitTasarim k in r.Kesitler)
        {
            int i = kt.Rows.Add(OrtakDil.Metin(k.Eleman), OrtakDil.Metin(k.Durum),
                k.Md.ToString("0.00", CultureInfo.InvariantCulture),
                k.Vd.ToString("0.00", CultureInfo.InvariantCulture),
                k.Dm.ToString("0.000", CultureInfo.InvariantCulture),
                k.AsGerekli.ToString("0.0", CultureInfo.InvariantCulture),
                k.AsMin.ToString("0.0", CultureInfo.InvariantCulture),
                k.VcrTon.ToString("0.00", CultureInfo.InvariantCulture),
                k.KesmeOk ? "✓" : OrtakDil.Sec("✗  ETRİYE GEREKLİ", "✗  STIRRUPS REQUIRED"),
                OrtakDil.Metin(k.Not));
            // Cell 8 is the "Kesme" column; it turns red and bold when the section needs stirrups.
            if (!k.KesmeOk) { kt.Rows[i].Cells[8].Style.ForeColor = Color.FromArgb(190, 40, 40); kt.Rows[i].Cells[8].Style.Font = new Font(Font, FontStyle.Bold); }
        }

        // Gövde zarfı + plak planı.
        var zarf = new RetainingZarfCizim { Dock = DockStyle.Fill };
        zarf.Goster(r.GovdeZarfi, r.PlakPlani);

        // Tüm elemanların düğüm kuvvetleri.
        var tesir = new RetainingTumElemanTesirCizim { Dock = DockStyle.Fill };
        // The node force chart gets data only when a successful detail result exists.
        if (_detay is not null) tesir.Goster(wall, RetainingElemanTesir.Satirlar(_detay, settings.MalzemeIle(wall)));

        var alt = new TabControl { Dock = DockStyle.Fill };
        var st1 = new TabPage("Gövde zarfı"); st1.Controls.Add(zarf); alt.TabPages.Add(st1);
        // Without a detail result ElemanGruplari is empty, so no element tabs are added.
        foreach (RetainingElemanTesir.Grup grup in ElemanGruplari())
        {
            var sekme = new RetainingElemanSekmeCizim { Dock = DockStyle.Fill };
            sekme.Goster(grup);
            _elemanSekmeleri[grup.Kod + "|" + grup.AdTr] = sekme;
            var tp = new TabPage(grup.Ad);
            tp.Controls.Add(new Label
            {
                Dock = DockStyle.Top, Height = 18, ForeColor = Color.FromArgb(90, 96, 104),
                Padding = new Padding(6, 2, 0, 0), Text = "Grafiğe çift tıklayınca ayrı, büyük pencerede açılır.",
            });
            tp.Controls.Add(sekme);
            // Bringing the fill-docked chart to the front makes it dock last, so it takes the
            // space left below the top-docked hint label.
            sekme.BringToFront();
            alt.TabPages.Add(tp);
        }
        var st4 = new TabPage("Düğüm kuvvetleri"); st4.Controls.Add(tesir); alt.TabPages.Add(st4);

        // Demir listesi detay özeti; ayrıntılar araç ipucunda.
        _detayRozet = new Label
        {
            Dock = DockStyle.Bottom,
            Height = 26,
            Padding = new Padding(8, 4, 8, 4),
            AutoEllipsis = true,
            Font = new System.Drawing.Font("Segoe UI", 9f, FontStyle.Bold),
            TextAlign = ContentAlignment.MiddleLeft,
        };
        // Second call; the label now exists, so the badge and its tooltip are actually filled.
        DetayListesiniYenile();

        var alt2 = new Panel { Dock = DockStyle.Right, Width = 380, Padding = new Padding(6) };
        var notlar = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 8.5f), Text = string.Join(Environment.NewLine + Environment.NewLine, r.Notlar.Append(OrtakDil.Metin("Dağıtma (yatay) donatısı: gövde ve dişte TS 500 Madde 12.3 (perde): yatay donatı iki yüz toplamı ≥ 0,0015·b·h, yüz başına yarısı; s ≤ min(1,5h; 30 cm); temel ve yük azaltma döşemesinde TS 500 Madde 11.2 (bir doğrultuda çalışan plak): dağıtma ≥ ana donatının 1/5'i; alt sınır rötre ρ = 0,0015·b·d."))) };
        alt2.Controls.Add(notlar);

        // Payanda aks aralığı taraması.
        if (r.AralikTaramasi.Count > 0)
        {
            var aralik = new DataGridView { Dock = DockStyle.Top, Height = 330, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            foreach (string b in new[] { "s [m]", "Panel M", "Panel As", "Payanda M", "Payanda As", "Kesme" })
                aralik.Columns.Add(b, b);
            foreach (RcAralikSatiri a in r.AralikTaramasi)
                aralik.Rows.Add(a.S.ToString("0.0", CultureInfo.InvariantCulture), a.PanelMd.ToString("0.00", CultureInfo.InvariantCulture), a.PanelAs.ToString("0.0", CultureInfo.InvariantCulture),
                    a.PayandaMd.ToString("0.00", CultureInfo.InvariantCulture), a.PayandaAs.ToString("0.0", CultureInfo.InvariantCulture), a.PanelKesmeOk ? "✓" : "✗");
            alt2.Controls.Add(aralik);
            alt2.Controls.Add(new Label { Dock = DockStyle.Top, Height = 20, Text = "PAYANDA AKS ARALIĞI TARAMASI", Font = new Font("Segoe UI", 8.5f, FontStyle.Bold) });
            // Moved to the front so the filled notes box gets the space left under the scan grid
            // and its title.
            notlar.BringToFront();
        }

        Controls.Add(_detayRozet);
        Controls.Add(alt);
        Controls.Add(alt2);
        Controls.Add(kt);
        Controls.Add(_donati);
        Controls.Add(baslik);
        Controls.Add(ozet);
        // The tab control is the only fill-docked control here; bringing it to the front makes it
        // take whatever remains after the top, right and bottom strips.
        alt.BringToFront();

        var dugmeler = new Panel { Dock = DockStyle.Bottom, Height = 42, Padding = new Padding(8, 6, 8, 6) };
        var kopyalaButon = new Button { Text = "Panoya Kopyala", Dock = DockStyle.Right, Width = 150 };
        kopyalaButon.Click += (_, _) =>
        {
            var sb2 = new System.Text.StringBuilder();
            sb2.AppendLine(r.Mesaj);
            foreach (RetainingDonatiPoz p in _pozlar)
            {
                // Bilgi follows Denetim after a " · " separator only when it is non-empty.
                sb2.AppendLine(FormattableString.Invariant($"P{p.Poz}\t{p.GrupAd}\t{p.KonumAd}\tΦ{p.CapMm}/{p.AralikCm:0.#}\tAs,ger={p.AsHesap:0.00}\tAs,min={p.AsMin:0.00}\tAs,mev={p.AsSaglanan:0.00} {p.Birim}\t{p.Denetim}{(p.Bilgi.Length > 0 ? " · " + p.Bilgi : "")}\t{p.Kural}"));
            }
            foreach (RcKesitTasarim k in r.Kesitler)
                sb2.AppendLine(FormattableString.Invariant($"{k.Eleman}\t{k.Durum}\tMd={k.Md:0.00}\tVd={k.Vd:0.00}\td={k.Dm:0.000}\tAs={k.AsGerekli:0.0}\tAsmin={k.AsMin:0.0}\tVcr={k.VcrTon:0.00}\t{(k.KesmeOk ? "kesme OK" : "ETRİYE")}\t{k.Not}"));
            foreach (string n in r.Notlar) sb2.AppendLine(n);
            try { Clipboard.SetText(OrtakDil.Metin(sb2.ToString())); } catch { /* noop */ }
        };
        dugmeler.Controls.Add(kopyalaButon);

        var sifirla = new Button { Text = "Seçimleri sıfırla (program önerisi)", Dock = DockStyle.Left, Width = 250 };
        sifirla.Click += (_, _) =>
        {
            // With no stored choices the reset does nothing and leaves DonatiDegisti unchanged.
            if (_wall.DonatiSecimleri.Count == 0) return;
            _wall.DonatiSecimleri.Clear();
            DonatiDegisti = true;
            // Row count normally stays the same, so existing rows are overwritten rather than
            // rebuilt.
            Yenile(ilk: false);
        };
        dugmeler.Controls.Add(sifirla);

        var bilgi = new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleLeft,
            ForeColor = Color.FromArgb(90, 96, 104),
            Padding = new Padding(12, 0, 0, 0),
            Text = "Φ/s seçimi duvarla kaydedilir; DXF, metraj ve rapor bu seçimi kullanır. Program önerisi izin listesine uyar; elle girilen liste dışı çap değiştirilmez, yetersiz sayılmaz — bilgi notu düşülür (Ayarlar › Betonarme)."
        };
        dugmeler.Controls.Add(bilgi);
        bilgi.BringToFront();
        Controls.Add(dugmeler);
    }

    /// <summary>Eleman şema sekmeleri için grup listesi (detay yoksa boş).</summary>
    private IReadOnlyList<RetainingElemanTesir.Grup> ElemanGruplari()
        => _detay is null ? Array.Empty<RetainingElemanTesir.Grup>() : RetainingElemanTesir.Gruplar(_wall, RetainingElemanTesir.Satirlar(_detay, _settings.MalzemeIle(_wall)), _pozlar);

    /// <summary>
    /// Builds the bar schedule from the current positions, writes a one-line summary coloured by
    /// its status, and puts the schedule rows into the badge's tooltip.
    /// </summary>
    private void DetayListesiniYenile()
    {
        if (_detayRozet is null) return;
        DemirListesiSonucu liste = RetainingDemirListesi.Olustur(_wall, _settings, _pozlar);
        DonatiDetayDurum durum = RetainingDonatiDetayOzet.Durum(liste);
        // The multi-line card text is flattened into a single line by joining its lines with " · "
        // and dropping carriage returns.
        _detayRozet.Text = OrtakDil.Sec("Donatı detayı: ", "Reinforcement detailing: ") + RetainingDonatiDetayOzet.KartMetni(liste).Replace("\n", " · ").Replace("\r", "") + OrtakDil.Sec("   (ayrıntı: üzerine gelin)", "   (details: hover)");
        _detayRozet.ForeColor = durum switch
        {
            DonatiDetayDurum.Saglanmadi => Color.FromArgb(174, 62, 52),
            DonatiDetayDurum.KancaGerekli => Color.FromArgb(150, 105, 0),
            DonatiDetayDurum.Saglandi => Color.FromArgb(28, 122, 72),
            _ => Color.FromArgb(90, 96, 104),
        };
        // Demir listesi satırları araç ipucunda düzeyleriyle listelenir.
        IReadOnlyList<DonatiDetaySatiri> satirlar = RetainingDonatiDetayOzet.Satirlar(liste);
        // Each tooltip line is tagged by Duzey: 1 gives "DİKKAT", 2 gives "UYARI", and any other
        // value gives "bilgi".
        _detayTip.SetToolTip(_detayRozet, satirlar.Count == 0
            ? OrtakDil.Sec("Demir listesi üretilmedi (donatı pozu yok).", "No bar schedule (no reinforcement positions).")
            : string.Join(Environment.NewLine, satirlar.Select(sat => (sat.Duzey == 1 ? OrtakDil.Sec("DİKKAT", "NOTE") : sat.Duzey == 2 ? OrtakDil.Sec("UYARI", "WARNING") : OrtakDil.Sec("bilgi", "info")) + ": " + sat.Metin)));
    }

    private void Yenile(bool ilk)
    {
        // Recomputed from the wall on every call, so choices just stored by Duzenlendi or cleared
        // by the reset show up here.
        _pozlar = _detay is null ? Array.Empty<RetainingDonatiPoz>() : RetainingDonati.Pozlar(_wall, _detay, _settings);
        DetayListesiniYenile();
        // Eleman şema sekmeleri aynı poz listesiyle yenilenir.
        if (_elemanSekmeleri.Count > 0)
        {
            // Only groups whose key already had a tab when the window was built are redrawn; a
            // group that appears later gets no tab.
            foreach (RetainingElemanTesir.Grup grup in ElemanGruplari())
                if (_elemanSekmeleri.TryGetValue(grup.Kod + "|" + grup.AdTr, out RetainingElemanSekmeCizim? sc))
                    sc.Goster(grup);
        }
        _dolduruluyor = true;
        try
        {
            // Rows are rebuilt only on the first call or when the position count changes;
            // otherwise cells are overwritten in place.
            if (ilk || _donati.Rows.Count != _pozlar.Count)
            {
                _donati.Rows.Clear();
                foreach (RetainingDonatiPoz _ in _pozlar) _donati.Rows.Add();
            }
            CultureInfo inv = CultureInfo.InvariantCulture;
            Color kotu = Color.FromArgb(190, 40, 40), iyi = Color.FromArgb(30, 120, 60);
            for (int i = 0; i < _pozlar.Count; i++)
            {
                RetainingDonatiPoz p = _pozlar[i];
                DataGridViewRow satir = _donati.Rows[i];
                // The position key stored in Tag is what Duzenlendi passes to SecimKaydet.
                satir.Tag = p.Anahtar;
                // Cleared on every refresh; Duzenlendi sets a new error only after calling Yenile.
                satir.ErrorText = string.Empty;
                object[] hucreler =
                {
                    "P" + p.Poz.ToString(inv),
                    OrtakDil.Metin(p.GrupAd),
                    OrtakDil.Metin(p.KonumAd),
                    OrtakDil.Metin(p.Rol),
                    p.Md.ToString("0.00", inv),
                    p.Vd.ToString("0.00", inv),
                    p.H.ToString("0.00", inv),
                    p.D.ToString("0.000", inv),
                    p.AsHesap.ToString("0.00", inv),
                    p.AsMin.ToString("0.00", inv),
                    p.CapMm.ToString(inv),
                    p.AralikCm.ToString("0.#", inv),
                    p.AsSaglanan.ToString("0.00", inv),
                    p.Birim,
                    OrtakDil.Metin(p.Yeterli ? "✓ yeterli" : "✗ yetersiz"),
                    (p.Yeterli ? "" : OrtakDil.Metin(p.Denetim) + " · ") +
                    (p.Bilgi.Length > 0 ? OrtakDil.Metin(p.Bilgi) + " · " : "") +
                    OrtakDil.Metin(p.Kullanici ? "(kullanıcı)" : "(program önerisi)") + " · " + OrtakDil.Metin(p.Kural)
                };
                for (int c = 0; c < hucreler.Length; c++) satir.Cells[c].Value = hucreler[c];
                satir.Cells[SutunDurum].Style.ForeColor = p.Yeterli ? iyi : kotu;
                satir.Cells[SutunDurum].Style.Font = new Font(Font, FontStyle.Bold);
                // Diameter and spacing are shown in bold when they come from a stored user choice
                // rather than the program's suggestion.
                Font font = p.Kullanici ? new Font(Font, FontStyle.Bold) : Font;
                satir.Cells[SutunCap].Style.Font = font;
                satir.Cells[SutunAralik].Style.Font = font;
                // The 1e-9 margin keeps equal values from showing red; provided 5.65 against
                // required 5.65 stays the normal colour.
                satir.Cells[SutunAsMev].Style.ForeColor = p.AsSaglanan + 1e-9 >= p.AsGerekli ? SystemColors.ControlText : kotu;
            }
        }
        finally { _dolduruluyor = false; }
    }

    /// <summary>
    /// Reads the edited Φ and s text of one row, stores a user choice or clears it, and then
    /// refreshes the whole window.
    /// </summary>
    private void Duzenlendi(int satir)
    {
        // The call is deferred, so the row index is checked again against both the grid and the
        // position list.
        if (satir < 0 || satir >= _donati.Rows.Count || satir >= _pozlar.Count) return;
        DataGridViewRow row = _donati.Rows[satir];
        if (row.Tag is not string anahtar) return;
        RetainingDonatiPoz poz = _pozlar[satir];
        string capMetin = (row.Cells[SutunCap].Value?.ToString() ?? "").Trim();
        // A comma is turned into a dot so "12,5" parses as 12.5 under the invariant culture; the
        // diameter text gets no such change.
        string araMetin = (row.Cells[SutunAralik].Value?.ToString() ?? "").Replace(',', '.').Trim();
        string? hata = null;
        // An empty diameter or "0" stores 0/0, which clears the user choice and brings back the
        // program's suggestion.
        if (capMetin.Length == 0 || capMetin == "0")
        {
            RetainingDonati.SecimKaydet(_wall, anahtar, 0, 0);
        }
        else
        {
            // Φ ve s ayrı ayrı denetlenir; geçersiz girdi kaydedilmez, s boş ya da 0 ise önerilen aralık kullanılır.
            if (!int.TryParse(capMetin, NumberStyles.Integer, CultureInfo.InvariantCulture, out int cap) || cap < 6 || cap > 50)
                hata = "Φ 6–50 mm arasında bir tam sayı olmalı — girdi kaydedilmedi.";
            else
            {
                // A blank, unreadable or non-positive spacing falls back to the position's current
                // spacing: Φ 16 with s blank on a row showing 15 cm saves 16/15.
                if (!double.TryParse(araMetin, NumberStyles.Float, CultureInfo.InvariantCulture, out double ara) || ara <= 0) ara = poz.AralikCm;
                // Spacing is accepted from 5 to 50 cm; 60 is rejected and nothing is stored.
                if (ara < 5 || ara > 50)
                    hata = "s 5–50 cm arasında olmalı — girdi kaydedilmedi.";
                else RetainingDonati.SecimKaydet(_wall, anahtar, cap, ara);
            }
        }
        // Yenile still runs after an input error so the cells show the stored values again in
        // place of the rejected input.
        if (hata is null) DonatiDegisti = true;
        Yenile(ilk: false);
        // The error is attached only after Yenile, because Yenile clears each row's ErrorText.
        if (hata is not null && satir < _donati.Rows.Count) _donati.Rows[satir].ErrorText = OrtakDil.Metin(hata);
    }

}
