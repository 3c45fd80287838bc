/*
 * Works out a preliminary local site class from average Vs, N and Cu values, taken from manual
 * entries or averaged from a soil-layer table. Hesapla parses the table rows into layers and fills
 * any average the user left blank from TbdyZeminSinifi.Ortalamalar. It then classifies each
 * available average separately and keeps the highest-ranked class. Two option switches can raise
 * or replace that class. The result and its warnings are collected in one AracCiktisi.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Araclar;

/// <summary>
/// Ortalama Vz, N ve Cu değerlerinden (elle ya da katman tablosundan) yerel zemin sınıfını belirleyen araç.
/// Bilgi amaçlıdır, bağlayıcı değildir; nihai zemin sınıfı bu işlemden sorumlu mühendis tarafından belirlenir.
/// </summary>
public sealed class TbdyZeminSinifiTanim : AracTanimBase
{
    public override string Anahtar => "tbdy-zemin-sinifi";
    public override string Ad => D.T("Yerel (Statik) Zemin Sınıfı", "Local (Static) Site Class");
    public override string Aciklama => D.T("Ortalama güvenli zemin gerilmesi değerine göre DBYBHY 2025 zemin sınıfları (A/B/C/D/E).", "DBYBHY 2025 site classes (A/B/C/D/E) from average soil values.");

    /// <summary>
    /// Expression-bodied, so a new parameter array is built on every read. The "formul" and "ru"
    /// keys are read back in Hesapla through g.Secim with "iso" as the fallback.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new[]
    {
        new ParamTanim { Anahtar = "vsOrt", Etiket = D.T("Ortalama Vz (opsiyonel)", "Average Vs (optional)"), Birim = "m/s", Ipucu = D.T("Boş bırakılırsa N / Cu sütunu kullanılır.", "If left empty, the N / Cu columns are used.") },
        new ParamTanim { Anahtar = "nOrt", Etiket = D.T("Ortalama N (opsiyonel)", "Average N (optional)"), Birim = D.T("darbe/30 cm", "blows/30 cm") },
        new ParamTanim { Anahtar = "cuOrt", Etiket = D.T("Ortalama Cu (opsiyonel)", "Average Cu (optional)"), Birim = "kN/m²" },
        new ParamTanim { Anahtar = "formul", Etiket = D.T("Vz için formül", "Formula for Vs"), Varsayilan = "iso", Secenekler = Sec(
            ("iso", D.T("SPT korelasyonu (ISO 22476-3: Vs = 93·N^0,334)", "SPT correlation (ISO 22476-3: Vs = 93·N^0.334)")),
            ("dogan", D.T("Doğan ve diğ. (2026) (Vs = 114·Nt^0,185)", "Doğan et al. (2026) (Vs = 114·Nt^0.185)"))) },
        new ParamTanim { Anahtar = "ru", Etiket = D.T("Yerleşim yeri (N / Cu için)", "Site location (for N / Cu)"), Varsayilan = "iso", Secenekler = Sec(
            ("iso", D.T("SPT korelasyonu (ISO 22476-3: Vs = 93·N^0,334)", "SPT correlation (ISO 22476-3: Vs = 93·N^0.334)")),
            ("dogan", D.T("Sahil bandı / sıvılaşma gerilmeli zemin (DS-14)", "Coastal belt / liquefaction-prone soil (DS-14)"))) },
    };

    public override IReadOnlyList<TabloTanim> Tablolar => new[]
    {
        new TabloTanim
        {
            // This key must match the g.Tablo lookup in Hesapla, or no layers are read. Column
            // order matters: thickness, N, N₉₀, Cu and type are read by index 0–4.
            Anahtar = "zemin-katmanlari",
            Baslik = D.T("Zemin katmanları", "Soil layers"),
            Sutunlar = new[] { "Kalınlık", "N", "N₉₀", "Cu", D.T("Tip", "Type") },
            OrnekSatirlar = new[]
            {
                new[] { "0 – 3", "12", "14", "", "ng" },
                new[] { "3 – 9", "26", "", "31", "G" },
                new[] { "9 – 30", "42", "49", "", "ng" },
                new[] { "30 – 34", "50", "58", "", "ng" },
            },
            Ipucu = D.T("Boş bırakılan satırlar dikkate alınmaz.", "Empty rows are ignored."),
        },
    };

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var c = new AracCiktisi();

        // The last flag marks a layer whose type cell reads as backfill.
        var katmanlar = new List<(double h, double? N, double? N90, double? cu, bool geri)>();
        int satir = 0;
        foreach (var r in g.Tablo("zemin-katmanlari"))
        {
            // Fully blank rows are skipped before counting, so satir numbers only non-blank rows
            // in the warnings.
            if (r.All(string.IsNullOrWhiteSpace)) continue;
            satir++;
            // A depth range "üst – alt" (as in the sample rows) gives its thickness; a single
            // number is the thickness itself.
            var aralik = (r.ElementAtOrDefault(0) ?? "").Split('–', '-');
            // For "3 – 9" the split gives two parts and the thickness is 9 − 3 = 6. A row with a
            // missing or non-positive thickness is dropped with a warning rather than stopping the
            // calculation.
            var h = aralik.Length == 2 ? D.Ayristir(aralik[1]) - D.Ayristir(aralik[0]) : D.Ayristir(r.ElementAtOrDefault(0));
            if (h is null or <= 0)
            {
                c.Uyar(D.F("{0}. satırdaki kalınlık okunamadı ya da sıfır; bu satır dikkate alınmadı.", "The thickness in row {0} could not be read or is zero; this row was ignored.", satir));
                continue;
            }

            // A missing type cell defaults to "ng". After upper-casing, "ng" becomes "NG", which
            // matches none of the prefixes, so the layer is not backfill, while "G" is.
            var gerT = (r.ElementAtOrDefault(4) ?? "ng").Trim().ToUpperInvariant();
            var geri = gerT.StartsWith("G") || gerT.StartsWith("GR") || gerT.StartsWith("DR");
            katmanlar.Add((h.Value, D.Ayristir(r.ElementAtOrDefault(1)), D.Ayristir(r.ElementAtOrDefault(2)), D.Ayristir(r.ElementAtOrDefault(3)), geri));
        }

        double? vsMan = g.Sayi("vsOrt");
        double? NMan = g.Sayi("nOrt");
        double? cuMan = g.Sayi("cuOrt");
        // These flags remember which averages were typed by hand. That decides the "manual entry"
        // tag on the raw values and keeps a manual value from being overwritten by a table
        // average.
        var vsVar = vsMan.HasValue; var nVar = NMan.HasValue; var cuVar = cuMan.HasValue;

        if (katmanlar.Count > 0)
        {
            (double? vs, double? N, double? cu, double kalinlik) ort = TbdyZeminSinifi.Ortalamalar(katmanlar.Select(k => (k.h, (double?)null, k.N, k.cu, k.geri)).ToList());
            // The 29.99 threshold leaves room for rounding, so a profile that sums to 30 m does
            // not trigger the short-depth warning.
            if (ort.kalinlik < 29.99) c.Uyar(D.F("Zemin profili derinliği {0} m < 30 m: güvenli gerilme yaklaşımı (ile sıvılaşma) yapı zemini sınıfını etkileyeceğinden ölçme/araştırma derinliği 30 m'ye uzatılmalıdır. Bu durumda Y5155 kapsamı dışında ek kontroller gerekebilir.", "Soil profile depth {0} m < 30 m: the investigation depth should be extended to 30 m, since it affects the site class. Additional checks outside Y5155 may be needed.", D.S(ort.kalinlik, "0.0")));
            if (katmanlar.Sum(k => k.h) > 30.01) c.Notlar.Add(D.T("Girilen toplam derinlik 30 m'yi aşıyor; ortalama ağırlıkların 30 m'ye oranlanması yaklaşık hesaptır (Y5155 uzama prensibi için ayrı kontrol gerekir).", "The total depth entered exceeds 30 m; scaling the averages to 30 m is approximate (a separate check is needed for the Y5155 extension principle)."));

            // Only blank manual fields are filled from the table averages. A table average that is
            // null leaves the field null and produces a warning instead.
            if (!vsVar) { vsMan = ort.vs; if (!vsMan.HasValue) c.Uyar(D.T("Hiçbir katmanda geçerli V, ya da ölçülemez (kum/çakıl) — ortalama V hesaplanamadı; elle girin.", "No layer has a valid V, or it cannot be measured (sand/gravel) — average V could not be computed; enter it manually.")); }
            if (!nVar) { NMan = ort.N; if (!NMan.HasValue) { if (katmanlar.Any(k => !k.geri)) c.Uyar(D.T("Sadece geri dolgu katmanları var. Ortalamaya N dahil edilmedi.", "Only backfill layers are present. N was not included in the average.")); } }
            if (!cuVar) { cuMan = ort.cu; if (!cuMan.HasValue) { if (katmanlar.Any(k => k.geri)) c.Uyar(D.T("Sadece geri dolgu katmanları var. Ortalamaya Cu dahil edilmedi.", "Only backfill layers are present. Cu was not included in the average.")); } }
        }

        // Without any of the three values no class can be found, so the method returns early and
        // Hesaplandi stays false.
        if (!vsMan.HasValue && !NMan.HasValue && !cuMan.HasValue)
        {
            c.Uyar(D.T("Ortalama V, ortalama N ve ortalama Cu alanlarından en az birini girin (tablodan otomatik hesap mümkün değil).", "Enter at least one of average V, average N and average Cu (automatic calculation from the table is not possible)."));
            return c;
        }

        var ham = D.T("Ham değer", "Raw value");
        c.Ekle(ham, "Ortalama V", vsMan, "m/s", "0.###", vsVar ? D.T("ödev (manuel)", "manual entry") : "");
        c.Ekle(ham, "Ortalama N", NMan, D.T("darbe/30 cm", "blows/30 cm"), "0.###", nVar ? D.T("ödev (manuel)", "manual entry") : "");
        // Null values are passed to Ekle unchanged, so a measure that is still missing appears
        // here as well.
        c.Ekle(ham, "cuOrt", cuMan, "kN/m²", "0.###", cuVar ? D.T("ödev (manuel)", "manual entry") : "");

        var dk = D.T("Düzeltmeli değer", "Corrected value");
        var sinifSira = new List<string>();
        // Vs, N and Cu are each classified on their own thresholds, and only the ones that have a
        // value add a class to sinifSira.
        if (vsMan.HasValue)
        {
            var v = vsMan.Value;
            var varsinif = TbdyZeminSinifi.VsSinifi(v);
            c.Ekle(dk, D.T("Ortalama V (DBYBHY)", "Average V (DBYBHY)"), varsinif, "", TbdyZeminSinifi.Durum);
            sinifSira.Add(varsinif);
        }
        if (NMan.HasValue)
        {
            var N = NMan.Value;
            var Nsinif = TbdyZeminSinifi.NSinifi(N);
            c.Ekle(dk, D.T("Ortalama N (DBYBHY eşiği)", "Average N (DBYBHY threshold)"), Nsinif, "", TbdyZeminSinifi.Durum);
            sinifSira.Add(Nsinif);
        }
        if (cuMan.HasValue)
        {
            var cu = cuMan.Value;
            var csinif = TbdyZeminSinifi.CuSinifi(cu);
            c.Ekle(dk, D.T("Ortalama Cu (DBYBHY eşiği)", "Average Cu (DBYBHY threshold)"), csinif, "", TbdyZeminSinifi.Durum);
            sinifSira.Add(csinif);
        }

        // OrderByDescending with First keeps the class that TbdyZeminSinifi.Sira ranks highest.
        // For example, if Vs gives C and N gives D, and Sira ranks D above C, the result is D. The
        // list has at least one entry, because the early return has ruled out all three being
        // null.
        var sinifRaw = sinifSira.OrderByDescending(TbdyZeminSinifi.Sira).First();
        // True when the separate measures disagree, for example C from Vs and D from N. This
        // drives the warning further down.
        var birbiriyleUyum = sinifSira.Distinct().Count() > 1;

        if (g.Secim("formul", "iso") == "dogan")
        {
            c.Ekle(dk, D.T("Vz (Doğan ve diğ. 2026)", "Vs (Doğan et al. 2026)"), "D", "", D.T("literatür (resmi olmayan)", "literature (unofficial)"));
            // This option only raises the class: D replaces the result only when Sira ranks D
            // above the current class, and a higher class is kept.
            if (TbdyZeminSinifi.Sira("D") > TbdyZeminSinifi.Sira(sinifRaw)) sinifRaw = "D";
        }
        // This option sets "EB" regardless of the computed class. Because it runs after the
        // "formul" step, it also overrides any D set there.
        if (g.Secim("ru", "iso") == "dogan")
        { c.Ekle(dk, D.T("Vz (Doğan ve diğ. 2026)", "Vs (Doğan et al. 2026)"), "EB", "", D.T("sahil varsayımı", "coastal assumption")); sinifRaw = "EB"; }
        c.Ekle(dk, D.T("Yerel zemin sınıfı (DBYBHY)", "Local site class (DBYBHY)"), sinifRaw, "", TbdyZeminSinifi.Durum);

        if (birbiriyleUyum) c.Uyar(D.T("Ortalama V, N ve Cu ayrı ayrı değerlendirildiğinde farklı sınıflar çıkabilir (aşağıdaki not). Girilen parametrelerin iyileştirilmesi gerekip gerekmediğine Fen Bilgisi Uzmanı karar verir.", "Average V, N and Cu evaluated separately may give different classes (see note below). The responsible expert decides whether the entered parameters need to be improved."));
        if (sinifRaw == "EB") c.Uyar(D.T("Sıvılaşmaya açık (Z3/Z4) sahil zemini varsayılmıştır — detaylı sıvılaşma değerlendirmesi yapın.", "A liquefaction-prone (Z3/Z4) coastal soil has been assumed — perform a detailed liquefaction assessment."));
        // Fires only for EE or EF when the class came from N or Cu without any Vs value.
        if ((sinifRaw == "EE" || sinifRaw == "EF") && (NMan.HasValue || cuMan.HasValue) && !vsMan.HasValue) c.Uyar(D.T("Bu eşiklere göre tek başına E sınıfı geri dönüşsüz bir sonuçtur: proje disiplininde üst sınıf büyüklerle kesin E vermek için Vz ve N³'ün ikisi de DBYBHY eşiklerine ulaşılmalı (ikili doğrulama).", "Class E from these thresholds alone is not conclusive: to assign E definitively, both Vs and N must reach the DBYBHY thresholds (double verification)."));
        // These closing warnings and notes are added on every successful run, whatever class was
        // found.
        c.Uyar(D.T("Değer tablo düzeyindedir — F sınıfı için özel sözleşmeli bir çalışma yapılmadıkça bu aracın bağlayıcı olmayan çıktısını kullanmayın.", "The value is at table level — for class F, do not use this tool's non-binding output unless a dedicated site study has been made."));
        c.Notlar.Add(D.T("Bilgi amaçlı ön değerlendirmedir; kesin zemin sınıfı datamından yola çıkarak proje disiplininde Fen Bilgisi Uzmanı tarafından belirlenir.", "This is an informative preliminary assessment; the final site class is determined by the responsible expert based on the site data."));
        // Set only on this path, so callers can tell a full result from the early return above.
        c.Hesaplandi = true;
        return c;
    }
}
