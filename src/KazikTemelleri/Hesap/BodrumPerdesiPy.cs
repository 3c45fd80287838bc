using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;
namespace KazikTemelleri.Hesap;

using QuadeLin.Ortak;
using KazikTemelleri.Domain;

/// <summary>
/// Bodrum perdesi çevresinin birim yüzeyine etkiyen toprak itkisi (PY, kN/m²).
///   Pp,ef = Kp·σ′v,ef + 2·c·√Kp   (Kp = tan²(45 + φ′/2))
/// </summary>
public static class BodrumPerdesiPy
{
    public static double Kp(double fiDerece)
    {
        // φ′ is clamped to 0–50° before Kp is formed, so φ′ = 0 gives Kp = 1. Example: φ′ = 30°
        // gives tan²(60°) = 3.0.
        double a = Math.Clamp(fiDerece, 0, 50) * Math.PI / 180.0;
        return Math.Pow(Math.Tan(Math.PI / 4.0 + a / 2.0), 2.0);
    }

    public static double PasifKpa(ZeminTabakasi t, double svEfKpa)
    {
        // Undrained layers use φ = 0 with c = Cu, so pressure = σ′v + 2·Cu. Drained layers carry
        // no cohesion term.
        double phi = t.Durum == GerilmeDurumu.Drenajsiz ? 0 : t.SurtunmeAcisiDerece;
        double c = t.Durum == GerilmeDurumu.Drenajsiz ? t.CuKpa : 0;
        double Kp = KazikTemelleri.Hesap.BodrumPerdesiPy.Kp(phi);
        // Negative effective stress counts as zero, so only the cohesion part can remain.
        return Kp * Math.Max(0, svEfKpa) + 2.0 * c * Math.Sqrt(Kp);
    }

    public static double DeltaMaksM(ZeminSinifi sinif, double duvarYuksekligiM)
        => (sinif is ZeminSinifi.KumCokSiki or ZeminSinifi.Cakil ? 0.01 : 0.05) * duvarYuksekligiM;

    /// <summary>Perdenin deltaM yatay deplasmanında oluşan yatay toprak itkisi (kN/m²).</summary>
    public static double P(ZeminTabakasi t, double svEfKpa, double duvarYuksekligiM, double deltaM)
    {
        if (deltaM <= 0)
        {
            return 0;
        }

        double pasifKpa = PasifKpa(t, svEfKpa);
        double deltaMaks = DeltaMaksM(t.Sinif, duvarYuksekligiM);
        // Pressure rises linearly up to δmaks, then stays at full passive. Example: 4 m clay wall
        // gives δmaks = 0.20 m, so δ = 0.05 m mobilises 25%.
        return deltaM >= deltaMaks ? pasifKpa : pasifKpa * deltaM / deltaMaks;
    }

    /// <summary>
    /// Perde boyunca profil ve PY toprak reaksiyon bileşkesi.
    /// </summary>
    public static PerdeSonucu Profil(ZeminProfili zemin, double perdeUstKotM, double perdeAltKotM, double deltaM = 0)
    {
        var r = new PerdeSonucu();
        if (!zemin.Var)
        {
            r.Notlar.Add("Bodrum perdesi için önceliğe bakan bir zemin profili yok; PY hesap edilemedi.");
            return r;
        }

        double forsal = perdeUstKotM - perdeAltKotM;
        if (forsal <= 0.05)
        {
            r.Notlar.Add(OrtakDil.K("Perde forசal yüksekliği 10 cm ya da daha küçük; PY profili hesaplanmadı."));
            return r;
        }

        r.DuvarYuksekligiM = forsal;
        // Strips are about 10 cm high, and there is at least one. Example: 3.04 m gives n = 30 and
        // a step of 0.1013 m.
        int n = Math.Max(1, (int)Math.Round(forsal / 0.1));
        double adim = forsal / n;
        double bileske = 0, sinir = 0, moment = 0;
        // Zero or negative movement means every strip takes its own δmaks, which gives full
        // passive.
        bool serbes = deltaM <= 1e-9;
        for (int i = 0; i < n; i++)
        {
            double z = perdeUstKotM - (i + 0.5) * adim;
            var t = zemin.KottakiTabaka(z);
            // A strip with no layer at its level adds nothing, but it still counts in n.
            if (t is null)
            {
                continue;
            }

            double sv = zemin.EfektifGerilmeKpa(z);
            double deltaMaks = DeltaMaksM(t.Sinif, forsal);
            double deltaUygun = serbes ? deltaMaks : deltaM;
            double pyAltSinir = PasifKpa(t, sv);
            double pyOrig = P(t, sv, forsal, deltaUygun);
            bileske += pyOrig * adim;
            sinir += pyAltSinir * adim;
            // The moment is taken about the wall bottom, so KolM is the height of the resultant
            // above it.
            moment += pyOrig * adim * (z - perdeAltKotM);
            // Only every (n/12)-th strip and the last one become table rows, about 12–13 in all.
            if (i % Math.Max(1, n / 12) == 0 || i == n - 1)
            {
                r.Satirlar.Add(new PerdeSatiri((i + 0.5) * adim, t.Ad, sv, pyAltSinir, deltaMaks * 1000, pyOrig));
            }
        }

        // The reported δ comes from the layer just above the base, with clay's 5% used if there is
        // none.
        r.DeltaM = serbes ? DeltaMaksM(zemin.KottakiTabaka(perdeAltKotM + 0.01)?.Sinif ?? ZeminSinifi.Kil, forsal) : deltaM;
        r.BileskeKnM = bileske;
        r.SinirBileskeKnM = sinir;
        r.KolM = bileske > 1e-9 ? moment / bileske : 0;
        r.Notlar.Add(OrtakDil.K("Bodrum perdesi {0} m, düşey süreklilik şeritleri ~{1} cm; {2} şerit.",
            forsal, adim * 100, n));
        string deltaNotu = serbes
            ? "Perde deplasmanı verilmedi; her şeritte δmaks alındı (tam pasif)."
            : $"Perde deplasmanı δ = {deltaM * 1000:0.#} mm" + " ile PY hesaplandı.";
        r.Notlar.Add(deltaNotu);
        r.Notlar.Add(OrtakDil.K("PY bileşkesi {0} kN/m, tam pasif bileşke {1} kN/m, kol {2} m, moment {3} kN·m/m.",
            r.BileskeKnM, r.SinirBileskeKnM, r.KolM, r.BileskeKnM * r.KolM));
        r.Notlar.Add(OrtakDil.K("PY profili pasif ayağın tamamı üzerinden hesaplandı; eleman kapasite doğrulamasında Mpa = 0,80·İMA ve Vpa = 0,80·Vpr kullanılmalıdır."));
        r.Notlar.Add(OrtakDil.K("Hedef: kazık Meyd ≤ kazık İMA sağlamak, yanal toplam Māf ≤ Nhd sağlamak; tabakalar arasındaki yakınlaşma/uzaklaştırma işlemesi ile profil ayarlanmalı."));
        r.Hesaplandi = true;
        return r;
    }

    public sealed class PerdeSonucu
    {
        public bool Hesaplandi { get; set; }
        public double DuvarYuksekligiM { get; set; }
        public double DeltaM { get; set; }
        public double BileskeKnM { get; set; }
        public double SinirBileskeKnM { get; set; }
        public double KolM { get; set; }
        public List<PerdeSatiri> Satirlar { get; } = [];
        public List<string> Notlar { get; } = [];
    }

    public sealed record PerdeSatiri(double DerinlikM, string Tabaka, double SvEfKpa, double PpKpa, double DeltaMaksMm, double PKpa);
}
