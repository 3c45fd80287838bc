
/*
 * Turns a table of sieve apertures and cumulative percent passing into a grain-size curve and
 * reports its derived values. Rows are validated into points, and a Granulometri curve is built
 * from them. From that curve the code reads passing values at key sizes, D-sizes and coefficients.
 * Together with the optional plasticity inputs, these feed the USCS, ISO 14688 and AASHTO
 * classifications. The output also gets a fraction table and a log-scale curve chart, which is
 * inserted ahead of any plasticity chart.
 */
namespace QuadeLin.Araclar;

/// <summary>Elek analizi: ASTM D6913 / TS 1500+A1 — eleme eğrisi, özet özellikler, Cu-Cc, Dx.</summary>
public sealed class ElekAnaliziTanim : AracTanimBase
{
    public override string Anahtar => "elek_analizi";
    public override string Ad => D.T("Elek Analizi (ASTM D6913 / TS 1500+A1)", "Sieve Analysis (ASTM D6913 / TS 1500+A1)");
    public override string Aciklama => D.T(
        "Elek tablosundan eleme eğrisi, yüzde kalan (Eş. 6.1), etkili boylar, Cu/Cc hesaplar.",
        "Computes particle-size curve, percent retained (Eq. 6.1), effective sizes, Cu/Cc from the sieve table.");

    /// <summary>
    /// Each key here is read back in Hesapla through g.Sayi or g.Secim, so renaming a key means
    /// changing it in both places.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler =>
    [
        new() { Anahtar = "wd", Etiket = "Koz.(<75µm) su+hidrometre", Birim = "%", Varsayilan = "130",
                Ipucu = D.T("Korreksiyon katsayısı F için 75 µm elek üzerinde kalan kuru zemin", "Dry soil retained on the 75 µm sieve (for correction factor F)") },
        new() { Anahtar = "w_his", Etiket = "His (fraksiyondaki toplam)", Birim = "%", Varsayilan = "0.54" },
        new() { Anahtar = "yontem", Etiket = D.T("Üstten örnek", "Top-of-sieve sample"), Varsayilan = "0",
                Secenekler = Sec(("0", D.T("0 - minus-kesir çarpanı (düzeltmesiz)", "0 - minus-fraction multiplier (without correction)")), ("1", D.T("1 - F düzeltmeli", "1 - with F correction"))) },
        new() { Anahtar = "is_kesilmis", Etiket = D.T("Örnek tipi", "Sample type"), Varsayilan = "0",
                Secenekler = Sec(("0", D.T("0 - minus-kesir çarpanı (düzeltmesiz)", "0 - minus-fraction multiplier (without correction)")), ("1", D.T("1 - F düzeltmeli", "1 - with F correction"))) },
        new() { Anahtar = "kurumadan", Etiket = D.T("Fırın öncesi ağırlık", "Mass before oven-drying"), Birim = "%",
                Ipucu = D.T("Biriktirme katsayısı F = (Wd + Wsol)/(Wsol − Wıs)", "Gathering factor F = (Wd + Wsol)/(Wsol − Wıs)") },
    ];

    /// <summary>
    /// The key must match the one passed to g.Sayisal in Hesapla, which reads two numeric columns:
    /// aperture, then percent passing.
    /// </summary>
    public override IReadOnlyList<TabloTanim> Tablolar =>
    [
        new() { Anahtar = "elek_analizi", Baslik = D.T("Elek serisi (mm)", "Sieve series (mm)"),
                Sutunlar = [D.T("Açıklık (mm)", "Aperture (mm)"), D.T("Geçen (%)", "Passing (%)")],
                OrnekSatirlar = [ ["19","54.44"],["16","44.6"],["13.2","22.14"],["12.5","19"],["9.5","4.16"],["4.75","0.54"],
                                  ["0.425","0"],["0.250","0"],["0.075","0"]],
                Ipucu = D.T("Elekleri en ince→en kaba sırayla girin; değerler birikimlidir.",
                            "Enter the sieves from the finest to the coarsest; input is cumulative.") },
    ];

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var o = new AracCiktisi();

        // Each row arrives as two nullable numbers, so an unreadable cell is null rather than an
        // exception.
        var satirlar = g.Sayisal("elek_analizi", 2);
        var noktalar = new List<(double d, double gecen)>();
        // n counts every row, skipped ones included, so each warning names the row's 1-based
        // position in the table as entered.
        int n = 0;
        foreach (var r in satirlar)
        {
            n++;
            if (r[0] is null || r[1] is null) { o.Uyar(D.F("Elek satırı {0} okunamadı; atlandı.", "Sieve row {0} could not be read; it was skipped.", n)); continue; }
            if (r[0]! <= 0) { o.Uyar(D.F("Elek satırı {0}: açıklık pozitif olmalı; atlandı.", "Sieve row {0}: aperture must be positive; skipped.", n)); continue; }
            if (r[1]! < 0 || r[1]! > 100) { o.Uyar(D.F("Elek satırı {0}: geçen yüzde 0-100 olmalı; atlandı.", "Sieve row {0}: passing percentage must be 0-100; skipped.", n)); continue; }
            noktalar.Add((r[0]!.Value, r[1]!.Value));
        }
        if (noktalar.GroupBy(n => n.d).Any(x => x.Count() > 1))
        {
            o.Uyar(D.T("Aynı açıklığa sahip birden çok elek var; son girilen değerler alındı.",
                       "Several sieves share the same aperture; the last-entered values were kept."));
            noktalar = noktalar.GroupBy(n => n.d).Select(x => x.First()).ToList();
        }
        // Returning here leaves Hesaplandi false, and the output then holds only the warnings
        // gathered so far.
        if (noktalar.Count < 2) { o.Uyar(D.T("En az iki geçerli elek satırı gerekir.", "At least two valid sieve rows are required.")); return o; }

        var egri = new Granulometri(noktalar);

        // Neighbouring points are compared in the curve's own order, with a 1e-9 tolerance; only
        // the first offending pair is reported, then the loop stops.
        for (int i = 1; i < egri.Nokta.Count; i++)
            if (egri.Nokta[i].Yuzde + 1e-9 < egri.Nokta[i - 1].Yuzde)
            { o.Uyar(D.F("'Geçen' ince eleklere doğru aşırı azalıyor ({0} → {1}); verileri denetleyin.",
                         "'Passing' suspiciously decreases towards finer sieves ({0} → {1}); check the data.",
                         D.S(egri.Nokta[i - 1].D), D.S(egri.Nokta[i].D))); break; }

        string osetSb = D.T("6.1 % toplamı", "6.1 Sum of %");
        double? G75 = egri.Gecen(75), G475 = egri.Gecen(4.75), G075 = egri.Gecen(0.075),
            G2 = egri.Gecen(2.0), G0425 = egri.Gecen(0.425);
        // Rescales passing so the value at 75 mm counts as 100%; for example, if G75 is 90, the
        // factor is 1.111. When G75 is missing or zero, the values stay unscaled.
        double egriFaktory = G75 is > 0 ? 100.0 / G75.Value : 1.0;
        if (G75 is { } gmax2 && gmax2 < 99.5) o.Notlar.Add(D.F("75 µm değeri ({0}%) ile bölme '% kesir' değerlerine uygulandı.",
                                                               "Division by the 75 µm value ({0}%) is included in the '% of fraction' values.",
                                                               D.S(100 - gmax2)));
        double? yg = null, yk = null, ku = null;
        // The split needs both readings. For example, with a factor of 1, 4.75 mm at 0.54 and
        // 0.075 mm at 0 give gravel 99.46, sand 0.54 and fines 0.
        if (G475 is { } x475 && G075 is { } x075)
        {
            double var475p = x475 * egriFaktory, var075p = x075 * egriFaktory;
            yg = 100 - var475p; yk = var475p - var075p; ku = var075p;
            o.Ekle(osetSb, D.T("Çakıl (> 4.76 mm), %", "Gravel (> 4.76 mm), %"), yg, "%", "0.###", "");
            o.Ekle(osetSb, D.T("Kum (0.075-4.76 mm), %", "Sand (0.075-4.76 mm), %"), yk, "%", "0.###", "");
            o.Ekle(osetSb, D.T("Kütle (< 0.075 mm), %", "Fines (< 0.075 mm), %"), ku, "%", "0.###", "");
        }
        else o.Uyar(D.T("6.1 toplamında 4.75 mm veya 0.075 mm değeri okunamadı; % hesaplanamadı.",
                        "In the 6.1 sum, the 4.75 mm or 0.075 mm value could not be read; % values could not be computed."));

        var Dx10 = egri.Dx(10); var Dx30 = egri.Dx(30);
        // CuD holds the 50% size and is reported as D50.
        var Dx60 = egri.Dx(60); var CuD = egri.Dx(50);
        o.Ekle(osetSb, "D10", Dx10, "mm", "", "");
        o.Ekle(osetSb, "D30", Dx30, "mm", "", "");
        o.Ekle(osetSb, "D50", CuD, "mm", "", "");
        o.Ekle(osetSb, "D60", Dx60, "mm", "", "");

        var Cu = egri.Cu; var Cc = egri.Cc;
        o.Ekle(osetSb, "Cu", Cu, "", "", "");
        o.Ekle(osetSb, "Cc", Cc, "", "", "");

        if (Dx10 is null || Dx30 is null || Dx60 is null)
            o.Uyar(D.T("Bazı eleklerde 10/30/60% sınırı karşılanmadığı için D10/D30/D60 hesaplanamadı.",
                       "D10/D30/D60 could not be computed because some sieves did not reach 10/30/60%."));
        // Only curve warnings prefixed "LOG_" are passed on, with those four characters stripped
        // off.
        foreach (var u in egri.Uyarilar)
            if (u.StartsWith("LOG_")) o.Uyar(D.F("D10/D30/D60: {0}", "D10/D30/D60: {0}", u.Substring(4)));

        // --- Plastisite ---
        bool plastiksiz = g.Secim("yontem", "0") == "1";
        // wd is later used as the liquid-limit input for the chart and the classifications, and
        // siltKil as the PI input.
        double? wd = g.Sayi("wd"), wsol = g.Sayi("w_his");
        double? siltKil = null;
        if (plastiksiz)
        {
            siltKil = 0; // "NP" yazılır; PI olarak 0 alınır
            // Gives wd a value so the ratio and classification steps below still have an input
            // when the field is empty.
            wd ??= 0;
        }
        else if (wd is { } wdV && wsol is { } wsV)
        {
            // For example, wd 130 and w_his 0.54 give 129.46. A negative difference is clamped to
            // 0 with a warning.
            siltKil = wdV - wsV;
            if (siltKil < 0) { o.Uyar(D.T("(Kil + silt) miktarı negatif çıktı; 0 alındı.", "(Clay + silt) content computed negative; set to 0.")); siltKil = 0; }
        }

        bool isTam = g.Secim("is_kesilmis", "0") == "1";
        double? kurumadan = g.Sayi("kurumadan");
        // Requiring wdK > 0 keeps the division defined. A ratio below 0.75, e.g. 0.7, forces isTam
        // to true and labels the soil degradable.
        if (kurumadan is { } krm && wd is { } wdK && wdK > 0)
        {
            if (krm / wdK < 0.75) isTam = true;
            o.Ekle(D.T("Sıvılık", "Liquidity"), "Plasticity ratio (PI / simdiki liquid limit LL')",
                   krm / wdK, "", "", krm / wdK < 0.75 ? D.T("Bozunabilir (breks) — siltli/killi dolgu", "Degradable (break-down) — argillaceous filler") : D.T("Bozunmaz", "Not degradable"));
        }

        string osetP = D.T("Sıvılık", "Liquidity");
        if (plastiksiz)
            o.Ekle(osetP, "Plastisite", "NP", "", "");
        else if (siltKil is not null)
        {
            o.Ekle(osetP, "Koz.(<75µm) su+hidrometre", wd, "%", "0.###", "");
            o.Ekle(osetP, "His (fraksiyondaki toplam)", wsol, "%", "0.###", "");
            o.Ekle(osetP, "PI", siltKil, "%", "0.###", "");
        }
        // The plasticity chart needs both values and is skipped for the "1" selection. It is added
        // before the curve chart, which is later inserted at index 0 so it comes first.
        if (wd is { } llG && siltKil is { } piG && !plastiksiz)
            o.Grafikler.Add(PlastisiteKarti.Grafik(llG, piG, D.T("Casagrande bölgeleri", "Casagrande zones")));

        // All three classifications run only when the gravel/sand/fines split succeeded, that is,
        // when both the 4.75 mm and 0.075 mm readings existed.
        if (yg is { } cakil && yk is { } kum && ku is { } ince)
        {
            // --- 6.3 USCS ---
            var uscs = Siniflandirma.Uscs(ince, kum, cakil, Cu, Cc, wd, siltKil, isTam);
            string osetU = "6.3 USCS (ASTM D2487)";
            o.Ekle(osetU, D.T("Zemin sembolü", "Soil symbol"), uscs.Sembol, "", "");
            o.Ekle(osetU, D.T("Zemin adı", "Soil name"), uscs.Ad, "", "");
            for (int i = 0; i < uscs.Kosullar.Count; i++) o.Ekle(osetU, D.T("Koşullar", "Conditions") + (i + 1), uscs.Kosullar[i], "", "");
            foreach (var u in uscs.Uyarilar) o.Uyar("USCS: " + u);

            // --- 6.4 ISO 14688 ---
            var iso = Siniflandirma.Iso14688(egri, wd, siltKil, true);
            string osetI = "6.4 ISO 14688-1 / 2";
            o.Ekle(osetI, D.T("Tarif", "Designation"), iso.Ad, "", ""); o.Ekle(osetI, D.T("Ad", "Name"), iso.Kisaltma, "", "");
            for (int i = 0; i < iso.Kosullar.Count; i++) o.Ekle(osetI, D.T("Koşullar", "Conditions") + (i + 1), iso.Kosullar[i], "", "");
            // The plasticity wording is added only when the ISO result's clay plus silt reaches
            // 40.
            if (!plastiksiz && wd is { } ipl && siltKil is not null && iso.Kil + iso.Silt >= 40) o.Ekle(osetI, D.T("Plastisite şekl.", "Plasticity"), Siniflandirma.PlastisiteNiteligi(ipl), "", D.T("ISO 14688-2", "ISO 14688-2"));
            foreach (var u in iso.Uyarilar) o.Uyar("ISO: " + u);

            // --- 6.5 AASHTO ---
            double? g2k = G2 * egriFaktory, g0425k = G0425 * egriFaktory;
            var aas = Siniflandirma.Aashto(g2k, g0425k, ku, wd, siltKil, plastiksiz);
            string osetA = "6.5 AASHTO M145";
            o.Ekle(osetA, D.T("Grup", "Group"), aas.Grup, "", "");
            // The row is added only when aas.GI has a value.
            if (aas.GI is { } gi) o.Ekle(osetA, D.T("Grup ind.", "Group index"), gi.ToString(), "", aas.Aciklama);
            foreach (var k in aas.Kosullar) o.Ekle(osetA, D.T("Koşullar", "Conditions"), k, "", "");
            foreach (var u in aas.Uyarilar) o.Uyar("AASHTO: " + u);
        }

        var ot = new AracTablo { Baslik = D.T("Kesir tablosu (TBRC)", "Fraction table (TBRC)"),
                                 Sutunlar = [D.T("Kesir (mm)", "Fraction (mm)"), D.T("Geçen (%)", "Passing (%)"), D.T("Kalan (%)", "Retained (%)")] };
        // Rows run from coarsest to finest. Retained is the cumulative complement, e.g. 54.44
        // passing gives 45.56 retained.
        foreach (var p in egri.Nokta.OrderByDescending(x => x.D))
            ot.Satirlar.Add([D.S(p.D), D.S(p.Yuzde), D.S(100 - p.Yuzde)]);
        o.Tablolar.Add(ot);

        // --- 6.7 Grafik ---
        var grafik = new GrafikTanimi
        {
            Baslik = D.T("Eleme eğrisi", "Grain size distribution curve"),
            XEtiket = D.T("Açıklık D (log ölçek, mm)", "Aperture D (log scale, mm)"),
            YEtiket = D.T("Tüm eleklerde denetim-geçen (%)", "Passing (%)"),
            XLog = true, XTers = true,
        };
        grafik.Ekle(D.T("Eleme eğrisi", "Eleme eğrisi"), egri.Nokta.Select(p => (p.D, p.Yuzde)), SeriStili.CizgiNokta);
        // This is the x position where the D-size guide lines start; it is at least 100, and for a
        // 19 mm maximum 19 × 1.3 = 24.7 still gives 100.
        double icmaks = Math.Max(100, egri.MaxD * 1.3);
        foreach (var (deger, etiket) in new[] { (0.075, "75 µm"), (4.75, "4.75 mm") })
            grafik.Ekle(etiket + " dikey", [(deger, 0), (deger, 100)], SeriStili.Kesikli, 4);
        foreach (var (dx, etiket) in new (double? d, string e)[]
                 { (Dx10, "D10"), (Dx30, "D30"), (Dx60, "D60") })
        {
            // A D-size that could not be computed gets no guide line and no label.
            if (dx is not { } d) continue;
            double en = etiket == "D10" ? 10 : etiket == "D30" ? 30 : 60;
            // Each guide runs horizontally from icmaks at its percent level to d, then down to 0
            // on the x-axis.
            grafik.Ekle(etiket, [(icmaks, en), (d, en), (d, 0)], SeriStili.Kesikli, 2);
            grafik.Etiketler.Add(new() { X = d, Y = en, Metin = etiket + "=" + D.S(d), Renk = 2 });
        }
        // Inserting at index 0 puts the grain-size curve ahead of the plasticity chart when both
        // exist.
        o.Grafikler.Insert(0, grafik);
        o.Hesaplandi = true;
        return o;
    }
}
