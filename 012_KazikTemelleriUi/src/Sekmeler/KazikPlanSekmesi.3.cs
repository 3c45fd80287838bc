using System.Globalization;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>Kazık planı sekmesi.</summary>
public sealed partial class KazikPlanSekmesi : UserControl
{
    public void EkranaYukle()
    {
        var m = byz.Proje;
        double ustKot = m.Zemin.Var ? m.Zemin.UstKotM : 0;
        cbo.SelectedItem = m.Kazik.Tip.ToString();
        // Every model value is clamped before assignment, because a NumericUpDown throws when
        // Value falls outside its Minimum–Maximum. The diameter is converted from metres to
        // centimetres.
        cbr.Value = (decimal)Math.Clamp(m.Kazik.CapM * 100, 10, 300);
        // Depth of the pile top below the ground top. The ground top is taken as 0 when there is
        // no ground model. Example: ground 0, pile top −1.5 gives 1.5.
        cbu.Value = (decimal)Math.Clamp(ustKot - m.Kazik.UstKotM, 0, 50);
        cbx.Value = (decimal)Math.Clamp(m.Kazik.BoyM, 1, 120);
        // A class not in the list leaves the previous selection in place.
        if (cca.Items.Contains(m.Kazik.BetonSinifi))
            cca.SelectedItem = m.Kazik.BetonSinifi;
        KazikUstGorunumu();
        KirectenYukle(m);
        cdn.Value = 0;
        KazikDonatisi d = m.Kazik.Donati;
        cds.Checked = d.Var;
        cdv.Value = (decimal)Math.Clamp(d.CubukAdedi, 3, 80);
        if (cdy.Items.Contains(d.CubukCapiMm.ToString("0.0")))
            cdy.SelectedItem = d.CubukCapiMm.ToString("0.0");
        if (ceb.Items.Contains(d.FretCapiMm.ToString("0.0")))
            ceb.SelectedItem = d.FretCapiMm.ToString("0.0");
        cee.Value = (decimal)Math.Clamp(d.FretAraligiCm, 4, 30);
        if (ceh.Items.Contains(d.CelikSinifi))
            ceh.SelectedItem = d.CelikSinifi;
        DonatiOzetiniGuncelle();

        ceq.SelectedItem = m.Kural.Tip.ToString();
        cet.Value = (decimal)Math.Clamp(m.Kural.AralikXM, 0.5, 30);
        cew.Value = (decimal)Math.Clamp(m.Kural.AralikYM, 0.5, 30);
        cez.Value = (decimal)Math.Clamp(m.Kural.AciDerece, -180, 180);
        cfc.Value = (decimal)Math.Clamp(m.Kural.EnAzNetAciklikM, 0, 10);
        cff.SelectedIndex = DayanakIndeksi(m.Kural.Dayanak);
        // An empty ring list leaves the rows already in the grid untouched.
        if (m.Kural.Halkalar.Count > 0)
            CemberleriGoster(m.Kural.Halkalar);
        cfk.Value = (decimal)Math.Clamp(m.Kural.HalkaIlkAciDerece, -360, 360);
        cfl.Checked = m.Kural.MerkezKazigi;

        // For non-circular areas these fields keep their previous values.
        if (m.Alan.DaireselMi)
        {
            caq.Value = (decimal)Math.Clamp(m.Alan.DaireMerkezXM, -100000, 100000);
            cat.Value = (decimal)Math.Clamp(m.Alan.DaireMerkezYM, -100000, 100000);
            caw.Value = (decimal)Math.Clamp(m.Alan.DaireCapiM, 1, 500);
            caz.Value = (decimal)Math.Clamp(m.Alan.DaireIcCapM, 0, 499);
        }
    }

    /// <summary>
    /// Reads with the current culture, the same culture SayiYaz writes with, so shown values parse
    /// back.
    /// </summary>
    private static double? DoubleOku(object? o) =>
        ZeminSekmesi.SayiOku(Convert.ToString(o, CultureInfo.CurrentCulture) ?? "");
    /// <summary>
    /// Values read back from the grid carry only these two decimals.
    /// </summary>
    private static string SayiYaz(double v) => v.ToString("0.00", CultureInfo.CurrentCulture);

    /// <summary>Halkalar için çember gridini ve düğmelerini kurar.</summary>
    private void PlanGridi()
    {
        cfi.Visible = false; // eski TextBox yerine grid
        cfh.Text = "Kazık çemberleri (plan üzerinde ⊙)";
        var ince = new Font("Segoe UI", 8.5f);
        bze = new DataGridView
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
        bze.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cSira", HeaderText = "#", ReadOnly = true, FillWeight = 30 });
        bze.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cCevre", HeaderText = "Çevre (m)", FillWeight = 55 });
        bze.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cAralik", HeaderText = "Aralık (m)", FillWeight = 55 });
        bze.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cAdet", HeaderText = "Adet", FillWeight = 45 });
        bze.Columns.Add(new DataGridViewTextBoxColumn
        { Name = "cYarica", HeaderText = "Yarıçap", ReadOnly = true, FillWeight = 55 });
        ((DataGridViewColumn)bze.Columns["cYarica"]).DefaultCellStyle.ForeColor = Color.FromArgb(118, 126, 136);
        bze.CellEndEdit += (_, e) => CemberEldenDegisti(e.RowIndex, e.ColumnIndex);

        var otdDovulur = new Button
        { Text = "Otomatik doldur", Width = 120, Height = 26, Font = ince };
        var cemberEkle = new Button
        {
            Text = "Ara hesap (dolgu)",
            Width = 150, Height = 26, Font = ince
        };
        otdDovulur.Click += (_, _) => OtomatikDoldur();
        cemberEkle.Click += (_, _) => DaireIciAraHesabiniCalistir();
        var cemberButonlari = new FlowLayoutPanel
        {
            Width = 320, Height = 30, FlowDirection = FlowDirection.LeftToRight,
            Margin = new Padding(0, 2, 0, 0),
        };
        cemberButonlari.Controls.AddRange([otdDovulur, cemberEkle]);
        bzf = new Label // çemberlerdeki toplam kazık
        {
            AutoSize = true, Font = new Font("Segoe UI", 8.5f),
            ForeColor = Color.FromArgb(28, 86, 148), Margin = new Padding(0, 2, 0, 4),
        };
        cfl.CheckedChanged += (_, _) => PlandaToplamGuncelle(); // merkez kazığı değişince
        // The child index decides the order in cbk. The grid, the buttons and the label take the
        // three slots right after the hidden box, in that order.
        var at = cbk.Controls.GetChildIndex(cfi); // eski kutunun yerine yerleştir
        cbk.Controls.Add(bze); cbk.Controls.SetChildIndex(bze, at + 1);
        cbk.Controls.Add(cemberButonlari); cbk.Controls.SetChildIndex(cemberButonlari, at + 2);
        cbk.Controls.Add(bzf); cbk.Controls.SetChildIndex(bzf, at + 3);
        // Two starting rings are shown until a project with rings is loaded.
        CemberleriGoster(new List<KazikHalkasi>
        {
            new() { YaricapM = 8.5, Adet = 12 }, new() { YaricapM = 5.0, Adet = 6 },
        });
    }

    private void CemberleriGoster(IEnumerable<KazikHalkasi> halkalar)
    {
        // Rows are filled while bzg is set so edit handling stays out. The flag is reset in
        // finally before the totals are updated.
        bzg = true;
        try
        {
            bze.Rows.Clear();
            foreach (KazikHalkasi h in halkalar)
            {
                double capM = h.YaricapM * 2.0;
                int adet = h.AdetBul();
                // The diameter column receives twice the radius and the last column receives π
                // times the diameter. Example: radius 8.5 m with 12 piles gives 17.00, a spacing
                // of π·17/12 ≈ 4.45 and 53.41. With no count, the stored arc spacing is shown
                // instead.
                double aralik = adet > 0 ? Math.PI * capM / adet : h.YayAraligiM;
                int i = bze.Rows.Add();
                DataGridViewRow r = bze.Rows[i];
                r.Cells["cCevre"].Value = SayiYaz(capM);
                r.Cells["cAralik"].Value = aralik > 0 ? SayiYaz(aralik) : "";
                r.Cells["cAdet"].Value = adet > 0 ? adet.ToString() : "";
                r.Cells["cYarica"].Value = SayiYaz(Math.PI * capM);
            }
            SiraNumaralariniYaz();
        }
        finally { bzg = false; }
        PlandaToplamGuncelle();
    }

    private void SiraNumaralariniYaz()
    {
        for (int i = 0; i < bze.Rows.Count; i++)
            bze.Rows[i].Cells["cSira"].Value = (i + 1).ToString();
        PlandaToplamGuncelle();
    }

    /// <summary>Elle değişen hücreye göre Adet ve Aralık sütunlarını eşitler.</summary>
    private void CemberEldenDegisti(int satir, int sutun)
    {
        if (bzg || satir < 0 || satir >= bze.Rows.Count) return;
        DataGridViewRow r = bze.Rows[satir];
        double? cevre = DoubleOku(r.Cells["cCevre"].Value);
        double? aralik = DoubleOku(r.Cells["cAralik"].Value);
        double? elleAdet = DoubleOku(r.Cells["cAdet"].Value);
        // An unreadable, zero or negative diameter only clears the derived column. The count and
        // spacing keep whatever the user typed.
        if (cevre is not > 0) { r.Cells["cYarica"].Value = ""; PlandaToplamGuncelle(); return; }
        double c = Math.PI * cevre.Value;
        r.Cells["cYarica"].Value = SayiYaz(c);
        string elle = bze.Columns[sutun].Name;
        int adet;
        // If the count or the diameter was edited and a count of at least 1 is present, the count
        // wins and the spacing is recomputed. Otherwise the spacing typed in the row decides the
        // count.
        if (elle == "cAdet" && elleAdet is >= 1)
            adet = (int)Math.Round(elleAdet.Value); // aralık hesaplanır
        else if (elle == "cCevre" && elleAdet is >= 1)
            adet = (int)Math.Round(elleAdet.Value); // aralık yeni çevreden hesaplanır
        else if (aralik is > 1e-9)
            adet = Math.Max(1, (int)Math.Floor(c / aralik.Value + 1e-9)); // aralık sabit tutulur
        else { PlandaToplamGuncelle(); return; }
        // The cells are written while bzg is set, so CemberEldenDegisti returns at once if it is
        // reached during these writes. The finally clears the flag even if a write throws.
        bzg = true;
        try
        {
            r.Cells["cAdet"].Value = adet.ToString();
            r.Cells["cAralik"].Value = SayiYaz(c / adet);
        }
        finally { bzg = false; }
        PlandaToplamGuncelle();
    }

    private void PlandaToplamGuncelle()
    {
        // Returns until PlanGridi has created the grid and the label.
        if (bzf is null || bze is null) return;
        int toplam = 0;
        foreach (DataGridViewRow r in bze.Rows)
            toplam += (int)Math.Max(0, Math.Round(DoubleOku(r.Cells["cAdet"].Value) ?? 0));
        bzf.Text = "Toplam kazık (çemberler): " + toplam +
            (cfl.Checked ? " (kefen etkisi alanı +%5; çember aralığı kefen içinde)" : "");
    }

    private List<KazikHalkasi> CemberlerdenOku()
    {
        var liste = new List<KazikHalkasi>();
        foreach (DataGridViewRow r in bze.Rows)
        {
            double? cevre = DoubleOku(r.Cells["cCevre"].Value);
            // The returned list can be shorter than the grid, because rows without a positive
            // diameter are dropped.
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

    private void KenarlariYukle()
    {
        cbg.Rows.Clear();
        var alan = byz.Proje.Alan;
        if (!alan.Var) return;
        foreach (var k in alan.Kenarlar)
            cbg.Rows.Add(string.IsNullOrEmpty(k.Ad) ? $"Kenar {k.Sira + 1}" : k.Ad,
                alan.KenarBoyuM(k.Sira).ToString("0.00"),
                k.CekmeMesafesiM > 0 ? k.CekmeMesafesiM.ToString("0.00") : "",
                k.DisariTasirmaM > 0 ? k.DisariTasirmaM.ToString("0.00") : "",
                k.BitisikNizam, k.YolaSifir);
    }

    private void KenarlariUygula()
    {
        var alan = byz.Proje.Alan;
        if (!alan.Var) return;
        // The snapshot is taken before any edge value changes.
        byz.AnlikGoruntuAl();
        int i = 0;
        foreach (DataGridViewRow r in cbg.Rows)
        {
            // Rows are matched to edges by position, so the grid order must stay as KenarlariYukle
            // wrote it. Extra rows are ignored.
            if (i >= alan.Kenarlar.Count) break;
            var k = alan.Kenarlar[i++];
            // Blank or unreadable values store 0, which loading shows again as a blank cell.
            k.CekmeMesafesiM = ZeminSekmesi.SayiOku(r.Cells[2].Value?.ToString() ?? "") ?? 0;
            k.DisariTasirmaM = ZeminSekmesi.SayiOku(r.Cells[3].Value?.ToString() ?? "") ?? 0;
            k.BitisikNizam = r.Cells[4].Value as bool? ?? false;
            k.YolaSifir = r.Cells[5].Value as bool? ?? false;
        }
        byz.CekmeDegisti();
        // Each warning overwrites the label, so only the last one stays visible.
        foreach (string u in alan.TasirmaUyarilari())
            bzl.Text = "Dikkat: " + u;
        bzk.Invalidate();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
    }

    // Düzen komutlarının sonucunu gösterir; uygulandıysa planı yeniler.
    private void DuzenSonucunuGoster(KazikDuzenSonucu s)
    {
        aO.Text = (s.Uygulandi ? "Tamam: " : "Dikkat: ") + s.Mesaj;
        bzl.Text = aO.Text; // sonuç, sistem özetiyle aynı satırda
        if (!s.Uygulandi) return;
        bzk.Invalidate();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
    }

    // ---- O.13 Plan düzenle ----

    private double DoubleOku(TextBox k, double vars) => ZeminSekmesi.SayiOku(k.Text) ?? vars;

    /// <summary>
    /// The sign of the typed step is dropped, and an unreadable step becomes 0.25. Example: dx = −1
    /// with a step of 0.25 moves by −0.25.
    /// </summary>
    private void KazikTasi(int dx, int dy)
    {
        double a = Math.Abs(DoubleOku(cgi, 0.25));
        if (a <= 1e-9) { aO.Text = "Adım sıfır olamaz."; return; }
        // The snapshot is taken only after the step has passed the check.
        byz.AnlikGoruntuAl();
        DuzenSonucunuGoster(KazikDuzenle.Tasi(byz.Proje, byz.SeciliKaziklar, dx * a, dy * a));
    }

    private void SeciliKazikHareketEttir()
    {
        byz.AnlikGoruntuAl();
        DuzenSonucunuGoster(KazikDuzenle.Tasi(byz.Proje, byz.SeciliKaziklar,
            DoubleOku(cgp, 0), DoubleOku(cgr, 0)));
    }

    private void SeciliKazigiKonumla()
    {
        // Positioning needs exactly one selected pile.
        if (byz.SeciliKaziklar.Count != 1)
        {
            aO.Text = OrtakDil.K("Tek kazık seçin ({0} seçili).", byz.SeciliKaziklar.Count);
            return;
        }
        byz.AnlikGoruntuAl();
        DuzenSonucunuGoster(KazikDuzenle.Konumla(byz.Proje, byz.SeciliKaziklar.First(),
            DoubleOku(cgu, 0), DoubleOku(cgw, 0)));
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
    /// Blank or unrecognised combo text counts as not this type.
    /// </summary>
    private bool CelikKazikMi =>
        Enum.TryParse(cbo.SelectedItem as string, out KazikTipi tip) && tip == KazikTipi.CelikBoru;

    private bool MikroKazikMi =>
        Enum.TryParse(cbo.SelectedItem as string, out KazikTipi tip) && tip == KazikTipi.Mikro;

    private bool CelikBoruMu =>
        Enum.TryParse(cbo.SelectedItem as string, out KazikTipi tip) && tip == KazikTipi.CelikBoru;

    private void TipGorunumunuGuncelle()
    {
        ccc.Visible = CelikKazikMi;
        ccg.Visible = CelikBoruMu;
        cdp.Visible = !CelikKazikMi;
        ccn.Visible = MikroKazikMi;
        CelikKesitOzetiniGuncelle();
        MikroBoruOzetiniGuncelle();
    }

    private void MikroBoruOzetiniGuncelle()
    {
        if (!MikroKazikMi)
        {
            cdb.Text = string.Empty;
            return;
        }
        // A temporary definition built from the controls, so showing the summary leaves the
        // project model unchanged.
        var kazik = new KazikTanimi
        {
            Tip = KazikTipi.Mikro,
            CapM = (double)cbr.Value / 100.0,
            BetonSinifi = cca.SelectedItem?.ToString() ?? "C25/30",
        };
        MikroBoruyuOku(kazik);
        cdb.Text = !ccp.Checked ? "Çelik boru yok."
            : kazik.MikroBoruMu ? kazik.MikroBoruKesiti().Ozet
            : "Boru ölçüleri geçersiz.";
    }

    private void MikroBoruyuOku(KazikTanimi k)
    {
        k.MikroCelikBoru = ccp.Checked;
        k.MikroBoruDisCapMm = (double)ccs.Value;
        k.MikroBoruEtMm = (double)ccv.Value;
        k.MikroSerbetIcDolu = ccz.Checked;
        k.MikroSerbetDisDolu = cda.Checked;
        if (k.MikroCelikBoru)
        {
            string ad = ccy.SelectedItem?.ToString() ?? string.Empty;
            // An unknown class name is stored as empty.
            k.CelikSinifi = CelikSinifleri.Bul(ad) is null ? string.Empty : ad;
            k.CelikSinifiUygula();
        }
    }

    private void MikroBoruyuUygula(KazikProjeModeli m)
    {
        // Only micropiles take the pipe settings from the controls.
        if (m.Kazik.Tip != KazikTipi.Mikro) return;
        MikroBoruyuOku(m.Kazik);
    }

    private void MikroBoruyuYukle(KazikProjeModeli m)
    {
        KazikTanimi k = m.Kazik;
        ccp.Checked = k.MikroCelikBoru;
        ccs.Value = (decimal)Math.Clamp(k.MikroBoruDisCapMm, 0, 500);
        ccv.Value = (decimal)Math.Clamp(k.MikroBoruEtMm, 0, 50);
        ccz.Checked = k.MikroSerbetIcDolu;
        cda.Checked = k.MikroSerbetDisDolu;
        if (k.Tip == KazikTipi.Mikro)
        {
            CelikSinifi? sinif = CelikSinifleri.Bul(k.CelikSinifi);
            // An unknown or empty class selects the last item in the list.
            ccy.SelectedIndex = sinif is null
                ? ccy.Items.Count - 1
                : CelikSinifleri.Hepsi.ToList().FindIndex(s => s == sinif);
        }
        MikroBoruOzetiniGuncelle();
    }

    private void CelikKesitOzetiniGuncelle()
    {
        if (!CelikKazikMi)
        {
            ccl.Text = string.Empty;
            return;
        }
        CelikSinifi? sinif = CelikSinifleri.Bul(ccf.SelectedItem?.ToString() ?? string.Empty);
        string sinifMetni = sinif is not null
            ? $"{sinif.Ad} — {sinif.EnAdi} (fy = {sinif.FyKpa / 1000.0:0.0} MPa)"
            : "Çelik sınıfı seçilmedi";
        string ataletMetni;
        // A manually entered moment of inertia overrides every computed value.
        if ((double)cdj.Value > 1e-12)
        {
            ataletMetni = $"Atalet elle girildi: I = {(double)cdj.Value:0.000000} m⁴";
        }
        else if (CelikBoruMu && (double)ccj.Value > 1e-9)
        {
            // The diameter control is in centimetres and the wall thickness in millimetres. Both
            // are converted to metres here.
            double disCap = (double)cbr.Value / 100.0;
            double et = (double)ccj.Value / 1000.0;
            // The Max keeps the inner diameter at zero when the wall exceeds half the diameter.
            // Example: 0.60 m outer with a 10 mm wall gives 0.58 m inner and I = π(0.6⁴ −
            // 0.58⁴)/64 ≈ 0.000807 m⁴.
            double icCap = Math.Max(0, disCap - 2.0 * et);
            double boruAtalet = Math.PI * (Math.Pow(disCap, 4) - Math.Pow(icCap, 4)) / 64.0;
            double doluAtalet = Math.PI * Math.Pow(disCap, 4) / 64.0;
            string boru = $"Boru kesiti: I = {boruAtalet:0.000000} m⁴ (iç çap {icCap * 1000.0:0.0} mm)";
            string icDolu = cck.Checked ? "; iç dolu" : string.Empty;
            ataletMetni = boru + icDolu + $"; dolu kesit I = {doluAtalet:0.000000} m⁴" + ".";
        }
        else if (CelikBoruMu)
        {
            string onEk = "Et kalınlığı girilmedi; ";
            ataletMetni = onEk + $"I = {Math.PI * Math.Pow((double)cbr.Value / 100.0, 4) / 64.0:0.000000} m⁴" +
                " (dolu kesit varsayıldı).";
        }
        else
        {
            string onEk = "Profil eşdeğeri: ";
            ataletMetni = onEk + $"I = {Math.PI * Math.Pow((double)cbr.Value / 100.0, 4) / 64.0:0.000000} m⁴" +
                " (dairesel kesit).";
        }
        ccl.Text = sinifMetni + " · " + ataletMetni;
    }

    private void CelikKazigiUygula(KazikProjeModeli m)
    {
        if (!CelikKazikMi) return;
        string ad = ccf.SelectedItem?.ToString() ?? string.Empty;
        m.Kazik.CelikSinifi = CelikSinifleri.Bul(ad) is null ? string.Empty : ad;
        string mesaj = m.Kazik.CelikSinifiUygula();
        // Wall thickness is kept only for pipe piles and is stored as 0 otherwise.
        m.Kazik.EtKalinligiMm = CelikBoruMu ? (double)ccj.Value : 0;
        m.Kazik.CelikBoruIcDolu = CelikBoruMu && cck.Checked;
        CelikSinifleri.KalinlikSerhi(0);
        bzl.Text = mesaj;
    }

    private void ElleKesitiUygula(KazikProjeModeli m)
    {
        // The control value is multiplied by 1000 to store kPa, so 200 becomes 200000.
        m.Kazik.EElleKpa = (double)cdg.Value * 1000.0;
        m.Kazik.AtaletElleM4 = (double)cdj.Value;
    }
}
