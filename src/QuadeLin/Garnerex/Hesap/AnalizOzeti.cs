/*
 * Builds the ordered list of summary rows (label, value, status, note) for a report from a
 * finished analysis package and its project model. A failed run yields a single bad-status row and
 * nothing else. Otherwise rows are added in a fixed sequence. Models with support stages report
 * wall loads, flow into the excavation, the smallest per-wall heave safety and the worst stage.
 * Models without stages report the package-level heave check and then either excavation inflow or
 * boundary flows. Optional rows follow for phreatic surface, level programs, settlement, damage
 * categories, warnings, axisymmetric notes and a benchmark comparison.
 */
using System.Globalization;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Hesap;

/// <summary>Çalıştırma sonuçlarından rapora konacak özet anahtar-değer kalemlerini çıkarır.</summary>
public static class AnalizOzeti
{
    /// <summary>Bitmiş bir analiz paketinden özet tablosunu kurar.</summary>
    public static List<OzetKalemi> Kur(GarnerexProjeModeli p, AnalizPaketi a)
    {
        List<OzetKalemi> yapi = new();
        // Returning here means no other row appears for a failed run; the note falls back to "-"
        // when the seepage result has no notes.
        if (!a.Basarili)
        {
            yapi.Add(new OzetKalemi(
                OrtakDil.C("Motor.Dur"), OrtakDil.C("Motor.Basarisiz"),
                OzetDurumu.Kotu, a.Sizma.Notlar.FirstOrDefault() ?? "-"));
            return yapi;
        }
        SizmaSonucu sonuc = a.Sizma;

        // İksa kullanan model: gerçek çıktı başarılı iksa aşamalarının perde yükleri ve kazıya debisidir.
        CultureInfo kul = OrtakDil.Kultur;
        if (a.Iksa.Count > 0)
        {
            // Only the last successful stage supplies loads and flow; if no stage succeeded, these
            // rows are skipped and the heave queries below also find nothing, since they filter on
            // success too.
            IksaAsamaSonucu? son = a.Iksa.LastOrDefault(d => d.Basarili);
            if (son is not null)
            {
                // DefaultIfEmpty(NaN) keeps Max from throwing when the stage has no walls, so the
                // value then prints as NaN.
                double maks = son.Perdeler.Select(d => d.EnBuyukNetKpa).DefaultIfEmpty(double.NaN).Max();
                double hydMaks = son.Perdeler.Select(d => d.EnBuyukNetHidrostatikKpa).DefaultIfEmpty(double.NaN).Max();
                yapi.Add(new OzetKalemi(OrtakDil.C("Motor.SezyuMomentiEb"), $"{maks:F3} kPa",
                    OzetDurumu.Bilgi, OrtakDil.K("Motor.EnBuyukSuYukuKpa", hydMaks)));
                // With a NaN excavation length the flow stays per metre in scientific format;
                // otherwise it is scaled to the whole length in litres, e.g. q = 2E-5 m³/s/m and L
                // = 40 m give 2E-5 × 40 × 1000 = 0.8 L/s.
                double q = son.KaziyaDebiM3sM, L = p.KaziUzunluguM;
                yapi.Add(new OzetKalemi(OrtakDil.C("Motor.KaziyaDebi"),
                    double.IsNaN(L) ? q.ToString("0.###E+0", kul) + " m³/s/m"
                        : $"{q * L * 1000:0.##} L/s",
                    OzetDurumu.Bilgi, double.IsNaN(L) ? OrtakDil.C("Motor.KaziUzunlugu6y")
                        : OrtakDil.K("Motor.KaziUzunlugu3y", q.ToString("0.###E+0", kul), L)));
            }
            // Kabarma: başarılı aşamaların perde hidrolik sonuçları arasında en küçük Terzaghi güvenliği.
            if (a.Iksa.Where(d => d.Basarili).SelectMany(d => d.Hyd.Select(h => (Asama: d.Asama.Ad, Hyd: h)))
                    .Where(z => z.Hyd.Hesaplandi && !double.IsNaN(z.Hyd.FsTerzaghi))
                    .OrderBy(z => z.Hyd.FsTerzaghi).FirstOrDefault() is var hz && hz.Hyd is not null)
            {
                // The pattern "is var hz" always matches, so the null check on hz.Hyd is what
                // tells whether any computed, non-NaN wall result existed; this comparison then
                // picks which pass rule and value text apply.
                bool dn = p.Kesit.Ayarlar.KabarmaOlcutu == uj.wa.DN();
                // Under one criterion a ratio of at most 1 passes; otherwise FsTerzaghi must reach
                // the required safety, e.g. 1.42 against 1.5 gives a bad status.
                bool hk = dn ? hz.Hyd.Oran <= 1 : hz.Hyd.FsTerzaghi >= p.Kesit.Ayarlar.IstenenKabarmaGuvenligi;
                yapi.Add(new OzetKalemi(OrtakDil.C("Motor.Kabarma"),
                    dn ? OrtakDil.K("Motor.RizaSuyuMuO", hz.Hyd.Oran)
                       : $"SFSafe = {hz.Hyd.FsTerzaghi:0.000}",
                    hk ? OzetDurumu.Iyi : OzetDurumu.Kotu,
                    $"{hz.Asama}{OrtakDil.A()}{hz.Hyd.Perde}"));
            }
            // En kötü aşama: hesaplanmış kabarma güvenliği en küçük olan başarılı aşama.
            IksaAsamaSonucu? boyun = a.Iksa.Where(d => d.Basarili && d.Kabarma.Hesaplandi
                    && !double.IsNaN(d.Kabarma.Guvenlik))
                .OrderBy(d => d.Kabarma.Guvenlik).FirstOrDefault();
            // Stages whose heave was not computed or is NaN are excluded, so this row is absent
            // when none qualifies; the note carries the stage name and its exit gradient.
            if (boyun is not null)
            {
                yapi.Add(new OzetKalemi(OrtakDil.C("Motor.DurganBoyun"), $"SFSafe = {boyun.Kabarma.Guvenlik:0.000}",
                    boyun.Kabarma.Guvenlik >= boyun.Kabarma.Istenen ? OzetDurumu.Iyi : OzetDurumu.Kotu,
                    $"{boyun.Asama.Ad}{OrtakDil.A()}{boyun.Kabarma.CikisEgimi:0.###}"));
            }
        }
        else if (a.Kabarma.Hesaplandi)
        {
            // A NaN safety is shown as an undetermined text with Bilgi status instead of being
            // compared, since any comparison with NaN is false and would mark it bad.
            double fsK = a.Kabarma.Guvenlik;
            yapi.Add(new OzetKalemi(
                OrtakDil.C("Motor.Kabarma"),
                double.IsNaN(fsK) ? OrtakDil.C("Motor.BelirsizKabarma") : $"SFSafe = {fsK:0.000}",
                double.IsNaN(fsK) ? OzetDurumu.Bilgi : (fsK >= a.Kabarma.Istenen ? OzetDurumu.Iyi : OzetDurumu.Kotu),
                a.Kabarma.Hukum));
        }

        // Sızma (yalnız iksa kullanılmayan modelde): kazıya gelen debi ya da sınır debileri
        // (giriş toplamı ve kenardan çıkan).
        if (a.Iksa.Count == 0)
        {
            // A positive flow into the excavation takes precedence; boundary flows are summed only
            // when it is zero or negative.
            double iksaDebi = IksaAnalizi.KaziyaDebi(sonuc);
            if (iksaDebi > 0)
            {
                yapi.Add(new OzetKalemi(OrtakDil.C("Motor.KaziyaDebi"), iksaDebi.ToString("0.###E+0", kul) + " m³/s/m",
                    OzetDurumu.Bilgi, $"{iksaDebi * 1000:0.###} L/s/m"));
            }
            else
            {
                // Positive boundary flows add up to the inflow total and negative ones are negated
                // into the edge outflow, e.g. +3E-6, +1E-6 and -2E-6 give toplam 4E-6 and kenar
                // 2E-6; the edge figure is shown only when a.Zaman is set.
                double toplam = sonuc.SinirDebileri.Where(x => x.Item2 > 0).Sum(x => x.Item2);
                double kenar = -sonuc.SinirDebileri.Where(x => x.Item2 < 0).Sum(x => x.Item2);
                yapi.Add(a.Zaman is null
                    ? new OzetKalemi(OrtakDil.C("Motor.SizmaDebisi"), toplam.ToString("0.###E+0", kul) + " m³/s/m",
                        OzetDurumu.Bilgi, "-")
                    : new OzetKalemi(OrtakDil.C("Motor.KuyuDebisi"), OrtakDil.K("Motor.KuyuKenar", toplam.ToString("0.#####E+0", kul), kenar.ToString("0.#####E+0", kul)),
                        OzetDurumu.Bilgi, OrtakDil.C("Motor.TransientTSutandanSonra")));
            }
        }

        // Serbest yüzey yalnız şev işlerinde raporlanır.
        if (p.IsTipi == IsTipi.Renvefen && (a.Cikti?.Alan?.Freatik.Count ?? 0) > 0)
        {
            // The null-forgiving operators rely on the condition above, which has already proved
            // that Cikti, Alan and a non-empty Freatik exist.
            yapi.Add(new OzetKalemi(OrtakDil.C("Motor.FreatikYuzey"), OrtakDil.K("Motor.SegmentVar", a.Cikti!.Alan!.Freatik.Count), OzetDurumu.Bilgi, OrtakDil.C("Motor.YolTabanSeviyesiUzerin")));
        }
        // Needs both defined level programs and a time result; the value reports how many moments
        // were considered.
        if (p.Kesit.SeviyeProgramlari.Count > 0 && a.Zaman is not null)
        {
            yapi.Add(new OzetKalemi(OrtakDil.C("Motor.Programli"), OrtakDil.K("Motor.AnDikkate", a.Anlar.Count), OzetDurumu.Bilgi, OrtakDil.C("Motor.DegisenSeviyelerP")));
        }
        if (a.Oturma?.Basarili == true)
        {
            // A missing maximum station reports NaN as the position.
            yapi.Add(new OzetKalemi(OrtakDil.C("Motor.OturmaU"), $"{a.Oturma.EnBuyukMm:F3} mm",
                OzetDurumu.Bilgi, OrtakDil.K("Motor.DonmeYeriXAtMetre", a.Oturma.EnBuyukIstasyon?.X ?? double.NaN)));
        }
        foreach (HasarSonucu h in a.Hasarlar.Where(d => d.Hesaplandi))
        {
            // A negative category has no category, so its verdict text is shown with Bilgi status;
            // 0–1 is good, 2 a warning and 3 or more bad.
            yapi.Add(new OzetKalemi(h.Ad, h.Kategori >= 0 ? OrtakDil.K("Motor.BjerrumKategoriDir", h.Kategori) : h.BjerrumHukmu,
                h.Kategori < 0 ? OzetDurumu.Bilgi : h.Kategori <= 1 ? OzetDurumu.Iyi : h.Kategori == 2 ? OzetDurumu.Uyari : OzetDurumu.Kotu,
                OrtakDil.K("Motor.HasarBjerrumKategori", h.EnBuyukOturmaMm, h.KategoriAdi)));
        }
        // Warnings are counted only by these exact prefixes with ordinal comparison, so other
        // capitalisation or a missing trailing space is not counted.
        int notSay = a.Notlar.Count(d => d.StartsWith("Uyarı: ", StringComparison.Ordinal) || d.StartsWith("Warning: ", StringComparison.Ordinal));
        if (notSay > 0)
        {
            yapi.Add(new OzetKalemi(OrtakDil.C("Motor.KnntMotorUyarilari"), OrtakDil.K("Motor.UyariDir", notSay),
                OzetDurumu.Uyari, OrtakDil.C("Motor.DagilimIcinAcKantarFilt")));
        }
        // A single warning row is added if the marker text occurs in the main seepage notes or in
        // any stage's seepage notes.
        if (sonuc.Notlar.Any(d => d.Contains(OrtakDil.C("Motor.EksenElemaniIcerikIcin"))) || a.Iksa.Any(d => d.Sizma.Notlar.Any(n => n.Contains(OrtakDil.C("Motor.EksenElemaniIcerikIcin")))))
        {
            yapi.Add(new OzetKalemi(OrtakDil.C("Motor.AxisymmetricEngine"), OrtakDil.C("Motor.AyriQuasi3dMotorUzerinden"),
                OzetDurumu.Uyari, OrtakDil.C("Motor.ModelUzunluguDebiBuGorunumde")));
        }
        // Beklenen debiyle kıyas: fark kabul sınırını aşarsa uyarı verilir.
        BenchmarkBilgisi? bn = p.Benchmark;
        // Requiring a positive, non-NaN expected flow keeps the division below finite.
        if (bn is not null && !double.IsNaN(bn.BeklenenDebiM3sM) && bn.BeklenenDebiM3sM > 0)
        {
            // Percent difference from the expected total inflow, e.g. 1.1E-5 against 1.0E-5 gives
            // +10 %, which is good only when KabulFarki, a fraction, is at least 0.10.
            double fark = (sonuc.ToplamGirisDebisi / bn.BeklenenDebiM3sM - 1) * 100;
            yapi.Add(new OzetKalemi(OrtakDil.C("Motor.DebiTunelFarki"), $"{fark:0.#} %",
                Math.Abs(fark) <= bn.KabulFarki * 100 ? OzetDurumu.Iyi : OzetDurumu.Uyari, bn.Ad));
        }
        return yapi;
    }
}

/// <summary>Analizin kabarma sonucu.</summary>
public sealed class KabarmaSonucu
{
    /// <summary>Kabarma hesaplandıysa true.</summary>
    public bool Hesaplandi { get; set; }
    /// <summary>Çıkış eğimi (m/m); hesaplanmadıysa NaN.</summary>
    public double CikisEgimi { get; set; } = double.NaN;
    /// <summary>Kritik eğim; hesaplanmadıysa NaN.</summary>
    public double KritikEgim { get; set; } = double.NaN;
    /// <summary>Kabarma güvenliği; NaN = hesaplanmadı.</summary>
    public double Guvenlik { get; set; } = double.NaN;
    /// <summary>İstenen güvenlik.</summary>
    public double Istenen { get; set; } = 1.5;
    /// <summary>Hüküm metni.</summary>
    public string Hukum { get; set; } = "-";
    /// <summary>Rapordaki kabarma satırı metni.</summary>
    public string Satir { get; set; } = "-";
}

/// <summary>Bir zaman/seviye anındaki sonuç (programlı analiz).</summary>
public sealed class AnalizAni
{
    /// <summary>
    /// NaN by default, meaning no time has been set for this moment.
    /// </summary>
    public double ZamanGun { get; set; } = double.NaN;
    /// <summary>
    /// Starts as an empty instance, so the seepage result is not null unless replaced.
    /// </summary>
    public SizmaSonucu Sizma { get; set; } = new();
    /// <summary>Bu andaki oturma sonucu.</summary>
    public OturmaSonucu? Oturma { get; set; }
    /// <summary>Oturmadan türetilen hasar özetleri.</summary>
    public List<HasarSonucu> Hasarlar { get; set; } = new();
}
