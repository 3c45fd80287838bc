/*
 * Builds styled spreadsheet sheets for the data report: a per-borehole log sheet laid out on a
 * half-metre row grid, and styled copies of plain table sheets. The log builder writes a title and
 * header block and two-row column headings. It then fills one row per half metre with depth,
 * elevation, sample codes, SPT blows and pressuremeter values. Next it merges consecutive rows
 * that share a core run or a layer into blocks, and ends with scale notes and signature rows. The
 * table copier works out number formats and widths from cell contents, and TumVeri lists the table
 * sheets first and then every borehole's log.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>
/// Veri Raporu ekleri için stilli Excel sayfaları:
/// - Ek-5 sondaj log sayfası (künye, SPT, numune, presiyometre, karot ve tabaka sütunları);
/// - diğer eklerin tablo sayfalarının stilli kopyaları.
/// </summary>
public static class VeriRaporuExcelStilli
{
    /// <summary>
    /// Colours are six-digit hex strings without a leading '#', the same shape Hex produces for
    /// legend colours.
    /// </summary>
    private const string Lacivert = "1F374F";
    private const string AcikGri = "E8EEF3";
    private const string CokAcikGri = "F5F8FA";
    private const string AcikMavi = "DCEBFA";
    private const string Kirmizi = "C0392B";

    /// <summary>
    /// Base body style; the other body styles and the per-row styles below are derived from it with
    /// `with`, so changing it changes them all.
    /// </summary>
    private static readonly Stil Govde = new(Boyut: 8, Kenar: Kenarlar.Ince, Yatay: YHiza.Orta, Dikey: DHiza.Orta);
    private static readonly Stil GovdeOndalik = Govde with { Bicim = "0.00" };
    private static readonly Stil GovdeTam = Govde with { Bicim = "0" };
    private static readonly Stil Baslik = new(true, 8, Lacivert, AcikMavi, Kenarlar.Ince, YHiza.Orta, DHiza.Orta, Sar: true);
    private static readonly Stil Etiket = new(true, 8, null, AcikGri, Kenarlar.Ince, YHiza.Sol, DHiza.Orta);
    private static readonly Stil Deger = new(Boyut: 8.5, Sar: true, Kenar: Kenarlar.Ince, Yatay: YHiza.Sol, Dikey: DHiza.Orta);
    /// <summary>
    /// Formats each channel as two uppercase hex digits, e.g. (255, 0, 16) gives "FF0010".
    /// </summary>
    private static string Hex((byte R, byte G, byte B) c) => $"{c.R:X2}{c.G:X2}{c.B:X2}";
    /// <summary>
    /// Uses the drilled depth when positive, otherwise the layer depth; e.g. DerinlikM 0 and
    /// TabakaDerinligiM 12.3 give 12.3. This value drives the header, the grid row count and the
    /// scale note.
    /// </summary>
    private static double Derinlik(Sondaj d) => d.DerinlikM > 0 ? d.DerinlikM : d.TabakaDerinligiM;

    /// <summary>Sayıyı ortak kültürle metne çevirir.</summary>
    private static string Sayi(double d) =>
        d.ToString("0.00", OrtakDil.Kultur);

    /// <summary>Ek-5 sondaj log sayfası.</summary>
    public static StilliSayfa Ek5LogSayfasi(VeriRaporuProjesi p, Sondaj x)
    {
        // The language is read once, so every Dil call in this sheet uses the same choice.
        bool ing = OrtakDil.IngilizceMi;
        string Dil(string tr, string en) => ing ? en : tr;
        var t = new StilliSayfa { Ad = $"Log_{x.Ad}", KilavuzCizgileri = false };
        // Twenty column widths; Genislik is indexed from 1, so gen[0] sets column 1.
        double[] gen = [6.5, 6.5, 4.5, 11, 4.2, 4.2, 4.2, 5, 12, 6.5, 6.5, 5, 5, 5, 5.5, 7.5,
                        7.5, 7.0, 6, 40];
        for (int i = 0; i < gen.Length; i++) t.Genislik[i + 1] = gen[i];

        // Başlık ve künye tablosu.
        t.Birlestir(1, 1, 1, 20,
            $"{Dil("MUAREBE SONDAJ KUYUSU LOG RAPORU", "MONITORING DRILL HOLE LOG")}  |  {x.Ad} ({Dil("SAYFA 2", "SHEET 2")})",
            new Stil(Kalin: true, Boyut: 13, Renk: Lacivert, Dolgu: AcikMavi,
                Kenar: Kenarlar.Ince, Yatay: YHiza.Sol, Dikey: DHiza.Orta));
        t.Yukseklik[1] = 24;
        var kn = p.Kunye;
        // Zincirle drops blank parts, so missing fields leave no stray separators.
        string il = Zincirle([kn.Il, kn.Ilce, kn.Mahalle]);
        string pafta = Zincirle([kn.Pafta, kn.Ada, kn.Parsel]);
        // Shows the latitude/longitude pair if either part is present, and the X/Y pair only when
        // X is present.
        string koord = Zincirle([x.Enlem.Length > 0 || x.Boylam.Length > 0
                ? $"{x.Enlem} / {x.Boylam}" : "",
            x.X.Length > 0 ? "X = " + x.X + " | Y = " + x.Y : ""]);
        // Each tuple is label, value, label, value for one header row, merged into columns 1–4,
        // 5–11, 12–15 and 16–20.
        var kunyeSatirlari = new[]
        {
            (Dil("PROJE: ", "PROJECT: "), kn.ProjeAdi,
             Dil("SONDAJ: ", "POINT: "), x.Ad),
            (Dil("İLİ / İLÇESİ / MEVKİİ: ", "PROVINCE / DISTRICT / AREA: "),
             il, Dil("ADASI / PARSELİ / PAFTA: ", "PAFTA / ADA / PARCEL: "), pafta),
            (Dil("KOORD.: ", "COORD.: "), koord,
             Dil("KOT (m): ", "EL. (m): "),
             Sayi(x.AgizKotuM) + " / " + Sayi(Derinlik(x)) + " m"),
            (Dil("ÇİZ. TARİHİ: ", "DRAW. DATE: "),
             Zincirle([x.BaslamaTarihi, x.BitisTarihi]).Replace(", ", " — "),
             Dil("SONDAJ TÜRÜ: ", "DRILLING TYPE: "), Zincirle([x.MakineTipi, x.Yontem, x.UygulamaSekli])),
            (Dil("İŞLETME ADI: ", "DRILLING CO.: "), Zincirle([x.Sondor, x.SondorBelgeNo]),
             Dil("SORUMLU J. MÜH.: ", "GEO. ENG.: "), x.SorumluJeolojiMuhendisi),
            (Dil("DELGİ ÇAPI / KAROT: ", "BORING / CORE DIA.: "),
             Zincirle([x.DelgiCapiMm.Length > 0 ? x.DelgiCapiMm + " mm" : "", x.KarotCapi]),
             Dil("SPT SAHMERDANI: ", "SPT HAMMER: "), Zincirle([x.SptSahmerdanTipi, x.MuhafazaBorusuM > 0 ? Sayi(x.MuhafazaBorusuM) + " m" : ""])),
            (Dil("SON GARNEREX / SU DÜZEYİ: ", "TOT. / W.LEVEL: "),
             x.SonGarnerexM is { } sonGarnerex ? Sayi(sonGarnerex) + " m" : x.GarnerexOlcumleri.Any(y => y.SuYok) ? Dil("susuz", "dry") : "—",
             Dil("HAVA: ", "WEATHER: "), x.HavaDurumu),
        };
        // Header rows start at row 2, under the merged title in row 1.
        int r = 2;
        foreach (var (e1, d1, e2, d2) in kunyeSatirlari)
        {
            t.Birlestir(r, 1, r, 4, e1, Etiket);
            t.Birlestir(r, 5, r, 11, d1, Deger);
            t.Birlestir(r, 12, r, 15, e2, Etiket);
            t.Birlestir(r, 16, r, 20, d2, Deger);
            t.Yukseklik[r] = 15;
            r++;
        }
        // The thicker frame wraps title and header together; the next row is a 5-pt spacer.
        t.DisCerceve(1, 1, r - 1, 20, KenarCizgi.Orta);
        t.Yukseklik[r] = 5;
        r++;

        // İki satırlı sütun başlıkları.
        int bil = r, bim = r + 1;
        // Merges one column vertically across both heading rows.
        void DikBaslik(int sutunNo, string metin) => t.Birlestir(bil, sutunNo, bim, sutunNo, metin, Baslik);
        DikBaslik(1, Dil("GEOTEKNİK PROFİL", "GEOTECHNICAL PROFILE"));
        DikBaslik(2, ing ? "LAB. TEST MARK" : "LAB.DENEY İŞARETİ");
        DikBaslik(3, Dil("KESİTTE", "KESİTTE"));
        DikBaslik(4, Dil("TABAKA AÇIKLAMASI", "STRATUM / DESCRIPTION"));
        t.Birlestir(bil, 5, bil, 9, Dil("ÖZGÜL KARAKTERİSTİKLERİ", "LAB. TEST RESULTS"), Baslik);
        t.Birlestir(bil, 10, bil, 11, Dil("SPT", "SPT"), Baslik);
        t.Birlestir(bil, 12, bil, 15, Dil("MANEVRALAR", "CORE RUNS"), Baslik);
        t.Birlestir(bil, 16, bil, 17, Dil("SIN. ÜNİFİYE LİTOLOJİ", "STANDARDIZED LITHO."), Baslik);
        DikBaslik(18, Dil("SRKD", "RQD"));
        DikBaslik(19, "EN");
        DikBaslik(20, Dil("AÇIKLAMA / DESKRİPSİYON", "PROFILE DRAWING / DESCRIPTION"));
        // Subheadings go on the second heading row from column 5, so the 13 entries cover columns
        // 5 to 17.
        string[] alt =
            ["HAT", "PROFİL", "DENEY İŞARETİ", "DERİNLİK", Dil("İND.", "IND."), "DARBE", "N", "GR.", "TÇM", "SÇM",
             Dil("MNV.", "MANEVRA NO"), Dil("NO", "NUM"), Dil("SRKD", "RQD")];
        for (int i = 0; i < alt.Length; i++) t.Yaz(bim, 5 + i, alt[i], Baslik);
        t.Yukseklik[bil] = 18;
        t.Yukseklik[bim] = 30;
        t.DisCerceve(bil, 1, bim, 20, KenarCizgi.Orta);
        // The heading rows repeat on printed pages, and the sheet is frozen below them.
        t.YazdirmaBasliklari = (bil, bim);
        t.DonukSatir = bim;

        // Log ızgarası: her satır 0.5 m.
        double derin = Derinlik(x);
        // One row per 0.5 m, at least one. A depth of 10.0 m gives 20 rows, and the 1e-9 keeps a
        // quotient such as 20.000000001 from becoming 21. A depth of 10.2 m gives 21 rows, with
        // the last row covering 10.0–10.2.
        int metreSayisi = Math.Max(1, (int)Math.Ceiling(derin / 0.5 - 1e-9));
        int sutun = 20;
        // First data row; the block helpers below turn row indexes back into sheet rows with it.
        int b = bim + 1;
        // The depth-sorted list gives each SPT its sequence number in column 3.
        var sptSirali = x.Sptler.OrderBy(s => s.DerinlikM).ToList();
        int? sonGarnerexSatiri = null;
        bool sonGarnerexUste = true;
        for (int m = 0; m < metreSayisi; m++)
        {
            // Row m spans a1 to a, with the bottom clipped to the total depth.
            double a1 = m * 0.5, a = Math.Min(derin, a1 + 0.5);
            int sat = bim + 1 + m;
            t.Yukseklik[sat] = 14;
            // Odd rows are shaded to band the grid.
            Stil s0 = m % 2 == 1 ? Govde with { Dolgu = CokAcikGri } : Govde;
            t.Yaz(sat, 1, a1, s0 with { Bicim = "0.00" });
            // Elevation is collar elevation minus top depth, e.g. 100.00 − 1.50 = 98.50.
            t.Yaz(sat, 2, x.AgizKotuM - a1, s0 with { Bicim = "0.00" });
            // Son su düzeyi ölçümünün düştüğü satır; ölçüm satırın üst
            // yarısındaysa çizgi üst kenara, değilse alt kenara çizilir.
            if (x.SonGarnerexM is { } sonGarnerexOlcum && sonGarnerexOlcum >= a1 && sonGarnerexOlcum < a)
            {
                sonGarnerexSatiri = sat;
                // Example: for row 1.0–1.5 and a measurement at 1.1, 0.1 < 0.25, so the top edge
                // is used.
                sonGarnerexUste = sonGarnerexOlcum - a1 < (a - a1) / 2;
            }
            // Orta noktası bu satıra düşen numunelerin kısaltmaları.
            string zsm = string.Join(" / ", x.Numuneler.Where(n =>
                (n.UstM + n.AltM) / 2 >= a1 && (n.UstM + n.AltM) / 2 < a)
                .Select(n => n.TurKisaltma + (n.Alinamadi ? "!" : "")).Distinct());
            // Sample codes longer than 11 characters drop to a 7-pt font to fit the narrow column.
            t.Yaz(sat, 4, zsm, zsm.Length > 11 ? s0 with { Boyut = 7 } : s0);
            // SPT: sıra no, kademe darbeleri, N ve grafik değeri.
            var sp = x.Sptler.FirstOrDefault(s => s.DerinlikM + 0.225 >= a1 && s.DerinlikM + 0.225 < a);
            // The sequence number is the test's 1-based position in depth order.
            t.Yaz(sat, 3, sp is null ? null : sptSirali.IndexOf(sp) + 1, s0
                with { Bicim = "0" });
            if (sp is not null)
            {
                t.Yaz(sat, 5, SptGosterim.KademeHucre(sp, 0), s0 with { Bicim = "0" });
                t.Yaz(sat, 6, SptGosterim.KademeHucre(sp, 1), s0 with { Bicim = "0" });
                // The third increment stays empty for a refusal with neither a count nor text for
                // that increment.
                t.Yaz(sat, 7, sp.Refu && sp.N30_45 == 0 && string.IsNullOrWhiteSpace(sp.N30_45Metin)
                    ? null : SptGosterim.KademeHucre(sp, 2), s0 with { Bicim = "0" });
                if (sp.Refu) t.Yaz(sat, 8, "Ref", s0 with { Kalin = true, Renk = Kirmizi });
                else t.Yaz(sat, 8, sp.N, s0 with { Kalin = true, Bicim = "0" });
                // Column 9 holds the numeric chart value that the data bar below draws.
                t.Yaz(sat, 9, (double)SptGosterim.GrafikN(sp),
                    s0 with { Yatay = YHiza.Sol, Bicim = "0" });
            }
            else for (int i = 5; i <= 9; i++) t.Yaz(sat, i, null, s0);
            // Presiyometre
            var pr = x.Presiyometreler.FirstOrDefault(d => d.DerinlikM >= a1 && d.DerinlikM < a);
            // Pressuremeter values come from the first test whose depth lies within the row.
            t.Yaz(sat, 10, pr?.EmKgCm2, s0 with { Bicim = "0" });
            t.Yaz(sat, 11, pr?.PlKgCm2, s0 with { Bicim = "0.00" });
            // Columns 12–20 get the row style so shading and borders cover them; the later block
            // merges write over them.
            for (int i = 12; i <= sutun; i++) t.Yaz(sat, i, null, s0);
        }
        // SPT N grafik çubukları (9. sütun, 0–50 ölçeği).
        int b2 = b + metreSayisi - 1;
        // One data bar runs down column 9 across all grid rows on a 0–50 scale.
        t.Cubuklar.Add(new VeriCubugu(b, 9, b2, 0, 50, Kirmizi, false));
        // Su düzeyi: ölçümün düştüğü satırın üst ya da alt kenarı kalın çizilir.
        if (sonGarnerexSatiri is int sys)
        {
            // Only columns 1–11 get the thick edge.
            for (int cc = 1; cc <= 11; cc++)
            {
                var hc = t.Hucre(sys, cc);
                // Cells without an explicit border fall back to thin borders before one edge is
                // thickened.
                var kenar = hc.Stil.Kenar ?? Kenarlar.Ince;
                hc.Stil = hc.Stil with
                {
                    Kenar = sonGarnerexUste
                        ? kenar with { Ust = KenarCizgi.Kalin }
                        : kenar with { Alt = KenarCizgi.Kalin }
                };
            }
        }

        // Midpoint of row i, e.g. row 3 gives (1.5 + 2.0) / 2 = 1.75; the last row's bottom is
        // clipped to the depth.
        double SatirOrtasi(int i) => (i * 0.5 + Math.Min(derin, i * 0.5 + 0.5)) / 2;

        // Ortası aynı kayda düşen ardışık satırları tek blok olarak döndürür.
        IEnumerable<(T Kayit, int Ilk, int Son)> Bloklar<T>(Func<double, T?> bul) where T : class
        {
            // A block ends whenever the record found at a row midpoint changes by reference; rows
            // with no record split blocks and are never yielded. Example: rows 0–3 in run A, rows
            // 4–5 none, rows 6–9 in run B give (A, b, b+3) and (B, b+6, b+9).
            T? onceki = null;
            int ilk = 0;
            for (int i = 0; i < metreSayisi; i++)
            {
                var kayit = bul(SatirOrtasi(i));
                if (ReferenceEquals(kayit, onceki)) continue;
                if (onceki is not null) yield return (onceki, b + ilk, b + i - 1);
                onceki = kayit;
                ilk = i;
            }
            // Closes the final block, which always reaches the last grid row.
            if (onceki is not null) yield return (onceki, b + ilk, b + metreSayisi - 1);
        }

        // The depth range is followed by the layer's own text, or by a generated description when
        // that text is blank.
        string TabakaMetni(LogTabakasi tb) =>
            $"{Sayi(tb.UstM)} – {Sayi(tb.AltM)} m  " +
            (string.IsNullOrWhiteSpace(tb.Tanim) ? Deskripsiyon.Uret(x, tb, p.LabSonuclari) : tb.Tanim);

        // Karot manevraları: ortası aynı manevraya düşen satırlar birleştirilir (TÇM/SÇM/SRKD).
        foreach (var (m, mS, mE) in Bloklar<KarotManevrasi>(
                     a1 => x.Karotlar.FirstOrDefault(mn => a1 >= mn.UstM && a1 < mn.AltM)))
        {
            // Per core run: TCR, SCR, RQD in bold, and a fracture count left empty when it is
            // zero.
            var s0 = Govde with { Bicim = "0" };
            t.Birlestir(mS, 12, mE, 12, m.TcrYuzde, s0);
            t.Birlestir(mS, 13, mE, 13, m.ScrYuzde, s0);
            t.Birlestir(mS, 14, mE, 14, m.RqdYuzde, s0 with { Kalin = true });
            t.Birlestir(mS, 15, mE, 15, m.KirikPer30Cm > 0 ? m.KirikPer30Cm : null, s0);
        }
        // Litoloji demetleri: ayrışma, dayanım, lejant kodu, ünifiye simgesi ve tanım.
        var demetler = Bloklar<LogTabakasi>(x.TabakaBul).ToList();
        foreach (var (dm, mS, mE) in demetler)
        {
            // The legend lookup may return null, which leaves the code cell empty and unfilled.
            var lj = Ek6Lejant.Bul(dm.LejantId);
            int s0 = mS - b, s1 = mE - b;
            // Depth span of the block, e.g. rows s0 = 4 to s1 = 7 give 2.0–4.0 m.
            double dUst = s0 * 0.5, dAlt = Math.Min(derin, (s1 + 1) * 0.5);
            // Thin layers lying fully inside this block with no block of their own are appended to
            // its description. Zero-thickness layers and layers that own a block elsewhere are
            // excluded, and the 1e-9 absorbs rounding at the edges.
            var icTabakalar = x.Tabakalar.Where(tb => !ReferenceEquals(tb, dm) && tb.AltM > tb.UstM &&
                        tb.UstM >= dUst - 1e-9 && tb.AltM <= dAlt + 1e-9 &&
                        !demetler.Any(g => ReferenceEquals(g.Kayit, tb)))
                .OrderBy(tb => tb.UstM).ToList();
            string aciklama = TabakaMetni(dm) +
                string.Concat(icTabakalar.Select(tb => "\n" + TabakaMetni(tb)));
            // Grades are shown as Roman numerals only when positive.
            t.Birlestir(mS, 16, mE, 16, dm.AyrismaDerecesi > 0
                    ? Ek5Siniflar.Roma(dm.AyrismaDerecesi) : null, Govde);
            t.Birlestir(mS, 17, mE, 17, dm.Dayanimlilik > 0
                    ? Ek5Siniflar.Roma(dm.Dayanimlilik) : null, Govde);
            // The legend code cell takes the legend colour as its fill.
            t.Birlestir(mS, 18, mE, 18, lj?.Kod ?? "", Govde with { Kalin = true,
                Dolgu = lj is null ? null : Hex(lj.Rgb) });
            t.Birlestir(mS, 19, mE, 19, dm.Uscs, Govde with { Kalin = true });
            t.Birlestir(mS, 20, mE, 20, aciklama, Govde with
                { Yatay = YHiza.Sol, Dikey = DHiza.Ust, Sar = true });
            // Uzun açıklama için satır yüksekliği (~11 pt/satır).
            double satirSay = aciklama.Split('\n')
                .Sum(p1 => Math.Max(1, Math.Ceiling(p1.Length / 58.0)));
            // Usable height of the block: 14 pt per row minus a 3-pt margin.
            double alan = (mE - mS + 1) * 14 - 3;
            if (satirSay * 11 > alan)
            {
                // Spreads the needed height evenly over the block and never shrinks a row.
                // Example: 2 rows give 25 pt of space; 5 lines need 55 pt, so each row becomes
                // ceil(58 / 2) = 29 pt.
                double y = Math.Ceiling((satirSay * 11 + 3) / (mE - mS + 1));
                for (int y2 = mS; y2 <= mE; y2++)
                    t.Yukseklik[y2] = Math.Max(t.Yukseklik[y2], y);
            }
        }
        // Frames the whole grid, including the merged block columns.
        t.DisCerceve(b, 1, b2, 20, KenarCizgi.Orta);

        // Ölçek notu, lejant açıklaması ve imza satırı.
        int r2 = b2 + 1;
        // The footer note repeats the total depth next to the scale.
        t.Birlestir(r2, 1, r2, 20, $"{Dil("ÖLÇEK: YATAY 1/20 - DÜŞEY 1/20", "SCALE: HORIZONTAL 1/20 - VERTICAL 1/20")}  |  {Sayi(derin)} m",
            new Stil(Kalin: true, Boyut: 9, Dolgu: AcikGri, Kenar: Kenarlar.Ince, Yatay: YHiza.Orta, Dikey: DHiza.Orta));
        t.Yukseklik[r2] = 16;
        t.Birlestir(r2 + 1, 1, r2 + 1, 20,
            Dil("ANA LİTOLOJİ SİMGE AÇIKLAMASI: YATAY ÖLÇÜ 1/20, (1m=1cm) - DÜŞEY ÖLÇÜ 1/20, (1m=1cm) OLARAK ÖLÇEKLENMİŞTİR. " +
              "YAZI ALANI 1/10 (1m=10 cm) ÖLÇEKLENMİŞTİR.",
              "MAIN LITHOLOGY LEGEND: HORIZONTAL SCALE 1/20, (1m=1cm) - VERTICAL SCALE 1/20, (1m=1cm). " +
              "TEXT AREA IS SCALED AT 1/10 (1m=10 cm)."),
            new Stil(false, 7, null, null, Kenarlar.Ince, YHiza.Sol, DHiza.Orta, true, 0, null, true));
        t.Yukseklik[r2 + 1] = 24;
        int r3 = r2 + 2;
        // Top-aligned, wrapping style for the three signature boxes in columns 1–7, 8–15 and
        // 16–20.
        var v3 = new Stil(Boyut: 8, Kenar: Kenarlar.Ince, Yatay: YHiza.Sol, Dikey: DHiza.Ust, Sar: true);
        t.Birlestir(r3, 1, r3, 7,
            $"{Dil("SONDÖR: ", "DRILLING CONTRACTOR: ")}{x.Sondor}\n{Dil("İMZA:", "SIGNATURE:")}", v3);
        t.Birlestir(r3, 8, r3, 15,
            $"{Dil("GEO. MÜH.: ", "GEO.ENG.: ")}{x.SorumluJeolojiMuhendisi}\n{Dil("İMZA:", "SIGNATURE:")}", v3);
        t.Birlestir(r3, 16, r3, 20,
            $"{Dil("KONTROL MÜH.: ", "CHECKED BY: ")}{p.Muellifler.KontrolMuhendisi}\n{Dil("İMZA:", "SIGNATURE:")}", v3);
        t.Yukseklik[r3] = 42;
        t.DisCerceve(r2, 1, r3, 20, KenarCizgi.Orta);
        // &C, &L, &R, &P and &N are spreadsheet header/footer codes for centre, left, right, page
        // number and page count; Kacis doubles '&' so names print literally.
        t.UstBilgi = $"&C{Kacis(p.Kunye.ProjeAdi)} - {Kacis(x.Ad)}";
        t.AltBilgi = $"&L{Dil("ÖRNEK MÜHENDİSLİK", "EXAMPLE ENGINEERING")} - {Dil("Ek-5", "Appendix-5")}&R&P/&N";
        return t;
    }

    /// <summary>
    /// Null becomes empty, and each '&amp;' is doubled so it is not read as a header/footer code.
    /// </summary>
    private static string Kacis(string d) => (d ?? "").Replace("&", "&&");

    // ------------------------------------------------------------------ //
    /// <summary>Tek tablo sayfasından stilli sayfa üretir.</summary>
    public static StilliSayfa TablodanSayfa(XlsxSayfa kaynak, bool anahtarDeger = false)
    {
        // Copies a plain table into a styled sheet with the same name.
        var t = new StilliSayfa { Ad = kaynak.Ad };
        var satirlar = kaynak.Satirlar;
        // Column count is the widest row, at least 1 even for an empty source.
        int n = satirlar.Count == 0 ? 1 : Math.Max(1, satirlar.Max(s => s.Length));
        // Kesirli değer içeren sütunlar iki ondalıkla, diğer sayılar tam sayı
        // olarak biçimlenir.
        var kesirSutun = new bool[n];
        // The heading row is skipped except in key–value layout. One fractional double marks its
        // whole column, e.g. 2.0 and 3.5 together make both cells show "0.00".
        foreach (var s in satirlar.Skip(anahtarDeger ? 0 : 1))
            for (int i = 0; i < s.Length; i++)
                if (s[i] is double f && Math.Abs(f - Math.Round(f)) > 1e-9) kesirSutun[i] = true;
        double[] en = new double[n];
        for (int r = 0; r < satirlar.Count; r++)
        {
            var dizi = satirlar[r];
            // Only the first row is a heading, and only in table layout; banding shades rows with
            // even index other than the heading.
            bool baslik = !anahtarDeger && r == 0;
            bool seritli = !baslik && r % 2 == 0;
            for (int c = 0; c < n; c++)
            {
                object? v = c < dizi.Length ? dizi[c] : null;
                // Style precedence: heading, then the key column of key–value layout, then body
                // cells aligned by value type.
                var stil = baslik
                    ? Baslik with { Boyut = 9 }
                    : anahtarDeger && c == 0
                        ? Etiket with { Boyut = 9 }
                        : new Stil(Boyut: 9, Kenar: Kenarlar.Ince, Dolgu: seritli ? CokAcikGri : null,
                        Yatay: v is string ? YHiza.Sol : YHiza.Orta, Dikey: DHiza.Orta) with
                    {
                        Bicim = v is double && kesirSutun[c] ? "0.00"
                            : v is double ? "0" : v is int ? "0" : null
                    };
                t.Yaz(r + 1, c + 1, v, stil);
                // Doubles are measured with two decimals; heading text counts at most 18
                // characters plus 2, so long headings wrap rather than widen the column.
                string metin = v is null ? ""
                    : v is double d2 ? d2.ToString("0.00") : Convert.ToString(v) ?? "";
                en[c] = Math.Max(en[c], baslik ? Math.Min(metin.Length, 18) + 2 : metin.Length);
            }
            if (baslik) t.Yukseklik[r + 1] = 30;
        }
        for (int c = 0; c < n; c++)
            t.Genislik[c + 1] = Math.Clamp(en[c] * 1.1 + 2, 7, anahtarDeger && c == 1 ? 60 : 48);
        // Table layout freezes and repeats the heading row, and adds a filter over all rows once
        // data rows exist.
        if (!anahtarDeger && satirlar.Count > 0)
        {
            t.DonukSatir = 1;
            t.YazdirmaBasliklari = (1, 1);
            if (satirlar.Count > 1) t.Suzgec = (1, 1, satirlar.Count, n);
        }
        // Flags set from the column count: Yatay above ten columns, GenisligeSigdir at twenty or
        // fewer.
        t.Yatay = n > 10;
        t.GenisligeSigdir = n <= 20;
        t.AltBilgi = $"&L{OrtakDil.Sec("ÖRNEK MÜHENDİSLİK", "EXAMPLE ENGINEERING")}&C{Kacis(kaynak.Ad)}&R&P/&N";
        return t;
    }

    /// <summary>
    /// Veri Raporu tablo sayfalarını (ilki anahtar–değer düzeninde) ve tüm
    /// sondajların Ek-5 log sayfalarını tek listede döndürür.
    /// </summary>
    public static List<StilliSayfa> TumVeri(VeriRaporuProjesi p)
    {
        // Only the first table sheet, index 0, uses key–value layout; the log sheets follow the
        // tables.
        var liste = VeriRaporuExcel.TumVeri(p)
            .Select((s, say) => TablodanSayfa(s, say == 0)).ToList();
        liste.AddRange(Loglar(p));
        return liste;
    }

    /// <summary>Tüm sondajlar için Ek-5 log sayfaları.</summary>
    public static List<StilliSayfa> Loglar(VeriRaporuProjesi p)
        => p.Sondajlar.Select(d => Ek5LogSayfasi(p, d)).ToList();

    /// <summary>
    /// Every test sheet uses the table layout with a heading row.
    /// </summary>
    public static List<StilliSayfa> Deneyler(VeriRaporuProjesi p) =>
        VeriRaporuExcel.Deneyler(p).Select(s => TablodanSayfa(s)).ToList();

    /// <summary>
    /// Joins the non-blank parts with ", ", e.g. ["A", "", "B"] gives "A, B"; all-blank input gives
    /// an empty string.
    /// </summary>
    internal static string Zincirle(string[] d) =>
        string.Join(", ", d.Where(s => !string.IsNullOrWhiteSpace(s)));
}
