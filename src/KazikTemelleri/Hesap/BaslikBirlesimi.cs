using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Basliksiz kazik–radye birlesimi ve zimbalama denetimi. [SY Böl.9.5; Gerekçe §12]
///
/// SY kazik–kaynak birlesim noktasinda radyedeki zimbalama analizini ister. Asagidaki basitlestirilmis
/// ama bilgilendirici denetim uygulanir:
///   • Kritik kesit: kazik ekseninden d/2 mesafede, aynı merkezli silindirik yüzey.
///   • Çevre: u = π (Dk + d).
///   • Kesme dayanimi (basitlestirilmis, TS EN'deki Vaka 1 ifadesinden ansatz): VRd,c = CRd·u·d.
///     CRd = 0.35·√fck/γc. fck Tablo 3.1'den alinir.
///   • d: radye'nin faydali yüksekligi = radye kalinligi − paspayi − Ø/2.
///
/// Denetlenecek ana kosullar:
///   (i)  NEd = N (kazikin temele ilettigi en kötü nihai N) < VRd,c (zimbalama dayanimi)
///   (ii) ankraj boyu + paspayi ≤ t_radye  (ankraj boyu radye kalinligindan kalmasin)
/// </summary>
public static class BaslikBirlesimi
{
    /// <param name="radyeKalinlikM">t; pozitif olmali.</param>
    /// <param name="radyeBetonSinifi">C25/C30 vb.</param>
    /// <param name="nKazikKn">Temele giden kazik eksenel basinci (en kötü nihai N). Kn.</param>
    /// <param name="cekmeKn">C maks çekme (negatif). 0 eger eksenel çekme yoksa.</param>
    /// <param name="paspayiCm">Radye donati paspayi (5 cm da kullanılabilir).</param>
    /// <param name="radyeDonatiCapMm">Üst donati çapi (ankraj boyu tespiti icin).</param>
    /// <param name="ankraj">Kanca/başlık/düz bar tipi; düz bar varsayilan.</param>
    /// <param name="kancaCarpani">Kanca kullanılırsa azaltma katsayisi. SY Böl. 9.6.</param>
    /// <param name="baslikliCarpani">Başlık destekli kabul: kanca yerine kullanılır.</param>
    public static BirlesimSonucu Denetle(KazikTanimi kazik, double radyeKalinlikM, string radyeBetonSinifi,
                                         double nKazikKn, double cekmeKn = 0,
                                         double paspayiCm = 5, double radyeDonatiCapMm = 20,
                                         AnkrajCozumu ankraj = AnkrajCozumu.Duz,
                                         double kancaCarpani = 0.7, double baslikliCarpani = 0.6)
    {
        var k = new BirlesimSonucu();
        // An early return leaves Hesaplandi false, so callers can tell a rejected input from a
        // finished check.
        if (kazik.CapM <= 1e-9) { k.Notlar.Add(""); return k; }
        if (radyeKalinlikM <= 0.05) { k.Notlar.Add(OrtakDil.K("")); return k; }
        if (!Beton.Siniflar.Contains(radyeBetonSinifi)) { k.Notlar.Add($"{radyeBetonSinifi}{string.Join("", Beton.Siniflar)}"); return k; }
        double fck = Beton.FckMpa(radyeBetonSinifi);
        // CRd in MPa with γc = 1.5. For example, fck = 30 gives 0.35·√30/1.5 ≈ 1.278 MPa.
        double crd = 0.35 * Math.Sqrt(fck) / 1.5;
        // Cover is in cm and bar diameter in mm; dividing the diameter by 2000 gives half the bar
        // in metres. For example, t = 1.00, cover 5 and Ø20 give d = 1.00 − 0.05 − 0.01 = 0.94 m.
        double d = radyeKalinlikM - paspayiCm / 100.0 - radyeDonatiCapMm / 2000.0;
        if (d <= 0.05) { k.Notlar.Add(OrtakDil.K("", d)); return k; }

        k.FaydaliYukseklikM = d;
        k.KritikCevreM = Math.PI * (kazik.CapM + d);
        // The factor 1000 turns MPa into kN/m², so the result is in kN. For example, Dk = 0.8 and
        // d = 0.94 give u ≈ 5.466 m and VRd,c ≈ 1278·5.466·0.94 ≈ 6566 kN.
        k.ZimbalamaDayanimiKn = crd * 1000.0 * k.KritikCevreM * d;
        // The absolute value makes the ratio independent of the sign convention of the axial
        // force.
        k.ZimbalamaOrani = k.ZimbalamaDayanimiKn > 1e-9 ? Math.Abs(nKazikKn) / k.ZimbalamaDayanimiKn : double.PositiveInfinity;

        string sinif    = kazik.Donati.Var ? kazik.Donati.CelikSinifi : "";
        double fyd      = sinif == "" || sinif?.Contains("500") == true ? 500.0 / 1.15 : 420.0 / 1.15;
        double cubukCapi = kazik.Donati.Var ? kazik.Donati.CubukCapiMm : 0;
        if (cubukCapi > 1e-9)
        {
            // For example, Ø25, fyd ≈ 365.2 and CRd ≈ 1.278 give 0.025·285.8·0.12 ≈ 0.857 m; 20Ø =
            // 0.50 m is the lower bound.
            double dtl0 = (cubukCapi / 1000.0) * (fyd / crd) * 0.12;
            double etkn = 20.0 * cubukCapi / 1000.0;
            k.DuzAnkrajBoyuM = Math.Max(dtl0, etkn);
            k.AnkrajTipi = ankraj;
            // User factors are clamped: 0.4–1.0 for hooks and 0.3–1.0 for headed bars. Every other
            // type, including RadyeKalinlastir, keeps 1.0.
            k.AnkrajCarpani = ankraj switch
            {
                AnkrajCozumu.Kanca90 or AnkrajCozumu.Kanca180 => Math.Clamp(kancaCarpani, 0.4, 1.0),
                AnkrajCozumu.BaslikliBar                      => Math.Clamp(baslikliCarpani, 0.3, 1.0),
                _                                                 => 1.0
            };
            // The reduced length never drops below 20Ø. For example, 0.857·0.6 ≈ 0.514 m still
            // governs over 0.50 m.
            k.AnkrajBoyuM = Math.Max(etkn, k.DuzAnkrajBoyuM * k.AnkrajCarpani);
            k.GerekenKalinlikM = k.AnkrajBoyuM + paspayiCm / 100.0;
            // The 1e-9 tolerance lets an exact equality pass.
            k.AnkrajSagliyor = radyeKalinlikM >= k.GerekenKalinlikM - 1e-9;
        }

        k.Notlar.Add(OrtakDil.K("", radyeKalinlikM, radyeBetonSinifi, fck, crd, paspayiCm, radyeDonatiCapMm, d));
        k.Notlar.Add(OrtakDil.K("", k.KritikCevreM, k.ZimbalamaDayanimiKn));
        k.Notlar.Add($"{Math.Abs(nKazikKn):F0} {k.ZimbalamaDayanimiKn:F0} {k.ZimbalamaOrani:P1}" + (k.ZimbalamaSagliyor ? "" : ""));
        k.Notlar.Add(OrtakDil.K(""));

        if (cubukCapi > 1e-9)
        {
            // This is the bond-based length before the 20Ø floor, shown alongside the floor so
            // both appear in the note.
            k.Notlar.Add(OrtakDil.K("", cubukCapi, sinif, fyd, DuzAnkrajBoyu(cubukCapi, fyd, crd), 20.0 * cubukCapi / 1000.0, k.AnkrajBoyuM));
            string tipIsim = k.AnkrajTipi switch
            {
                AnkrajCozumu.Kanca90   => "",
                AnkrajCozumu.Kanca180  => "",
                AnkrajCozumu.BaslikliBar => "",
                AnkrajCozumu.RadyeKalinlastir => "",
                _                            => ""
            };
            // The tolerance treats a factor that is 1 up to rounding as no reduction.
            if (k.AnkrajCarpani < 0.999999999)
                k.Notlar.Add(OrtakDil.K("", tipIsim, k.AnkrajCarpani, k.DuzAnkrajBoyuM, k.AnkrajCarpani, k.DuzAnkrajBoyuM * k.AnkrajCarpani, 20.0 * cubukCapi / 1000.0, k.AnkrajBoyuM));
            else
                k.Notlar.Add(OrtakDil.K("", tipIsim));
            k.Notlar.Add($"{k.GerekenKalinlikM:F3} {radyeKalinlikM:F2} m" + (k.AnkrajSagliyor ? "" : ""));

            // Tension only adds a note; it enters neither the punching nor the anchorage check.
            if (Math.Abs(cekmeKn) > 1e-9)
            {
                k.Notlar.Add(OrtakDil.K("", Math.Abs(cekmeKn)));
            }
        }
        else
        {
            k.Notlar.Add(OrtakDil.K(""));
        }

        if (!KazikTipiAdlari.TemeleBaglanir(kazik.Tip))
            k.Notlar.Add(OrtakDil.K(""));
        k.Notlar.Add(OrtakDil.K(""));
        k.Hesaplandi = true;
        return k;
    }

    private static double DuzAnkrajBoyu(double cubukCapiMm, double fyd, double crd)
        => 0.12 * (fyd / crd) * cubukCapiMm / 1000.0;
}
