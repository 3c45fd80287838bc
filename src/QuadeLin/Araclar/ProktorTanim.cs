/*
 * Builds a compaction result from laboratory rows of water content and dry unit weight. The rows
 * are cleaned, de-duplicated and sorted, and Kompaksiyon.Optimum supplies the optimum point.
 * Saturation and the 100% reference (Zav) value are then derived from Gs. The same sorted points
 * feed a spline drawn alongside the Zav line and an optimum marker. Optional field density rows
 * are rated against the optimum as relative compaction and water content deviation, with pass/fail
 * counts when a minimum percentage is given; problems are reported as warnings on the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Araclar;

public sealed class ProktorTanim : AracTanimBase
{
    public override string Anahtar => "proktor";
    public override string Ad => D.T("Proktor Kompaksiyon", "Proctor Compaction");
    public override string Aciklama => D.T("Kuru birim hacim ağırlığı–su muhtevası eğrisi; optimum su muhtevası, maksimum kuru birim hacim ağırlığı ve %100 esdeğer zemin hacim ağırlığı (zav=%100).", "Dry unit weight–water content curve; optimum water content, maximum dry unit weight and 100% equivalent soil unit weight (zav=%100).");
    /// <summary>
    /// "yontem" selects the unit system, which decides both the unit label and the ktk multiplier
    /// used in Hesapla.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new[]
    {
        new ParamTanim { Anahtar = "yontem", Etiket = D.T("Birim sistemi", "Unit system"), Varsayilan = "modified", Secenekler = Sec(("modified", "kN/m³"), ("standart", "Mg/m³"), ("tam", "g/cm³")) },
        new ParamTanim { Anahtar = "Gs", Etiket = D.T("Özgül ağırlık (Gs)", "Specific gravity (Gs)"), Varsayilan = "2.7" },
        new ParamTanim { Anahtar = "gKg", Etiket = D.T("Kütle ölçeği (kg/m³ ↔ kN/m³)", "Mass scale (kg/m³ ↔ kN/m³)"), Birim = "kN/m³", Varsayilan = "9.81" },
        new ParamTanim { Anahtar = "enaz", Etiket = D.T("Min. sıkışma (% Proktor)", "Min. compaction (% Proctor)"), Birim = "%", Varsayilan = "95" },
        new ParamTanim { Anahtar = "wTol", Etiket = D.T("Su muhtevası toleransı", "Water content tolerance"), Birim = "%", Varsayilan = "2" }
    };
    /// <summary>
    /// "veri" holds the two-column curve rows and "hamac" the optional field tests, whose first
    /// column is only a row label.
    /// </summary>
    public override IReadOnlyList<TabloTanim> Tablolar => new[]
    {
        new TabloTanim { Anahtar = "veri", Baslik = D.T("Sınav satırları (su muhtevası %, kuru birim hacim ağırlığı kN/m³)", "Test records (water content %, dry unit weight kN/m³)"), Sutunlar = new[] {"w (%)", "γk (kN/m³)"}, OrnekSatirlar = new[]
        {
            new[] {"5", "17.8"}, new[] {"8", "18.9"}, new[] {"11", "19.8"}, new[] {"14", "20.1"}, new[] {"17", "19.5"}
        }, Ipucu = D.T("Modifiye Proktor Deneyi için 9, Standart Proktor Deneyi için 8.3 N·m enerji uygulanmalıdır; hesap tam ağırlık değeri moldatır.", "Modified Proctor applies 9, standard Proctor 8.3 N·m; the calculation takes the weight directly from mold readings.") },
        new TabloTanim { Anahtar = "hamac", Baslik = D.T("Saha yoğunluk deneyleri", "Field density tests"), Sutunlar = new[] {D.T("Satır","Satır"), "γk (kN/m³)", "w (%)"}, OrnekSatirlar = new[]
        {
            new[] {"1", "19.4", "12.8"}, new[] {"2", "18.6", "15.2"}
        } }
    };
    /// <summary>
    /// Returns early, before Hesaplandi is set, when fewer than three distinct valid points remain.
    /// </summary>
    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var c = new AracCiktisi();
        var y = g.Secim("yontem", "modified");
        double gKg = g.Sayi("gKg", 9.81);
        double ktk = y == "modified" ? gKg : 1.0;       // w·g çarpanı: SI (9.81) veya tam ağırlık (1)
        string bir = y == "modified" ? "kN/m³" : y == "standart" ? "Mg/m³" : "g/cm³";
        double gs = g.Sayi("Gs", 2.7);
        // Rows with a null cell are dropped without a warning; only negative or zero values
        // trigger the warning below.
        var veri = g.Sayisal("veri", 2).Where(d => d.Length == 2 && d[0] != null && d[1] != null).Select(d => (w: d[0]!.Value, g: d[1]!.Value)).ToList();
        if (veri.Any(p => p.w < 0 || p.g <= 0)) c.Uyar(D.T("Negatif veya sıfır değer atlandı.", "Negative or zero values skipped."));
        // Rows that share a water content are collapsed to the first one entered, so two 11% rows
        // count as one point toward the minimum of three. Sorting by w gives the spline and the
        // plotting ranges an ascending x order.
        var gecerli = veri.Where(p => p.w >= 0 && p.g > 0).GroupBy(p => p.w).Select(x => x.First()).OrderBy(p => p.w).ToList();
        if (gecerli.Count < 3) { c.Uyar(D.T("Eğri kurmak için en az 3 geçerli nokta gerekli.", "At least 3 valid points are required.")); return c; }
        if (gecerli.Count < 4) c.Uyar(D.T("Optimum su muhtevası çok sınırda (en az 3 nokta). Optimumun iki yanına en az birer nokta almanız şartname hesaplarında doğruluğu artırır.", "Optimum water content barely defined (at least 3 points). At least one point on each side of the optimum increases accuracy."));
        if (gs < 2 || gs > 3.2) c.Uyar(D.T("Gs değeri alışılmadığı değerde.", "Unusual Gs value."));
        (double wopt, double gk, bool poly) opt = Kompaksiyon.Optimum(gecerli)!.Value;
        string kat = D.T("Optimum değerler", "Optimum values");
        c.Ekle(kat, D.T("Optimum su muhtevası wopt","Optimum water content wopt"), opt.wopt, "%", "0.0", "");
        c.Ekle(kat, D.T("Maksimum kuru birim hacim ağırlığı γk,max","Maximum dry unit weight γk,max"), opt.gk, bir, "0.000", "");
        // Converts γk,max to the other unit. In the modified system it divides by gKg (19.62 /
        // 9.81 = 2.000 Mg/m³); for "standart" and "tam" it multiplies by 9.80665.
        if (y == "modified") c.Ekle(kat, "γk,max", opt.gk / gKg, "Mg/m³", "0.000", "");
        else c.Ekle(kat, "γk,max", opt.gk * ((y == "standart" || y == "tam") ? 9.80665 : 1), "kN/m³", "0.0", "");
        if (opt.poly) c.Uyar(D.T("Optimum su muhtevası eğrinin parçalı doğrusalından belirlendi.", "Optimum water content determined from the piecewise-linear envelope."));
        // oran is γk,max over the water unit weight, and bosluk is the void ratio e = Gs/oran − 1.
        // With γk,max 19.62, gKg 9.81 and Gs 2.7, oran is 2.0 and e is 0.35, so at wopt 10% Sr =
        // 0.10·2.7/0.35·100 ≈ 77%. A zero or negative e yields NaN instead of a division result.
        double oran = opt.gk / ktk;
        double bosluk = gs / oran - 1;
        double sr = bosluk > 0 ? opt.wopt / 100 * gs / bosluk * 100 : double.NaN;
        c.Ekle(kat, D.T("Doygunluk derecesi Sr,opt","Saturation degree Sr,opt"), sr, "%", "0", "");
        // Zav is evaluated with a water unit weight of 1 and then scaled by ktk, so it is in the
        // same unit as the measured points.
        double zav = Kompaksiyon.Zav(gs, 1, opt.wopt / 100) * ktk;
        c.Ekle(kat, D.T("%100 esdeğer zemin hacim ağırlığı","100% referenced soil unit weight (Zav)"), zav, bir, "0.000", "");
        if (oran > gs) c.Uyar(D.T("γk,max/γw oranı Gs değerinden büyük; veriler fiziksel olarak tutarsız.", "γd,max/γw exceeds Gs; the data are physically inconsistent."));
        // Yoğunluk tutarsızlığı: ölçülen değerler şartnamenin öngördüğü %100 eğrisinin üzerinde olamaz
        int ihlal = gecerli.Count(p => { double zw = Kompaksiyon.Zav(gs, 1, p.w / 100) * ktk; return p.g > zw * 1.002; });
        if (ihlal > 0) c.Uyar(D.F("{0} satır deneysel yoğunluk, %100 esdeğer zemin hacim ağırlığı eğrisinin üzerinde. Sınav notlarını doğrulatın.", "{0} row(s) measured density above the 100% reference line. Check the test records.", ihlal));

        // Grafik: eğri + optimum
        var grafik = new GrafikTanimi { Baslik = D.T("Kompaksiyon eğrisi", "Compaction curve"), XEtiket = "w (%)", YEtiket = "γk (" + bir + ")" };
        grafik.Ekle(D.T("Sınav verileri", "Test data"), gecerli.Select(p => (p.w, p.g)), SeriStili.Nokta, 1);
        var spl = new Mat.Spline(gecerli);
        var egri = new List<(double, double)>();
        // The spline is sampled at 121 evenly spaced water contents between its own x limits and
        // is not extended past them.
        for (int i = 0; i <= 120; i++) { double w = spl.XMin + (spl.XMax - spl.XMin) * i / 120; egri.Add((w, spl.Y(w))); }
        grafik.Ekle(D.T("Kompaksiyon eğrisi", "Compaction curve"), egri, SeriStili.Cizgi, 0);
        // The Zav line runs from 2% below the driest point (clamped at 0) to 4% beyond the
        // wettest, with 81 samples. For example, data from 5% to 17% give a line from 3% to 21%.
        double aux0 = Math.Max(0, gecerli[0].w - 2), aux1 = gecerli[gecerli.Count - 1].w + 4;
        var zavEg = new List<(double, double)>();
        for (int i = 0; i <= 80; i++) { double w = aux0 + (aux1 - aux0) * i / 80; zavEg.Add((w, Kompaksiyon.Zav(gs, 1, w / 100) * ktk)); }
        grafik.Ekle(D.T("%100 esdeğer zemin hacim ağırlığı","100% referenced soil unit weight"), zavEg, SeriStili.Kesikli, 3);
        // The optimum marker is a vertical segment at wopt. It starts below the lowest measured
        // point by 20% of that point's gap to γk,max and ends at γk,max. With a lowest point of
        // 17.8 and γk,max 20.1, it starts at 17.34.
        grafik.Ekle("Optimum", new[] { (opt.wopt, gecerli.Min(p => p.g) - (opt.gk - gecerli.Min(p => p.g)) * 0.2), (opt.wopt, opt.gk) }, SeriStili.Kesikli, 4);
        grafik.Etiketler.Add(new GrafikEtiket { X = opt.wopt, Y = opt.gk, Metin = "Optimum " + D.S(opt.wopt, "0.0") + "; " + D.S(opt.gk, "0.00"), Renk = 2 });
        // Elimdeki satırlar
        var sinav = g.Sayisal("hamac", 3).Where(d => d.Length == 3).ToList();
        // No default is passed, so an empty threshold leaves esik null; the status column then
        // shows a dash and no pass/fail counts are kept.
        var esik = g.Sayi("enaz");
        double tolerans = g.Sayi("wTol", 2);
        if (sinav.Any(d => d[1] != null))
        {
            // Labels come from the raw table with blank rows removed and are matched to the
            // numeric rows by position. A missing or blank label becomes the 1-based row number.
            var etiket = g.Tablo("hamac").Where(s => !s.All(string.IsNullOrWhiteSpace)).ToList();
            var tab = new AracTablo { Baslik = D.T("Satır hesabı", "Line calculations"), Sutunlar = new[] {D.T("Satır","Satır"), "γk (" + bir + ")", D.T("Sıkışma oranı (%)","Relative compaction (%)"), "w (%)", D.T("Δw (%)","Δw (%)"), D.T("Durum", "Status")} };
            var esikNoktalari = new List<(double, double)>();
            int sira = 0, tam = 0, acik = 0;
            foreach (var s in sinav)
            {
                string etk = sira >= etiket.Count || etiket[sira].Length == 0 || string.IsNullOrWhiteSpace(etiket[sira][0]) ? (sira + 1).ToString() : etiket[sira][0];
                // The counter advances before the empty-density check, so skipped rows still use
                // up their label position.
                sira++;
                if (s[1] is null) continue;
                double dens = s[1]!.Value;
                double? w = s[2];
                // Relative compaction is field density over γk,max: 19.4 against 20.0 gives 97.0%,
                // which passes a 95% threshold.
                double p = dens / opt.gk * 100;
                string d = esik.HasValue ? p >= esik.Value ? D.T("tamam", "okay") : D.T("YETERSİZ", "INSUFFICIENT") : "—";
                if (esik is { } eik) { if (p >= eik) tam++; else acik++; }
                string uz = w.HasValue ? D.S(w.Value - opt.wopt, "+0.0;-0.0") : "—";
                // When |w − wopt| exceeds the tolerance, the deviation note is appended to
                // whatever status is set, including the dash. With wopt 13.0 and w 15.2, Δw is
                // +2.2, which exceeds the default of 2.
                if (w.HasValue && Math.Abs(w.Value - opt.wopt) > tolerans) d += D.T("; optimumdan belirgin sapma","; significant deviation from optimum");
                tab.Satirlar.Add(new[] { etk, D.S(dens, "0.00"), D.S(p, "0.0"), w.HasValue ? D.S(w.Value, "0.0") : "—", uz, d });
                if (w is double wv) esikNoktalari.Add((wv, dens));
            }
            c.Tablolar.Add(tab);
            if (esikNoktalari.Count > 0) grafik.Ekle(D.T("Satır hesapları", "Line calculations"), esikNoktalari, SeriStili.Nokta, 2);
            if (esik.HasValue)
            {
                double eikV = esik.Value;
                c.Ekle(D.T("Şartname eşiği", "Specification threshold"), D.F("Min. sıkışma (% Proktor)", "Min. compaction (% Proctor)", 0), eikV, "%", "0", "");
                c.Ekle(D.T("Şartname eşiği", "Specification threshold"), D.T("Sağlayan / sağlamayan satır", "Rows passing / failing"), $"{tam} / {acik}", "", "");
                // The warning reports the failing count together with the threshold rounded to a
                // whole percent.
                if (acik > 0) c.Uyar(D.F("{0} adet sınav satırı şartname eşiğini sağlamıyor (<{1}) — dolgu/seçkili zeminin şartnameye uygulaması için yeniden derlenmesi gerekebilir.", "{0} test row(s) do not meet the specification threshold (<{1}) — the fill may need to be recompacted to meet the specification.", acik, D.S(eikV, "0")));
            }
        }
        // The chart is attached only here, so the field-test series added above is included.
        c.Grafikler.Add(grafik);
        c.Notlar.Add(D.T("Proktor eğrisi üzerinden doğrudan hesap; ISTGM/DSI Rapor 88 Çizelge 1 ek tablolarındaki nihai değerlerle karşılaştırılması gerekir.", "Direct calculation from the compaction curve; compare against final values in Rapor 88 Çizelge 1."));
        c.Hesaplandi = true;
        return c;
    }
}
