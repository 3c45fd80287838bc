/*
 * Moves data between the project model in durum.Proje and the controls of the pile plan tab.
 * EkranaYukle fills the controls from the model, and methods such as KenarlariUygula,
 * CelikKazigiUygula, MikroBoruyuUygula and ElleKesitiUygula write control values back into it. The
 * ring grid is built by PlanGridi and filled by CemberleriGoster. CemberEldenDegisti keeps each
 * row's values consistent, and CemberlerdenOku reads the rows back. These methods share the
 * yukleniyor flag, which turns off edit handling while code writes cells. Edit commands take a
 * snapshot, call KazikDuzenle, and report the result through DuzenSonucunuGoster.
 */
using System.Globalization;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>Kazık planı sekmesi.</summary>
public sealed partial class KazikPlanSekmesi : UserControl
{
    /// <summary>
    /// Each numeric value is clamped before it is assigned, because NumericUpDown.Value throws when
    /// given a value outside its Minimum–Maximum. A combo selection is set only when the model's
    /// text is one of the items, so an unknown value leaves the previous selection in place.
    /// </summary>
    public void EkranaYukle()
    {
        var m = durum.Proje;
        double ustKot = m.Zemin.Var ? m.Zemin.UstKotM : 0;
        urunCb.SelectedItem = m.Kazik.Tip.ToString();
        // The diameter is shown in centimetres: 0.8 m becomes 80. Values outside 10–300 are pulled
        // to the nearest bound.
        kritikDonatiTopNum.Value = (decimal)Math.Clamp(m.Kazik.CapM * 100, 10, 300);
        // Shows the depth of the pile head below the top of the ground: ground at 2.0 m and a head
        // at -1.5 m give 3.5. A head above the ground gives a negative difference, which is
        // clamped to 0.
        kazikNum2.Value = (decimal)Math.Clamp(ustKot - m.Kazik.UstKotM, 0, 50);
        kazikNum3.Value = (decimal)Math.Clamp(m.Kazik.BoyM, 1, 120);
        if (sinifCb.Items.Contains(m.Kazik.BetonSinifi))
            sinifCb.SelectedItem = m.Kazik.BetonSinifi;
        ElastisiteModulunuGoster();
        CelikAlanlariniYukle(m);
        gizliNum3.Value = 0;
        KazikDonatisi d = m.Kazik.Donati;
        cizimAyarChk.Checked = d.Var;
        cizimAyarDeger1Num.Value = (decimal)Math.Clamp(d.CubukAdedi, 3, 80);
        // Bar and tie sizes are matched as "0.0" text in the current culture, so a 16 mm bar is
        // found only if the list holds exactly that formatted string.
        if (autoCb.Items.Contains(d.CubukCapiMm.ToString("0.0")))
            autoCb.SelectedItem = d.CubukCapiMm.ToString("0.0");
        if (designerCb.Items.Contains(d.FretCapiMm.ToString("0.0")))
            designerCb.SelectedItem = d.FretCapiMm.ToString("0.0");
        cizimAyarDeger2Num.Value = (decimal)Math.Clamp(d.FretAraligiCm, 4, 30);
        if (ekSecimCb.Items.Contains(d.CelikSinifi))
            ekSecimCb.SelectedItem = d.CelikSinifi;
        DonatiOzetiniYaz();

        kesitSecimCb.SelectedItem = m.Kural.Tip.ToString();
        kesitNum1.Value = (decimal)Math.Clamp(m.Kural.AralikXM, 0.5, 30);
        kesitNum2.Value = (decimal)Math.Clamp(m.Kural.AralikYM, 0.5, 30);
        kesitNum3.Value = (decimal)Math.Clamp(m.Kural.AciDerece, -180, 180);
        kesitNum4.Value = (decimal)Math.Clamp(m.Kural.EnAzNetAciklikM, 0, 10);
        dayanakCb.SelectedIndex = DayanakIndeksi(m.Kural.Dayanak);
        // When the model has no rings, the grid keeps the rows it already has, such as the two
        // default rings added by PlanGridi.
        if (m.Kural.Halkalar.Count > 0)
            CemberleriGoster(m.Kural.Halkalar);
        tekilNum.Value = (decimal)Math.Clamp(m.Kural.HalkaIlkAciDerece, -360, 360);
        tekilChk.Checked = m.Kural.MerkezKazigi;

        // Centre, diameter and inner diameter are loaded only for a circular site. Other site
        // shapes leave these boxes as they were.
        if (m.Alan.DaireselMi)
        {
            daireNum1.Value = (decimal)Math.Clamp(m.Alan.DaireMerkezXM, -100000, 100000);
            daireNum2.Value = (decimal)Math.Clamp(m.Alan.DaireMerkezYM, -100000, 100000);
            daireDisNum.Value = (decimal)Math.Clamp(m.Alan.DaireCapiM, 1, 500);
            daireIcNum.Value = (decimal)Math.Clamp(m.Alan.DaireIcCapM, 0, 499);
        }
    }

    /// <summary>
    /// A cell value is turned into current-culture text before parsing, so numbers typed into the
    /// grid and text written by SayiYaz are read the same way.
    /// </summary>
    private static double? DoubleOku(object? o) =>
        ZeminSekmesi.SayiOku(Convert.ToString(o, CultureInfo.CurrentCulture) ?? "");
    /// <summary>
    /// Writes two decimals in the current culture, the same form that DoubleOku parses back.
    /// </summary>
    private static string SayiYaz(double v) => v.ToString("0.00", CultureInfo.CurrentCulture);

    /// <summary>Halkalar için çember gridini ve düğmelerini kurar.</summary>
    private void PlanGridi()
    {
        dayanakMetni.Visible = false; // eski TextBox yerine grid
        dayanakAciklamaEtiketi.Text = "Kazık çemberleri (plan üzerinde ⊙)";
        var ince = new Font("Segoe UI", 8.5f);
        // Users cannot add or delete rows, so rows come only from code such as CemberleriGoster.
        sonucGridi = new DataGridView
        {
            Width = 320, Height = 118, AllowUserToAddRows = false,
            AllowUserToDeleteRows = false, AllowUserToResizeRows = false,
            RowHeadersVisible = false, BackgroundColor = Color.White,
            BorderStyle = BorderStyle.FixedSingle,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false, Font = ince, ColumnHeadersHeight = 34,
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            Name = "gridCember",
        };
        // cCevre holds the diameter and cYarica holds the circumference. Only the numbering and
        // circumference columns are read-only, and their values are computed.
        sonucGridi.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cSira", HeaderText = "#", ReadOnly = true, FillWeight = 30 });
        sonucGridi.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cCevre", HeaderText = "Çap (m)", FillWeight = 55 });
        sonucGridi.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cAralik", HeaderText = "Aralık (m)", FillWeight = 55 });
        sonucGridi.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cAdet", HeaderText = "Adet", FillWeight = 45 });
        sonucGridi.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cYarica", HeaderText = "Çevre (m)", ReadOnly = true, FillWeight = 55 });
        ((DataGridViewColumn)sonucGridi.Columns["cYarica"]).DefaultCellStyle.ForeColor = Color.FromArgb(118, 126, 136);
        // Every committed cell edit goes through CemberEldenDegisti, which uses the edited column
        // to decide which value to keep.
        sonucGridi.CellEndEdit += (_, e) => CemberEldenDegisti(e.RowIndex, e.ColumnIndex);

        var otdDovulur = new Button
        { Text = "Otomatik doldur", Width = 120, Height = 26, Font = ince };
        var cemberEkle = new Button
        {
            Text = "Ara hesap (dolgu)",
            Width = 150, Height = 26, Font = ince
        };
        otdDovulur.Click += (_, _) => OtomatikDoldur();
        cemberEkle.Click += BuFarkliKazikBaasSatirEkle;
        var cemberButonlari = new FlowLayoutPanel
        {
            Width = 320, Height = 30, FlowDirection = FlowDirection.LeftToRight,
            Margin = new Padding(0, 2, 0, 0),
        };
        cemberButonlari.Controls.AddRange([otdDovulur, cemberEkle]);
        sonucEtiketi = new Label // çemberlerdeki toplam kazık
        {
            AutoSize = true, Font = new Font("Segoe UI", 8.5f),
            ForeColor = Color.FromArgb(28, 86, 148), Margin = new Padding(0, 2, 0, 4),
        };
        tekilChk.CheckedChanged += (_, _) => PlandaToplamGuncelle(); // merkez kazığı değişince
        // The child index decides the order in kazikAracAkisi. The grid, the buttons and the label take the
        // three slots right after the hidden box, in that order.
        var at = kazikAracAkisi.Controls.GetChildIndex(dayanakMetni); // eski kutunun yerine yerleştir
        kazikAracAkisi.Controls.Add(sonucGridi); kazikAracAkisi.Controls.SetChildIndex(sonucGridi, at + 1);
        kazikAracAkisi.Controls.Add(cemberButonlari); kazikAracAkisi.Controls.SetChildIndex(cemberButonlari, at + 2);
        kazikAracAkisi.Controls.Add(sonucEtiketi); kazikAracAkisi.Controls.SetChildIndex(sonucEtiketi, at + 3);
        // Seeds the grid with two rings: radius 8.5 m with 12 piles, and radius 5.0 m with 6.
        CemberleriGoster(new List<KazikHalkasi>
        {
            new() { YaricapM = 8.5, Adet = 12 }, new() { YaricapM = 5.0, Adet = 6 },
        });
    }

    /// <summary>
    /// Replaces all rows with the given rings and doubles each radius to get the diameter shown.
    /// </summary>
    private void CemberleriGoster(IEnumerable<KazikHalkasi> halkalar)
    {
        // Rows are filled while yukleniyor is set so edit handling stays out. The flag is reset in
        // finally before the totals are updated.
        yukleniyor = true;
        try
        {
            sonucGridi.Rows.Clear();
            foreach (KazikHalkasi h in halkalar)
            {
                double capM = h.YaricapM * 2.0;
                int adet = h.AdetBul();
                // With a count, the spacing is the arc length per pile: a diameter of 17 with 12
                // piles gives π·17/12 ≈ 4.45 m. With no count, the stored arc spacing is shown. A
                // zero spacing or count leaves its cell blank.
                double aralik = adet > 0 ? Math.PI * capM / adet : h.YayAraligiM;
                int i = sonucGridi.Rows.Add();
                DataGridViewRow r = sonucGridi.Rows[i];
                r.Cells["cCevre"].Value = SayiYaz(capM);
                r.Cells["cAralik"].Value = aralik > 0 ? SayiYaz(aralik) : "";
                r.Cells["cAdet"].Value = adet > 0 ? adet.ToString() : "";
                r.Cells["cYarica"].Value = SayiYaz(Math.PI * capM);
            }
            // SiraNumaralariniYaz already refreshes the total. The call after finally refreshes it
            // again once the flag is cleared.
            SiraNumaralariniYaz();
        }
        finally { yukleniyor = false; }
        PlandaToplamGuncelle();
    }

    /// <summary>
    /// Numbers rows 1..n by their current position, so it has to run again after rows are inserted
    /// or removed.
    /// </summary>
    private void SiraNumaralariniYaz()
    {
        for (int i = 0; i < sonucGridi.Rows.Count; i++)
            sonucGridi.Rows[i].Cells["cSira"].Value = (i + 1).ToString();
        PlandaToplamGuncelle();
    }

    /// <summary>Elle değişen hücreye göre Adet ve Aralık sütunlarını eşitler.</summary>
    private void CemberEldenDegisti(int satir, int sutun)
    {
        // Ignores writes made by code and any row index outside the grid.
        if (yukleniyor || satir < 0 || satir >= sonucGridi.Rows.Count) return;
        DataGridViewRow r = sonucGridi.Rows[satir];
        double? cevre = DoubleOku(r.Cells["cCevre"].Value);
        double? aralik = DoubleOku(r.Cells["cAralik"].Value);
        double? elleAdet = DoubleOku(r.Cells["cAdet"].Value);
        // A blank, zero or negative diameter clears the circumference and stops here, leaving
        // count and spacing as typed.
        if (cevre is not > 0) { r.Cells["cYarica"].Value = ""; PlandaToplamGuncelle(); return; }
        // c is the circumference: a diameter of 10 m gives about 31.42 m.
        double c = Math.PI * cevre.Value;
        r.Cells["cYarica"].Value = SayiYaz(c);
        string elle = sonucGridi.Columns[sutun].Name;
        int adet;
        // If the count was edited, or the diameter was edited while a count of at least 1 is
        // present, the count is kept (7.6 rounds to 8) and the spacing is recomputed. Otherwise
        // the typed spacing sets the count: c = 31.42 with spacing 3 gives floor(10.47) = 10
        // piles, and the spacing is then rewritten as 3.14. The 1e-9 stops an exact fit from
        // losing a pile to rounding, and Max keeps at least one pile. With neither value, only the
        // circumference changes.
        if (elle == "cAdet" && elleAdet is >= 1)
            adet = (int)Math.Round(elleAdet.Value); // aralık hesaplanır
        else if (elle == "cCevre" && elleAdet is >= 1)
            adet = (int)Math.Round(elleAdet.Value); // aralık yeni çevreden hesaplanır
        else if (aralik is > 1e-9)
            adet = Math.Max(1, (int)Math.Floor(c / aralik.Value + 1e-9)); // aralık sabit tutulur
        else { PlandaToplamGuncelle(); return; }
        // The cells are written while yukleniyor is set, so CemberEldenDegisti returns at once if it is
        // reached during these writes. The finally clears the flag even if a write throws.
        yukleniyor = true;
        try
        {
            r.Cells["cAdet"].Value = adet.ToString();
            // The spacing is always rewritten from the final count, so spacing times count equals
            // the circumference.
            r.Cells["cAralik"].Value = SayiYaz(c / adet);
        }
        finally { yukleniyor = false; }
        PlandaToplamGuncelle();
    }

    /// <summary>
    /// Returns without change until both the grid and the label exist. Blank or unparsable counts
    /// add 0, negatives add 0, and fractions are rounded, so 5.6 counts as 6.
    /// </summary>
    private void PlandaToplamGuncelle()
    {
        if (sonucEtiketi is null || sonucGridi is null) return;
        int toplam = 0;
        foreach (DataGridViewRow r in sonucGridi.Rows)
            toplam += (int)Math.Max(0, Math.Round(DoubleOku(r.Cells["cAdet"].Value) ?? 0));
        // The suffix is added only while the centre-pile box is checked.
        sonucEtiketi.Text = "Toplam kazık (çemberler): " + toplam +
            (tekilChk.Checked ? " (kefen etkisi alanı +%5; çember aralığı kefen içinde)" : "");
    }

    /// <summary>
    /// Turns rows back into rings by halving the diameter into a radius. Counts are rounded and
    /// kept at 0 or above, and a blank count or spacing is stored as 0.
    /// </summary>
    private List<KazikHalkasi> CemberlerdenOku()
    {
        var liste = new List<KazikHalkasi>();
        foreach (DataGridViewRow r in sonucGridi.Rows)
        {
            double? cevre = DoubleOku(r.Cells["cCevre"].Value);
            if (cevre is not > 0) continue; // boş ya da sıfır çevre atlanır
            double? adet = DoubleOku(r.Cells["cAdet"].Value);
            double? aralik = DoubleOku(r.Cells["cAralik"].Value);
            liste.Add(new KazikHalkasi
            {
                YaricapM = cevre.Value / 2.0,
                Adet = adet is null ? 0 : Math.Max(0, (int)Math.Round(adet.Value)),
                YayAraligiM = aralik is null ? 0 : Math.Max(0, aralik.Value),
            });
        }
        return liste;
    }

    /// <summary>
    /// A blank edge name becomes "Kenar n", where n is Sira plus 1. Zero setbacks and overhangs are
    /// shown as blank cells. If the site is missing, the grid is left empty.
    /// </summary>
    private void KenarlariYukle()
    {
        kenarGridi.Rows.Clear();
        var alan = durum.Proje.Alan;
        if (!alan.Var) return;
        foreach (var k in alan.Kenarlar)
            kenarGridi.Rows.Add(string.IsNullOrEmpty(k.Ad) ? $"Kenar {k.Sira + 1}" : k.Ad,
                alan.KenarBoyuM(k.Sira).ToString("0.00"),
                k.CekmeMesafesiM > 0 ? k.CekmeMesafesiM.ToString("0.00") : "",
                k.DisariTasirmaM > 0 ? k.DisariTasirmaM.ToString("0.00") : "",
                k.BitisikNizam, k.YolaSifir);
    }

    /// <summary>
    /// Writes rows back to edges by position, so cells 2–5 must stay in the order KenarlariYukle
    /// adds them: setback, overhang and the two check flags. Rows beyond the edge count are
    /// ignored.
    /// </summary>
    private void KenarlariUygula()
    {
        var alan = durum.Proje.Alan;
        if (!alan.Var) return;
        // The snapshot is taken only when a site exists, and before any edge is changed.
        durum.AnlikGoruntuAl();
        int i = 0;
        foreach (DataGridViewRow r in kenarGridi.Rows)
        {
            if (i >= alan.Kenarlar.Count) break;
            var k = alan.Kenarlar[i++];
            // A blank or unparsable entry becomes 0, matching the blank cell that KenarlariYukle
            // shows for 0.
            k.CekmeMesafesiM = ZeminSekmesi.SayiOku(r.Cells[2].Value?.ToString() ?? "") ?? 0;
            k.DisariTasirmaM = ZeminSekmesi.SayiOku(r.Cells[3].Value?.ToString() ?? "") ?? 0;
            // An unset check cell reads as false.
            k.BitisikNizam = r.Cells[4].Value as bool? ?? false;
            k.YolaSifir = r.Cells[5].Value as bool? ?? false;
        }
        durum.CekmeDegisti();
        // Each warning overwrites the label, so only the last one stays visible. With no warnings,
        // the label keeps its earlier text.
        foreach (string u in alan.TasirmaUyarilari())
            planDurumEtiketi.Text = "Dikkat: " + u;
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    // Düzen komutlarının sonucunu gösterir; uygulandıysa planı yeniler.
    private void DuzenSonucunuGoster(KazikDuzenSonucu s)
    {
        // The result text goes to both the note label and the plan status label.
        aktarNotEtiketi.Text = (s.Uygulandi ? "Tamam: " : "Dikkat: ") + s.Mesaj;
        planDurumEtiketi.Text = aktarNotEtiketi.Text; // sonuç, sistem özetiyle aynı satırda
        // A result that was not applied neither redraws the canvas nor raises ProjeDegisti.
        if (!s.Uygulandi) return;
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    // ---- O.13 Plan düzenle ----

    private double DoubleOku(TextBox k, double vars) => ZeminSekmesi.SayiOku(k.Text) ?? vars;

    /// <summary>
    /// dx and dy are direction multipliers: a step of 0.5 with dx = -1 and dy = 0 moves the
    /// selected piles 0.5 m toward negative x. The sign of the typed step is ignored, and an
    /// unparsable step falls back to 0.25.
    /// </summary>
    private void KazikTasi(int dx, int dy)
    {
        double a = Math.Abs(DoubleOku(aktarMetni1, 0.25));
        // A zero step returns before the snapshot, so no snapshot is taken for it.
        if (a <= 1e-9) { aktarNotEtiketi.Text = "Adım sıfır olamaz."; return; }
        durum.AnlikGoruntuAl();
        DuzenSonucunuGoster(KazikDuzenle.Tasi(durum.Proje, durum.SeciliKaziklar, dx * a, dy * a));
    }

    private void SeciliKazikHareketEttir()
    {
        // Blank or unparsable offsets count as 0.
        durum.AnlikGoruntuAl();
        DuzenSonucunuGoster(KazikDuzenle.Tasi(durum.Proje, durum.SeciliKaziklar,
            DoubleOku(aktarMetni2, 0), DoubleOku(aktarMetni3, 0)));
    }

    private void SeciliKazigiKonumla()
    {
        // Placing at a position needs exactly one selected pile. The message reports how many are
        // selected.
        if (durum.SeciliKaziklar.Count != 1)
        {
            aktarNotEtiketi.Text = OrtakDil.K("Tek kazık seçin ({0} seçili).", durum.SeciliKaziklar.Count);
            return;
        }
        durum.AnlikGoruntuAl();
        DuzenSonucunuGoster(KazikDuzenle.Konumla(durum.Proje, durum.SeciliKaziklar.First(),
            DoubleOku(aktarMetni4, 0), DoubleOku(aktarMetni5, 0)));
    }

    /// <summary>Parametre anahtarının görünen adı; bilinmeyen anahtar olduğu gibi döner.</summary>
    internal static string Etiket(string ad) => ad switch
    {
        "por" => OrtakDil.Sec("Poisson oranı, υ", "Poisson ratio, υ"),
        "csiCap" => OrtakDil.Sec("Çelik çapı", "Steel bar diameter"),
        "kpaE" => OrtakDil.Sec("Çelik elastisite modülü, E (kPa)", "Steel elastic modulus, E (kPa)"),
        "csiKesit" => OrtakDil.Sec("Çelik kesit alanı, A,s (cm²)", "Steel cross-section area, A s (cm²)"),
        "selTutam" => OrtakDil.Sec("Çelik elruyatan / sıyrılma dayanımı, fb (kPa)", "Steel bond / pull-out strength, fb (kPa)"),
        "cekmeBT" => OrtakDil.Sec("Beton basınç dirençleri minimumu, ftc (kN/m²)", "Concrete compression strength minimum, ftc (kN/m²)"),
        _ => ad,
    };

    /// <summary>
    /// No selection, or text that is not a KazikTipi name, gives false.
    /// </summary>
    private bool CelikKazikMi =>
        Enum.TryParse(urunCb.SelectedItem as string, out KazikTipi tip) && tip == KazikTipi.CakmaCelikBoru;

    private bool MikroKazikMi =>
        Enum.TryParse(urunCb.SelectedItem as string, out KazikTipi tip) && tip == KazikTipi.MikroKazik;

    private bool CelikBoruMu =>
        Enum.TryParse(urunCb.SelectedItem as string, out KazikTipi tip) && tip == KazikTipi.CakmaCelikBoru;

    /// <summary>
    /// Shows or hides panel groups by the selected type, then refreshes both summary labels, which
    /// clear themselves for types they do not cover.
    /// </summary>
    private void TipGorunumunuGuncelle()
    {
        donatiAkisi.Visible = CelikKazikMi;
        anaCapGrupAkisi.Visible = CelikBoruMu;
        cizimAyarAkisi.Visible = !CelikKazikMi;
        genisletImkansizAkisi.Visible = MikroKazikMi;
        CelikKesitOzetiniGuncelle();
        MikroBoruOzetiniGuncelle();
    }

    private void MikroBoruOzetiniGuncelle()
    {
        if (!MikroKazikMi)
        {
            limitliLabel.Text = string.Empty;
            return;
        }
        // Built from the controls rather than durum.Proje, so the summary reflects values that are
        // not yet applied. "C25/30" is used when no concrete class is selected.
        var kazik = new KazikTanimi
        {
            Tip = KazikTipi.MikroKazik,
            CapM = (double)kritikDonatiTopNum.Value / 100.0,
            BetonSinifi = sinifCb.SelectedItem?.ToString() ?? "C25/30",
        };
        MikroBoruyuOku(kazik);
        // The label shows no tube when the box is unchecked, the section summary when the
        // definition counts as a micro tube, and an invalid-size message otherwise.
        limitliLabel.Text = !genisletImkansizChk.Checked ? "Çelik boru yok."
            : kazik.MikroBoruMu ? kazik.MikroBoruKesiti().Ozet
            : "Boru ölçüleri geçersiz.";
    }

    /// <summary>
    /// The steel class is applied only when the tube box is checked. A name not found in
    /// CelikSinifleri is stored as empty.
    /// </summary>
    private void MikroBoruyuOku(KazikTanimi k)
    {
        k.MikroCelikBoru = genisletImkansizChk.Checked;
        k.MikroBoruDisCapMm = (double)genisletMaksNum.Value;
        k.MikroBoruEtMm = (double)yatayToleransNum.Value;
        k.MikroSerbetIcDolu = pasoDoldurChk.Checked;
        k.MikroSerbetDisDolu = genisletLimitliChk.Checked;
        if (k.MikroCelikBoru)
        {
            string ad = etriyeSinifCb.SelectedItem?.ToString() ?? string.Empty;
            k.CelikSinifi = CelikSinifleri.Bul(ad) is null ? string.Empty : ad;
            k.CelikSinifiUygula();
        }
    }

    private void MikroBoruyuUygula(KazikProjeModeli m)
    {
        // Keeps tube values out of pile types other than micro piles.
        if (m.Kazik.Tip != KazikTipi.MikroKazik) return;
        MikroBoruyuOku(m.Kazik);
    }

    private void MikroBoruyuYukle(KazikProjeModeli m)
    {
        KazikTanimi k = m.Kazik;
        genisletImkansizChk.Checked = k.MikroCelikBoru;
        genisletMaksNum.Value = (decimal)Math.Clamp(k.MikroBoruDisCapMm, 0, 500);
        yatayToleransNum.Value = (decimal)Math.Clamp(k.MikroBoruEtMm, 0, 50);
        pasoDoldurChk.Checked = k.MikroSerbetIcDolu;
        genisletLimitliChk.Checked = k.MikroSerbetDisDolu;
        if (k.Tip == KazikTipi.MikroKazik)
        {
            CelikSinifi? sinif = CelikSinifleri.Bul(k.CelikSinifi);
            // An unknown or empty class selects the last item. Otherwise the index comes from
            // CelikSinifleri.Hepsi, so the combo items must be in the same order as Hepsi.
            etriyeSinifCb.SelectedIndex = sinif is null
                ? etriyeSinifCb.Items.Count - 1
                : CelikSinifleri.Hepsi.ToList().FindIndex(s => s == sinif);
        }
        MikroBoruOzetiniGuncelle();
    }

    private void CelikKesitOzetiniGuncelle()
    {
        if (!CelikKazikMi)
        {
            donatiEtiketi.Text = string.Empty;
            return;
        }
        // fy is stored in kPa and shown in MPa: 420000 kPa appears as 420.0 MPa.
        CelikSinifi? sinif = CelikSinifleri.Bul(donatiSinifCb.SelectedItem?.ToString() ?? string.Empty);
        string sinifMetni = sinif is not null
            ? $"{sinif.Ad} — {sinif.EnAdi} (fy = {sinif.FyKpa / 1000.0:0.0} MPa)"
            : "Çelik sınıfı seçilmedi";
        string ataletMetni;
        if ((double)gizliNum2.Value > 1e-12)
        {
            ataletMetni = $"Atalet elle girildi: I = {(double)gizliNum2.Value:0.000000} m⁴";
        }
        else if (CelikBoruMu && (double)anaCapNum.Value > 1e-9)
        {
            double disCap = (double)kritikDonatiTopNum.Value / 100.0;
            double et = (double)anaCapNum.Value / 1000.0;
            // A wall thicker than the radius makes the inner diameter 0.
            double icCap = Math.Max(0, disCap - 2.0 * et);
            // With a 60 cm outer diameter and a 10 mm wall, the inner diameter is 0.58 m, giving I
            // = π(0.6⁴ − 0.58⁴)/64 ≈ 0.000807 m⁴, against about 0.006362 m⁴ for the solid section.
            double boruAtalet = Math.PI * (Math.Pow(disCap, 4) - Math.Pow(icCap, 4)) / 64.0;
            double doluAtalet = Math.PI * Math.Pow(disCap, 4) / 64.0;
            string boru = $"Boru kesiti: I = {boruAtalet:0.000000} m⁴ (iç çap {icCap * 1000.0:0.0} mm)";
            string icDolu = yatayOlusturChk.Checked ? "; iç dolu" : string.Empty;
            ataletMetni = boru + icDolu + $"; dolu kesit I = {doluAtalet:0.000000} m⁴" + ".";
        }
        else if (CelikBoruMu)
        {
            string onEk = "Et kalınlığı girilmedi; ";
            ataletMetni = onEk + $"I = {Math.PI * Math.Pow((double)kritikDonatiTopNum.Value / 100.0, 4) / 64.0:0.000000} m⁴" +
                " (dolu kesit varsayıldı).";
        }
        else
        {
            string onEk = "Profil eşdeğeri: ";
            ataletMetni = onEk + $"I = {Math.PI * Math.Pow((double)kritikDonatiTopNum.Value / 100.0, 4) / 64.0:0.000000} m⁴" +
                " (dairesel kesit).";
        }
        donatiEtiketi.Text = sinifMetni + " · " + ataletMetni;
    }

    private void CelikKazigiUygula(KazikProjeModeli m)
    {
        if (!CelikKazikMi) return;
        string ad = donatiSinifCb.SelectedItem?.ToString() ?? string.Empty;
        m.Kazik.CelikSinifi = CelikSinifleri.Bul(ad) is null ? string.Empty : ad;
        // The message returned here is shown in the status label at the end.
        string mesaj = m.Kazik.CelikSinifiUygula();
        // The wall thickness is stored only for a tube and is 0 otherwise. The filled-inside flag
        // needs both a tube and its checkbox.
        m.Kazik.EtKalinligiMm = CelikBoruMu ? (double)anaCapNum.Value : 0;
        m.Kazik.CelikBoruIcDolu = CelikBoruMu && yatayOlusturChk.Checked;
        CelikSinifleri.KalinlikSerhi(0);
        planDurumEtiketi.Text = mesaj;
    }

    private void ElleKesitiUygula(KazikProjeModeli m)
    {
        // The control value is multiplied by 1000 before it is stored in EElleKpa. An inertia of 0
        // is treated as not entered by CelikKesitOzetiniGuncelle.
        m.Kazik.EElleKpa = (double)gizliNum1.Value * 1000.0;
        m.Kazik.AtaletElleM4 = (double)gizliNum2.Value;
    }
}
