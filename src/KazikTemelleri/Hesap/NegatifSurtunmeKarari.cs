/*
 * Decides which soil layers along a pile can take part in negative skin friction and, when loading
 * causes are given, builds a settlement-versus-depth profile down the pile. The function Ver first
 * picks the layer at the pile toe and classifies it as hard or not. It then filters every layer
 * top-down into a per-layer decision list. Next it computes a one-dimensional compression for each
 * compressible layer from surface surcharge and water-table drawdown. Finally it accumulates those
 * compressions into the profile. Notes are added at each early exit, so callers must read the
 * flags together with the notes.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Negatif sürtünme kararı: hangi tabakaların negatif sürtünmeye katıldığı ve
/// kazık boyunca oturma profili.
/// </summary>
public static class NegatifSurtunmeKarari
{
    /// <summary>Eşdeğer hafif kazığa devredilebilecek en üst aşırı-konsolidasyon oranı (OCR) sınırı.</summary>
    public const double OcrEsigi = 3.0;

    /// <summary>Bu drenajsız kohezyonun üzerindeki katı-kil/jips tabakası OCR ölçümü yoksa aşırı konsolide sayılır.</summary>
    public const double KatiKilCuKpa = 100.0;

    /// <summary>Kum/çakıl'da "sert-ucu" eşik SPT'si.</summary>
    public const double SertUcSpt = 30.0;

    /// <summary>Kil/silt'te "sert-ucu" eşik drenajsız kayma dayanımı (kPa).</summary>
    public const double SertUcCuKpa = 150.0;

    /// <summary>Yatış (lateral genleşme) tabanlı özgün-oturma→sıkışma dönüşümü için drenajlı Poisson oranı.</summary>
    public const double DrenajliPoisson = 0.3;

    /// <summary>Drenajlı deformasyon modülü E değerini yanal genleşmesi engellenmiş sıkışma için
    /// E<sub>oed</sub>'e dönüştürür: E<sub>oed</sub> = E·(1-ν)/[(1+ν)·(1-2ν)].</summary>
    public static double EOedKpa(double eKpa, double nu = DrenajliPoisson)
    {
        // Applies the oedometric conversion; at nu = 0.3 the factor is 0.7/0.52 ≈ 1.346, so E =
        // 10000 kPa gives about 13462 kPa. When the denominator vanishes (nu near 0.5), E is
        // returned unchanged.
        var payda = (1.0 + nu) * (1.0 - 2.0 * nu);
        return payda > 1e-9 ? eKpa * (1.0 - nu) / payda : eKpa;
    }

    /// <summary>
    /// Heave layers are recognised only by name, matching either spelling case-insensitively.
    /// </summary>
    private static bool YukselmeTabakasiMi(ZeminTabakasi tabaka) =>
        tabaka.Ad.Contains("YÜKSELME", StringComparison.OrdinalIgnoreCase) || tabaka.Ad.Contains("YUKSELME", StringComparison.OrdinalIgnoreCase);

    public static NegatifSurtunmeSonucu Ver(ZeminProfili zemin, KazikTanimi kazik, SuruklemeNedenleri nedenler)
    {
        var s = new NegatifSurtunmeSonucu();
        if (!zemin.Var)
        {
            s.Notlar.Add("Zemin profili girilmedi: kararsız-uç kontrolü yapılamadı.");
            return s;
        }
        if (kazik.BoyM <= 1e-9)
        {
            s.Notlar.Add("Kazık boyu sıfır: kararsız-uç kontrolü atlandı.");
            return s;
        }
        // Probes 1 cm above the pile base elevation so that the layer just above the toe is
        // chosen. If no layer contains that elevation, it falls back to the layer with the lowest
        // top elevation.
        var ucTabaka = zemin.KottakiTabaka(kazik.AltKotM + 1e-2)
                     ?? zemin.Tabakalar.OrderBy(d => d.UstKotM).First();   // fallback: en dipteki tabaka
        s.UcTabakaAdi = ucTabaka.Ad;
        // Rock and gravel are always hard. Sand is hard from SPT 30, and every other class is hard
        // from cu 150 kPa, so clay with cu 160 is hard while sand with SPT 25 is not.
        s.UcSert = ucTabaka.Sinif switch
        {
            ZeminSinifi.Kaya => true,
            ZeminSinifi.Cakil => true,
            ZeminSinifi.Kum => ucTabaka.Spt >= SertUcSpt,
            _ => ucTabaka.CuKpa >= SertUcCuKpa,
        };
        // Sand with no SPT value can never meet the threshold, so a separate note flags it.
        if (ucTabaka.Sinif == ZeminSinifi.Kum && ucTabaka.Spt <= 1e-9)
            s.Notlar.Add(OrtakDil.K("t1799", ucTabaka.Ad, SertUcSpt));
        s.Notlar.Add(s.UcSert
            ? $"Uç zemin: {ucTabaka.Ad} ({ucTabaka.Sinif}) → sert-uç kuyruk VAR; üzerindeki negatif sürtünme hattına ilave, (ilave kayma sınırlanmış) tam eşdeğer-hafif-kazık eşiğine kadar negatif sürtünmeye katılır."
            : $"Uç zemin: {ucTabaka.Ad} ({ucTabaka.Sinif}) → sert-uç kuyruk YOK; üzerindeki negatif sürtünme hattına ilave (ilave kayma sınırlanmış) muadili-hafif-kazık özgün oturma kuyruğunu taşır (indirgeme YOK).");

        // The list is ordered top-down. Sira is the 1-based index into this list, and the
        // compression loop relies on that to find the layer again.
        var tabakalar = zemin.Tabakalar.OrderByDescending(d => d.UstKotM).ToList();
        for (int i = 0; i < tabakalar.Count; i++)
        {
            var t = tabakalar[i];
            var k = new TabakaSuruklemeKarari { Sira = i + 1, Ad = t.Ad, Sinif = t.Sinif, UstKotM = t.UstKotM, AltKotM = t.AltKotM };
            s.Tabakalar.Add(k);

            // The checks run in a fixed order and the first match wins. The order is: below the
            // pile, rock, gravel or non-heave sand, OCR at or above 3, then unmeasured OCR with
            // stiff cu. For example, clay with OCR 0 and cu 120 is excluded, while the same clay
            // with cu 80 is compressible.
            if (t.UstKotM <= kazik.AltKotM + 1e-9) { k.Gerekce = "Kazığın altında: kararsız-uç kriterine tabi değil."; continue; }
            var yukselme = YukselmeTabakasiMi(t);
            if (t.Sinif == ZeminSinifi.Kaya) { k.Gerekce = "Kaya: sıkışan tabaka değil — negatif sürtünme kriterine tabi değil."; continue; }
            if (t.Sinif == ZeminSinifi.Cakil || (t.Sinif == ZeminSinifi.Kum && !yukselme))
            { k.Gerekce = $"{t.Sinif}: sıkışan tabaka değil — negatif sürtünme kriterine tabi değil."; continue; }
            if (t.Ocr >= OcrEsigi - 1e-9) { k.Gerekce = $"OCR {t.Ocr:0.0} ≥ {OcrEsigi} → aşırı konsolide, kazığa devredilemez; özgün (aşırı-konsolide altı) eğri kullanılır."; continue; }
            if (t.Ocr <= 1e-9 && t.CuKpa >= KatiKilCuKpa && !yukselme)
            { k.Gerekce = $"OCR ölçülmemiş (varsayılan 1.0) ve katı-kil/jips (cu {t.CuKpa:0} ≥ {KatiKilCuKpa:0} kPa) → aşırı konsolide kabul edilir (OCR ölçümü gereklilik 2); negatif sürtünme/sıkışma katkısı verilmez."; continue; }

            k.Sikisabilir = true;
            k.Gerekce = yukselme
                ? "Yükselme/şiş tabakasının dökme-sonrası yukarı hareketi sıkışabilirlik değil; kazığı yukarı itmez, sıkışma katkısı verilmez."
                : $"{t.Sinif}"
                  + (t.Ocr > 1e-9 ? $", OCR {t.Ocr:0.0} < {3.0:0}" : ", OCR ölçülmemiş")
                  + (t.CuKpa > 1e-9 ? $", cu {t.CuKpa:0} kPa" : "")
                  + " → sıkışabilir, kazığa (eşdeğer hafif) devredilebilir "
                  + "(ek spesifik-atık-hacim moduna göre kazığın üzerindeki hangi zemin düzeyleri üzerinde toplanacağı kullanıcı kararı)";
        }

        // These are the same decision objects held in s.Tabakalar, so later changes to Gerekce and
        // SikismaM show up in the result.
        var suruklenen = s.Tabakalar.Where(d => d.Sikisabilir).ToList();
        // Without stated causes, only the candidate list is reported, and KararVerildi stays
        // false.
        if (!nedenler.Belirtildi)
        {
            s.Notlar.Add("Sürtünme-kaynaklı sıkışma (SS/düzenlemesiz): kazığın yüzünde cari yük yoktur; devralınabilir tabakalar "
                       + $"({suruklenen.Count} adet: {(suruklenen.Count > 0 ? string.Join(", ", suruklenen.Select(d => $"'{d.Ad}'")) : "YOK")}) "
                       + "alfa=0 (negatif sürtünme menzilinin ortalama-gerilme yaklaşımı) ile çökmedikçe (yurie(a); TS-1114.pdf s.17 'Terim tanımı' satırındaki OCR>3 kuralı; "
                       + "'Terim' = ZeminTabakasi.Ocr değeri) büyüklüğü nedenler sorulmadan ve ilave hareket-bağımlı kayma hesaba katılmadan "
                       + "bilinemez. Detay nedenlerini (YuzeyEkGerilmeKpa, SuSeviyesiDusumuM) verip NegatifSurtunmeNedenHesabi'ndan devam edin.");
            return s;
        }
        s.KararVerildi = true;
        if (suruklenen.Count == 0)
        {
            s.Notlar.Add("Devralınabilir (OCR<3) sıkışan tabaka yok: sürtünme-kaynaklı sıkışma (SS/düzenlemesiz) dışlanır.");
            return s;
        }

        if (!nedenler.NedenVar)
        {
            foreach (var d in suruklenen) d.Gerekce += " Sürtünme dayanağı = ortalama gerilme SIFIRI olduğundan devralınamadı (cari yük yok; detay nedenleri de verilmedi).";
            s.Notlar.Add($"Sürtünme-kaynaklı sıkışmanın tüm dayanakları cari yük yokluğunda devralınamıyor ({suruklenen.Count} tabaka: "
                       + $"{string.Join(", ", suruklenen.Select(d => $"'{d.Ad}'"))}) → küçültülmüş-süren dayanağı YOK.");
            return s;
        }

        // A missing water level becomes negative infinity, so no layer lies below it and drawdown
        // never adds stress.
        var suKotu = double.IsNaN(zemin.SuKotuM) ? double.NegativeInfinity : zemin.SuKotuM;
        var ekGerilme = nedenler.YuzeyEkGerilmeKpa;
        // Multiplying the drawdown in metres by the unit weight of water, 9.807 kN/m³, gives the
        // stress increase in kPa.
        var suDususKpa = nedenler.SuSeviyesiDusumuM * 9.807;
        foreach (var k in s.Tabakalar)
        {
            if (!k.Sikisabilir) continue;
            var t = tabakalar[k.Sira - 1];
            // Clips the layer to the pile span, so only the part alongside the shaft contributes.
            var ustKot = Math.Min(t.UstKotM, kazik.UstKotM);
            var altKot = Math.Max(t.AltKotM, kazik.AltKotM);
            var kalinlik = ustKot - altKot;
            if (kalinlik <= 1e-9) continue;
            var zOrta = 0.5 * (ustKot + altKot);
            var sigmaH = ekGerilme;
            // Drawdown stress is added only when the clipped layer's midpoint lies below the water
            // level.
            if (suDususKpa > 1e-9 && zOrta < suKotu)
                sigmaH += suDususKpa;
            if (sigmaH <= 1e-9) continue;   // gerilme yok → sıkışma yok
            // E is floored at 1000 kPa before conversion. For example, 50 kPa acting over 4 m with
            // Eoed 13462 kPa gives 50·4/13462 ≈ 0.0149 m, about 14.9 mm.
            var eOed = EOedKpa(Math.Max(1000.0, t.EKpa));
            k.SikismaM = sigmaH * kalinlik / eOed;
            k.Negatif = true;
            k.Gerekce += $" Dönüşüm: σ'={sigmaH:0.0} kPa · kalınlık {kalinlik:0.0} m / Eoed {eOed:0} kPa ("
                      + $"1000 taban) = S = {k.SikismaM * 1000.0:0.0} mm.";
        }

        var devralinan = s.Tabakalar.Where(d => d.Negatif).ToList();
        if (devralinan.Count == 0)
        {
            s.Notlar.Add("Düzenlemesiz/SS yüzeyinde cari yük yok: devralınabilir tabakada gerilme yok, sıkışma NARSTUNDUR.");
            return s;
        }
        var yuzeyOturma = devralinan.Sum(d => d.SikismaM);
        s.YuzeyOturmasiM = yuzeyOturma;
        // Depths are measured from the pile head. The head carries the full summed settlement.
        var profil = new List<(double, double)> { (0.0, yuzeyOturma) };   // (kazık boyunca derinlik, oturma)
        var kalan = yuzeyOturma;
        // Walks every layer top-down. At each clipped layer bottom it subtracts that layer's
        // compression and records the remainder, floored at zero. For example, compressions of 10
        // mm and 5 mm give points of 15, 5 and 0 mm. Layers lying entirely above the pile head get
        // a negative depth and are skipped.
        foreach (var d in s.Tabakalar.OrderByDescending(d => d.UstKotM))
        {
            var derinlik = kazik.UstKotM - Math.Max(d.AltKotM, kazik.AltKotM);
            if (derinlik <= 0) continue;
            if (d.Negatif) kalan -= d.SikismaM;
            profil.Add((Math.Min(derinlik, kazik.BoyM), Math.Max(0.0, kalan)));
            if (derinlik >= kazik.BoyM) break;
        }
        // Ensures the profile reaches the full pile length, carrying the last remaining value down
        // to the toe.
        if (profil[^1].Item1 < kazik.BoyM - 1e-9) profil.Add((kazik.BoyM, Math.Max(0.0, kalan)));
        s.OturmaProfili.AddRange(profil.OrderBy(d => d.Item1));
        // A usable profile needs at least two points and a positive settlement at the head.
        s.ProfilUretildi = s.OturmaProfili.Count >= 2 && yuzeyOturma > 1e-9;

        s.Notlar.Add($"Sürtünme-kaynaklı sıkışma ({devralinan.Count} dayanak: {string.Join(", ", devralinan.Select(d => $"'{d.Ad}'"))}; {nedenler.Ozet()}) "
                   + "hesaplandı.");
        s.Notlar.Add($"{yuzeyOturma * 1000.0:0} mm (cari yük yok), "
                   + $"son {Math.Max(0.0, kalan) * 1000.0:0} mm kazığın yüksüz reaksiyon zonunda (delta~0) → {s.OturmaProfili.Count}-noktalı küçültülmüş-süren tarifi kuruldu. Belirsizlik: σ'v teorik (setup) doluluk varsayımında.");
        s.Notlar.Add($"Bu profil düzenlemesiz/SS-yüzeyindeki cari yük kararsızlığından devraldığı gerilmelerle negatif sürtünme kaynaklı sıkışmaya "
                   + "ilave olup, AYRI süren olarak toplanması müşavirin serbest kararıdır (negatif sürtünme ölçütü çerçevesinde).");
        return s;
    }
}
