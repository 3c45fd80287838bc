/*
 * Builds a layered soil stress-depth profile and an optional surface-load stress increase. Hesapla
 * first reads the parameters. It then checks each layer row, warning about or skipping bad ones.
 * The depth list is cleaned and sorted. For each depth, Gerilme.Hesapla supplies the in-situ
 * stresses. If a load type passes its checks, the matching Gerilme method adds a Boussinesq
 * increase, and strip or rectangular loads also get a 2:1 value. The rows, chart series,
 * deepest-point summary, warnings and notes all come from that single pass over the depths.
 */
using QuadeLin.Cizim;

namespace QuadeLin.Araclar;

/// <summary>Çok tabakalı zeminde düşey toplam/efektif gerilme, boşluk suyu basıncı ve K0 yatay gerilme profili;
/// isteğe bağlı nokta/çizgi/şerit/dikdörtgen yük altında Boussinesq ve 2:1 gerilme artışı.</summary>
public sealed class GerilmeTanim : AracTanimBase
{
    public override string Anahtar => "gerilme";
    public override string Ad => D.T("Düşey Gerilme Artışı ve Toplam Gerilme", "Vertical Stress Increase and Total Stress");
    public override string Aciklama => D.T("Nokta, çizgi, şerit ve dikdörtgen yükler için Boussinesq düşey gerilme artışını ve tabaka tabaka toplam, efektif, K0 yatay gerilmeleri derinlik profili olarak hesaplar.",
                                          "Computes Boussinesq vertical stress increases for point, line, strip and rectangular loads together with a layer-by-layer total, effective and K0 horizontal stress profile with depth.");

    /// <summary>
    /// These keys are the ones Hesapla reads through g. The yukTipi option keys sonsuz, nokta,
    /// cizgi, serit and dikdortg are the exact strings Hesapla compares against, so renaming one
    /// breaks the match.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new[]
    {
        new ParamTanim { Anahtar = "sursarj", Etiket = D.T("Yüzey sürşarjı", "Surface surcharge"), Birim = "kN/m²", Varsayilan = "0" },
        new ParamTanim { Anahtar = "grYeri", Etiket = D.T("Yeraltı Suyu Derinliği", "Depth of Water Table"), Birim = "m", Varsayilan = "2", Ipucu = D.T("Boş bırakılırsa yeraltı suyu yok kabul edilir.", "Leave empty for no water table.") },
        new ParamTanim { Anahtar = "gamaSu", Etiket = "γw", Birim = "kN/m³", Varsayilan = "9.81" },
        new ParamTanim { Anahtar = "yukTipi", Etiket = D.T("Yük tipi", "Load type"), Varsayilan = "serit", Secenekler = Sec(("sonsuz", D.T("Yük yok (sadece zemin ağırlığı)", "No load (soil weight only)")), ("nokta", D.T("Nokta yük", "Point load")), ("cizgi", D.T("Çizgi yük", "Line load")), ("serit", D.T("Şerit yük", "Strip load")), ("dikdortg", D.T("Dikdörtgen yük", "Rectangular load"))) },
        new ParamTanim { Anahtar = "yuk", Etiket = D.T("Yük (P / q)", "Load (P / q)"), Varsayilan = "100" },
        new ParamTanim { Anahtar = "yukGenislik", Etiket = D.T("Yük genişliği B", "Load width B"), Birim = "m", Varsayilan = "2" },
        new ParamTanim { Anahtar = "yukUzunluk", Etiket = D.T("Yük uzunluğu L", "Load length L"), Birim = "m", Varsayilan = "3" },
        new ParamTanim { Anahtar = "x", Etiket = D.T("Noktanın yatay uzaklığı x", "Horizontal offset of the point x"), Birim = "m", Varsayilan = "0" },
        new ParamTanim { Anahtar = "y", Etiket = D.T("Noktanın yatay uzaklığı y", "Horizontal offset of the point y"), Birim = "m", Varsayilan = "0" },
    };

    /// <summary>
    /// The zemin column order fixes the cell indices 0–5 that Hesapla reads. Only the first column
    /// of noktalar is read, as the depth.
    /// </summary>
    public override IReadOnlyList<TabloTanim> Tablolar => new[]
    {
        new TabloTanim { Anahtar = "zemin", Baslik = D.T("Tabaka profili (üstten alta)", "Layer profile (top to bottom)"), Sutunlar = new[] { D.T("Tabaka adı", "Layer name"), "H (m)", "γ (kN/m³)", "γsat (kN/m³)", "φ' (°)", "OCR" }, OrnekSatirlar = new[] { new[] { D.T("Dolgu", "Fill"), "1.5", "17", "19", "30", "1" }, new[] { D.T("Kil", "Clay"), "4", "18", "20", "28", "1.5" }, new[] { D.T("Kum", "Sand"), "8", "19", "21", "32", "1" } }, Ipucu = D.T("H=kalınlık, γ=doğal birim hacim ağırlık, γsat=doygun birim hacim ağırlık (boşsa γ), φ'=içsel sürtünme açısı, OCR=aşırı konsolidasyon oranı (boşsa 1)", "H=thickness, γ=natural unit weight, γsat=saturated unit weight (γ if empty), φ'=friction angle, OCR=overconsolidation ratio (1 if empty)") },
        new TabloTanim { Anahtar = "noktalar", Baslik = D.T("Hesap derinlikleri", "Calculation depths"), Sutunlar = new[] { "z (m)" }, OrnekSatirlar = new[] { new[] { "1" }, new[] { "2" }, new[] { "3" }, new[] { "4" }, new[] { "6" }, new[] { "8" }, new[] { "10" } } },
    };

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var c = new AracCiktisi();
        double gam = g.Sayi("gamaSu", 9.81), sursarj = g.Sayi("sursarj", 0);
        // Read without a default, this value is nullable, and null means no water table; that null
        // is passed unchanged to every Gerilme.Hesapla call. A negative entry is replaced by 0
        // with a warning.
        double? garnerex = g.Sayi("grYeri"); if (garnerex is < 0) { c.Uyar(D.T("Yeraltı suyu derinliği negatif girilemez; 0 kabul edildi.", "Water table depth cannot be negative; 0 will be used.")); garnerex = 0; }

        var tabakalar = new List<Gerilme.Tabaka>();
        int sira = 0;
        // Blank rows are skipped before sira is incremented, but invalid rows still consume a
        // number. So blank, invalid, then an unnamed valid row gives that valid row the suffix 2.
        foreach (var s in g.Tablo("zemin"))
        {
            if (s.All(string.IsNullOrWhiteSpace)) continue;
            sira++;
            string ad = s.Length > 0 && s[0].Trim().Length > 0 ? s[0].Trim() : (D.T("Katman_", "Layer_") + sira);
            // ElementAtOrDefault yields null for short rows, so missing trailing cells are treated
            // like empty ones.
            double? h = D.Ayristir(s.ElementAtOrDefault(1)), gamma = D.Ayristir(s.ElementAtOrDefault(2));
            double? gamaDoygun = D.Ayristir(s.ElementAtOrDefault(3)), fi = D.Ayristir(s.ElementAtOrDefault(4));
            double ocr = D.Ayristir(s.ElementAtOrDefault(5)) ?? 1;
            // A row without positive thickness and unit weight is dropped entirely, not just
            // warned about.
            if (h is null || h <= 0 || gamma is null || gamma <= 0) { c.Uyar(D.F("{0} atlandı: kalınlık ve birim hacim ağırlık pozitif olmalı", "{0} skipped: thickness and unit weight must be positive", ad)); continue; }
            // A missing or non-positive γsat falls back to γ. The warning appears only when a
            // water table was given.
            if (gamaDoygun is null || gamaDoygun <= 0)
            {
                gamaDoygun = gamma;
                if (garnerex is not null) c.Uyar(D.F("{0}: γsat girilmedi; γ kullanıldı", "{0}: γsat missing; γ used", ad));
            }
            else if (gamaDoygun < gamma - 1e-9) { c.Uyar(D.F("{0}: γsat, γ değerinden küçük", "{0}: γsat is smaller than γ", ad)); }
            // An out-of-range φ' becomes null, but the layer is still added.
            if (fi is { } fiDeger && (fiDeger < 0 || fiDeger >= 90)) { c.Uyar(D.F("{0}: φ' 0–90° aralığında olmalı; yok sayıldı", "{0}: φ' must be within 0–90°; ignored", ad)); fi = null; }
            if (ocr < 1) { c.Uyar(D.F("{0}: OCR 1'den küçük girilmiş", "{0}: OCR entered below 1", ad)); }
            tabakalar.Add(new Gerilme.Tabaka(ad, h.Value, gamma.Value, gamaDoygun.Value, fi, ocr));
        }
        // This early return leaves Hesaplandi unset.
        if (tabakalar.Count == 0) { c.Uyar(D.T("Geçerli zemin tabakası yok.", "No valid soil layer entered.")); return c; }

        // Only the first column is used, and null or negative depths are dropped. Duplicates are
        // removed and the rest sorted ascending. For example, 4, 2, 2, −1 and an empty cell give
        // 2, 4. The sort matters because kotlar[^1] is later taken as the deepest point.
        var kotlar = g.Sayisal("noktalar", 1).Where(p => p[0] is not null).Select(p => p[0]!.Value).Where(z => z >= 0).Distinct().OrderBy(z => z).ToList();
        if (kotlar.Count == 0) { c.Uyar(D.T("Hesap derinliği yok.", "No calculation depth entered.")); return c; }
        // The total thickness is used only for the summary and for the below-profile and
        // water-table warnings.
        double hicHed = tabakalar.Sum(l => l.H);
        string yukTipi = g.Secim("yukTipi", "sonsuz");
        double yuk = g.Sayi("yuk", 0), yukGen = g.Sayi("yukGenislik", 0), yukUz = g.Sayi("yukUzunluk", 0), x0 = g.Sayi("x", 0), y0 = g.Sayi("y", 0);
        // These checks run in order, and each failure falls back to sonsuz. Everything below then
        // treats the case as no load, including the choice of table columns.
        if (yukTipi != "sonsuz" && yuk <= 0) { c.Uyar(D.T("Yük değeri pozitif girilmelidir; yük etkisi hesaplanmadı.", "The load value must be positive; load effect not computed.")); yukTipi = "sonsuz"; }
        if ((yukTipi is "serit" or "dikdortg") && yukGen <= 0) { c.Uyar(D.T("Şerit/dikdörtgen yük için yük genişliği pozitif girilmelidir.", "A strip/rectangular load requires a positive load width.")); yukTipi = "sonsuz"; }
        if (yukTipi == "dikdortg" && yukUz <= 0) { c.Uyar(D.T("Dikdörtgen yük için yük uzunluğu pozitif girilmelidir.", "A rectangular load requires a positive load length.")); yukTipi = "sonsuz"; }

        // The 7 or 10 columns must match the number of cells each row receives below.
        var tablo = new AracTablo { Baslik = D.T("Çok tabakalı gerilme profili", "Multi-layer stress profile"),
            Sutunlar = yukTipi == "sonsuz"
                ? new[] { "z (m)", D.T("Tabaka", "Layer"), "σv", "u", "σ'v", "K0", "σ'h" }
                : new[] { "z (m)", D.T("Tabaka", "Layer"), "σv", "u", "σ'v", "K0", "σ'h", "Δσz", "Δσz (2:1)", "σ'v + Δσz" } };
        // Each series stores (stress, depth) pairs. vEfekV collects the Boussinesq increase and
        // vEfekH the 2:1 increase.
        var vVs = new List<(double, double)>(); var vUz = new List<(double, double)>(); var vEV = new List<(double, double)>();
        var vEfekV = new List<(double, double)>(); var vEfekH = new List<(double, double)>();
        bool profilAlti = false;
        foreach (double k in kotlar)
        {
            // The out flag is OR-ed in, so profilAlti becomes true if any depth lies below the
            // profile base.
            var n = Gerilme.Hesapla(tabakalar, k, garnerex, gam, sursarj, out bool alt); profilAlti |= alt;
            var satir = new List<string> { D.S(k, "0.00"), n.TabakaAdi, D.S(n.SigmaV, "0.0"), D.S(n.U, "0.0"), D.S(n.SigmaEfektif, "0.0"), D.S(n.K0, "0.00"), D.S(n.SigmaYatay, "0.0") };
            vVs.Add((n.SigmaV, k)); vUz.Add((n.U, k)); vEV.Add((n.SigmaEfektif, k));
            if (yukTipi != "sonsuz")
            {
                double dsv;
                switch (yukTipi)
                {
                    // The point load uses the radial distance. For example, x = 3 and y = 4 give r
                    // = 5.
                    case "nokta":   dsv = Gerilme.Nokta_Boussinesq(yuk, Math.Sqrt(x0 * x0 + y0 * y0), k); break;
                    // Line and strip loads use only x; y is ignored.
                    case "cizgi":   dsv = Gerilme.Cizgi_Boussinesq(yuk, x0, k); break;
                    case "serit":   dsv = Gerilme.Serit_Boussinesq(yuk, yukGen, x0, k); break;
                    // The default branch handles dikdortg and any other key not matched above.
                    default:        dsv = Gerilme.Dikdortgen_Boussinesq(yuk, yukGen, yukUz, x0, y0, k); break;
                }
                // Point and line loads show "-" in the 2:1 column and add nothing to vEfekH.
                string dsh = "-";
                if (yukTipi is "serit" or "dikdortg")
                {
                    // The length is passed only for a rectangle; a strip gets null.
                    double d21 = Gerilme.IkiBir(yuk, yukGen, yukTipi == "dikdortg" ? yukUz : null, k);
                    dsh = D.S(d21, "0.000");
                    vEfekH.Add((d21, k));
                }
                vEfekV.Add((dsv, k));
                // The last column adds the Boussinesq increase, not the 2:1 value, to σ'v.
                satir.Add(D.S(dsv, "0.000")); satir.Add(dsh); satir.Add(D.S(n.SigmaEfektif + dsv, "0.0"));
            }
            tablo.Satirlar.Add(satir.ToArray());
        }
        c.Tablolar.Add(tablo);

        string grup = D.T("Profil", "Profile");
        c.Ekle(grup, D.T("Toplam tabaka kalınlığı", "Total layer thickness"), hicHed, "m", "0.00", "");
        // With no water table, the value is the text "infinite" and the unit is left blank.
        c.Ekle(grup, "z_w", garnerex is { } garnerexV ? D.S(garnerexV, "0.00") : D.T("sonsuz", "infinite"), garnerex is null ? "" : "m", "");
        // Recomputes at the deepest depth, which is kotlar[^1] because the list is sorted
        // ascending. The below-profile flag is discarded here because the loop already collected
        // it.
        var son = Gerilme.Hesapla(tabakalar, kotlar[^1], garnerex, gam, sursarj, out _);
        c.Ekle(D.T("Son nokta", "Last point"), "σv (z = " + D.S(kotlar[^1], "0.00") + " m)", son.SigmaV, "kN/m²", "0.0", "");
        c.Ekle(D.T("Son nokta", "Last point"), "u", son.U, "kN/m²", "0.0", "");
        c.Ekle(D.T("Son nokta", "Last point"), "σ'v", son.SigmaEfektif, "kN/m²", "0.0", "");
        // K0 is reported only when Hesapla returns a non-null value.
        if (son.K0 is { } K0n) c.Ekle(D.T("Son nokta", "Last point"), "K0 (z son)", K0n, "-", "0.00", "");
        if (profilAlti) c.Uyar(D.F("Bazı hesap noktaları tabaka profilinin tabanından ({0} m) daha derinde.", "Some points lie below the bottom of the layer profile ({0} m).", D.S(hicHed, "0.00")));
        if (garnerex is { } garnerexD) { if (garnerexD > hicHed) c.Uyar(D.T("Yeraltı suyu tabaka profilinin altında.", "The water table lies below the layer profile.")); }
        // The far-point check is applied only to rectangular loads.
        if (yukTipi == "dikdortg") { if (Math.Abs(x0) > 100 || Math.Abs(y0) > 100) c.Uyar(D.T("Nokta yükten çok uzakta (|x| veya |y| > 100 m).", "The point is far from the load (|x| or |y| > 100 m).")); }
        // This goes into Notlar, not the warnings.
        if (yukTipi == "dikdortg" && yukUz < yukGen) c.Notlar.Add(D.T("Yük uzunluğu genişlikten küçük girildi.", "Load length entered smaller than the width."));
        if (yukTipi != "sonsuz") c.Notlar.Add(D.T("Yük etkisi Δσz (Boussinesq) ve şerit/dikdörtgen yükte 2:1 yöntemiyle hesaplanıp tabloya eklenmiştir.", "Load effect Δσz (Boussinesq) and, for strip/rectangular loads, the 2:1 method are computed and added to the table."));

        var grafik = new GrafikTanimi { Baslik = D.T("Derinlik profili", "Depth profile"), XEtiket = D.T("Gerilme (kN/m²)", "Stress (kN/m²)"), YEtiket = "z (m)", YTers = true };
        grafik.Ekle("σv", vVs, SeriStili.CizgiNokta, 0); grafik.Ekle("u", vUz, SeriStili.CizgiNokta, 3); grafik.Ekle("σ'v", vEV, SeriStili.CizgiNokta, 2);
        c.Grafikler.Add(grafik);
        // The increase chart is added only when a load was computed, and its 2:1 series only for
        // strip or rectangular loads.
        if (vEfekV.Count > 0) { var graf2 = new GrafikTanimi { Baslik = D.T("Gerilme artışı", "Stress increase"), XEtiket = "Δσz (kN/m²)", YEtiket = "z (m)", YTers = true }; graf2.Ekle("Boussinesq", vEfekV, SeriStili.CizgiNokta, 0); if (vEfekH.Count > 0) graf2.Ekle("2:1", vEfekH, SeriStili.CizgiNokta, 3); c.Grafikler.Add(graf2); }

        // Hesaplandi is set only on this path; both early returns above return c without it.
        c.Hesaplandi = true;
        return c;
    }
}
