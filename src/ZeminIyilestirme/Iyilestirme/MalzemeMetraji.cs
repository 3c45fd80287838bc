using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;
namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Yönteme göre malzeme ihtiyacı hesabı:
/// - JG: kolon hacmi × dozaj (kg/m3) × serbet sarfiyat katsayısı → çimento (ton); su = çimento × su/çimento oranı;
///   serbet hacmi = çimento / çimento yoğunluğu + su.
/// - DSM: fireli hacim × dozaj → çimento; su ve serbet JG ile aynı şekilde.
/// - TK: kolon hacmi × malzeme sarfiyat katsayısı → gevşek çakıl; × yığın yoğunluğu → çakıl (ton).
///   Islak yer değiştirmede su = imalat boyu × su sarfiyatı.
/// - EJ: sahadan birincil alım girildiyse (`EnjeksiyonParametreleri.BirincilAlimLtM > 0`), kademe boyu × alım lt/m;
///   ikincil ve üçüncül kademeler azalma katsayısı ile (k, k²) azaltılır.
///   Girilmediyse hedef hacim = alan × tabaka kalınlığı × boşluk oranı × doldurma verimi, kademelere 50/30/20 paylaştırılır.
///   Çimento, serbet hacmi ve su/çimento oranından bulunur.
/// </summary>
public sealed class MalzemeSonucu
{
    public bool Hesaplandi { get; set; }
    public double KolonHacmiM3 { get; set; }
    public double FireliHacimM3 { get; set; }
    public double CimentoTon { get; set; }
    public double SuM3 { get; set; }
    public double SerbetM3 { get; set; }
    public double CakilGevsekM3 { get; set; }
    public double CakilTon { get; set; }

    /// <summary>Enjeksiyon için kademe kademe serbet hacmi (m3).</summary>
    public double[] KademeSerbetM3 { get; } = new double[3];

    /// <summary>Sahadan alım girişi (lt/m) mi kullanıldı, yoksa alan × kalınlık × boşluk × doldurma öngörüsü mü?</summary>
    public bool SahadanKalibre { get; set; }

    public List<string> Notlar { get; } = new();
}

public static class MalzemeMetraji
{
    public static MalzemeSonucu Hesapla(ProjeModeli p)
    {
        var s = new MalzemeSonucu();
        if (p.Kolonlar.Count == 0) { s.Notlar.Add(rn.sz.lA()); return s; }
        s.KolonHacmiM3 = p.ToplamHacimM3;
        // The waste factor is a percentage; for example, 5 gives 1.05. Only the DSM branch applies
        // it to the volume.
        double fire = 1 + p.Ayarlar.FireYuzdesi / 100.0;
        s.FireliHacimM3 = s.KolonHacmiM3 * fire;

        switch (p.Yontem)
        {
            case IyilestirmeYontemi.JetGrout:
            {
                var j = p.Jet;
                // Jet grout works on the column volume without waste, and the consumption factor
                // is floored at 1. Example: 100 m3 × 350 kg/m3 / 1000 × 1.2 = 42 t.
                s.CimentoTon = s.KolonHacmiM3 * j.CimentoDozajiKgM3 / 1000.0
                               * Math.Max(1.0, j.SerbetSarfiyatKatsayisi);
                s.SuM3 = s.CimentoTon * j.SuCimentoOrani;
                // Cement density is floored at 0.1 to avoid division by zero. Slurry = cement
                // solid volume + water; 42 t / 3.1 + 42 m3 (w/c 1.0) ≈ 55.5 m3.
                s.SerbetM3 = s.CimentoTon / Math.Max(0.1, j.CimentoYogunluguTonM3) + s.SuM3;
                s.Notlar.Add(OrtakDil.K(rn.sz.lf(), new object[] { s.KolonHacmiM3, j.CimentoDozajiKgM3, j.SerbetSarfiyatKatsayisi, s.CimentoTon, j.SuCimentoOrani, j.CimentoYogunluguTonM3 }));
                s.Hesaplandi = true; break;
            }
            case IyilestirmeYontemi.Dsm:
            {
                var dp = p.Dsm;
                s.CimentoTon = s.FireliHacimM3 * dp.CimentoDozajiKgM3 / 1000.0;
                s.SuM3 = s.CimentoTon * dp.SuCimentoOrani;
                s.SerbetM3 = s.CimentoTon / Math.Max(0.1, dp.CimentoYogunluguTonM3) + s.SuM3;
                s.Notlar.Add(OrtakDil.K(rn.sz.lG(), new object[] { s.FireliHacimM3, dp.CimentoDozajiKgM3, s.CimentoTon }));
                s.Hesaplandi = true; break;
            }
            case IyilestirmeYontemi.TasKolon:
            {
                var tp = p.TasKolon;
                // The factor is floored at 1, so the loose gravel volume is never below the column
                // volume.
                s.CakilGevsekM3 = s.KolonHacmiM3 * Math.Max(1.0, tp.MalzemeSarfiyatKatsayisi);
                s.CakilTon = s.CakilGevsekM3 * tp.CakilYiginTonM3;
                if (tp.Yontem == TasKolonYontemi.IslakYerDegistirme)
                {
                    // Only wet displacement uses water; in other stone-column methods SuM3 stays
                    // 0.
                    s.SuM3 = p.ToplamImalatBoyuM * tp.SuSarfiyatiM3M;
                }
                s.Notlar.Add(OrtakDil.K(rn.sz.lg(), new object[] { s.KolonHacmiM3, tp.MalzemeSarfiyatKatsayisi, s.CakilGevsekM3, s.CakilTon, OrtakDil.C(tp.MalzemeSinifi) }));
                s.Hesaplandi = true; break;
            }
            case IyilestirmeYontemi.Enjeksiyon:
            {
                var ep = p.Enjeksiyon;
                // Kademe boyları (1, 2, 3); kademesi 0 olan kolonlar birincil kademeye eklenir.
                double KademeBoyu(int kademe) => p.Kolonlar.Where(b => b.Kademe == kademe).Sum(b => b.BoyM);
                double[] siparis = { KademeBoyu(1), KademeBoyu(2), KademeBoyu(3) };
                // Columns with stage 0 count as primary. Columns with any stage other than 0 to 3
                // are left out of every stage.
                siparis[0] += p.Kolonlar.Where(b => b.Kademe == 0).Sum(b => b.BoyM);

                if (ep.BirincilAlimLtM > 1e-9)
                {
                    s.SahadanKalibre = true;
                    // k is held to [0.05, 1]. Example: 20 lt/m, k 0.6 and 100 m per stage give
                    // 2.0, 1.2 and 0.72 m3.
                    double k = Math.Clamp(ep.KademeAzalmaKatsayisi, 0.05, 1.0);
                    s.KademeSerbetM3[0] = ep.BirincilAlimLtM / 1000.0 * siparis[0];
                    s.KademeSerbetM3[1] = ep.BirincilAlimLtM / 1000.0 * k * siparis[1];
                    s.KademeSerbetM3[2] = ep.BirincilAlimLtM / 1000.0 * k * k * siparis[2];
                    s.Notlar.Add(OrtakDil.K(rn.sz.lH(), new object[] { p.Enjeksiyon.BirincilAlimLtM, k, k * k }));
                }
                else
                {
                    var alt = p.Kurallar.FirstOrDefault(b => b.Yontem == IyilestirmeYontemi.Enjeksiyon);
                    // Thickness comes from the first grouting rule. With no such rule, it is 0 and
                    // the target volume is 0.
                    double tabakaKalinliki = alt == null ? 0 : Math.Max(0, alt.UstKotM - alt.AltKotM);
                    double hedefM3 = p.Alan.AlanM2 * tabakaKalinliki * ep.BoslukOrani * ep.DoldurmaVerimi;
                    double[] pay = { 0.5, 0.3, 0.2 };
                    // Stages with no length get no share. The remainder then goes to the primary
                    // stage, even if that stage has no length. Example: target 100 with stage 3
                    // empty gives 50 + 20 = 70, 30 and 0.
                    for (int i = 0; i < 3; i++) s.KademeSerbetM3[i] = siparis[i] > 1e-9 ? hedefM3 * pay[i] : 0;
                    double kalan = hedefM3 - s.KademeSerbetM3.Sum();
                    if (kalan > 1e-9) s.KademeSerbetM3[0] += kalan;
                    s.Notlar.Add(OrtakDil.K(rn.sz.lh(), new object[] { p.Alan.AlanM2, tabakaKalinliki, ep.BoslukOrani, ep.DoldurmaVerimi, hedefM3 }));
                }
                s.SerbetM3 = s.KademeSerbetM3.Sum();
                // 1 m3 serbetteki çimento (ton) = 1 / (1 / çimento yoğunluğu + su/çimento oranı)
                double afuerYogunluk = 1.0 / (1.0 / Math.Max(0.1, ep.CimentoYogunluguTonM3) + ep.SuCimentoOrani);
                s.CimentoTon = s.SerbetM3 * afuerYogunluk;
                s.SuM3 = s.CimentoTon * ep.SuCimentoOrani;
                s.Notlar.Add(OrtakDil.K(rn.sz.lI(), new object[] { s.SerbetM3, s.KademeSerbetM3[0], s.KademeSerbetM3[1], s.KademeSerbetM3[2], s.CimentoTon, ep.SuCimentoOrani }));
                s.Hesaplandi = true; break;
            }
            // For any other method, only a note is added and Hesaplandi stays false.
            default: s.Notlar.Add(rn.sz.li()); break;
        }
        return s;
    }
}
