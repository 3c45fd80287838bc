/*
 * Derives the grout–soil bond stress τbu for soil nails in four ways: total stress (αu·cu),
 * effective stress (σ′v·ratio·tanφ), an SPT table capacity divided by the borehole perimeter, and
 * a rock cap applied to a value already found. Each way returns a TauTuretmeSonucu. A good result
 * carries the value, its source and a formatted derivation note; a bad one carries a failure
 * message with Gecerli false. Effective vertical stress is found by summing unit weights down from
 * the SlopeModel ground surface and subtracting pore pressure. CiviOrtasindaEfektifGerilme finds
 * where a nail row crosses a given layer and evaluates that stress at the middle of the crossing.
 * All messages are chosen per language through Diagnostics.Pick.
 */
using System;

namespace Renvefen.Core;

/// <summary>Zemin çivisi sınır aderans gerilmesi (τbu) hesabının sonucu.</summary>
public sealed class TauTuretmeSonucu
{
    /// <summary>
    /// A failed result sets only Gecerli and Hata, so TauBuKpa keeps its NaN default; reading it
    /// without checking Gecerli gives NaN, not zero.
    /// </summary>
    public bool Gecerli { get; init; }
    public double TauBuKpa { get; init; } = double.NaN;
    public QsKaynagi Kaynak { get; init; }
    public string KaynakNotu { get; init; } = string.Empty;
    public string Hata { get; init; } = string.Empty;
}

/// <summary>
/// Zemin çivisi / zemin çivili duvar için harç-zemin sınır aderans gerilmesi (τbu) yardımcıları:
/// toplam gerilme (αu·cu), efektif gerilme (σ′_v·tan δ), kaya tavanı ve SPT tablosu.
/// </summary>
public static class ZeminCivisiTauYardimci
{
    /// <summary>α<sub>u</sub> için kabul edilen aralık.</summary>
    public const double AlfaUMin = 0.25;
    /// <summary>
    /// Bounds are inclusive; AlfaU widens them by 1e-12 so a value of exactly 0.25 or 0.75 passes
    /// despite rounding.
    /// </summary>
    public const double AlfaUMaks = 0.75;

    /// <summary>Efektif gerilme modunda tan δ / tan φ oranı için kabul edilen aralık.</summary>
    public const double TanDeltaOraniMin = 0.75;
    public const double TanDeltaOraniMaks = 1.0;

    /// <summary>Kaya üst sınırı (≤ 4000 kPa).</summary>
    public const double KayaTavaniKpa = 4000.0;

    /// <summary>kip/ft → kN/m dönüşüm katsayısı.</summary>
    public const double KipFtKnM = 14.594;

    /// <summary>Toplam gerilme (αu) modu: τbu = αu·cu.</summary>
    public static TauTuretmeSonucu AlfaU(double cuKpa, double alfaU)
    {
        // The negated comparisons also reject NaN, because every comparison with NaN is false.
        // Example: cu=50 kPa, αu=0.5 gives τbu=25 kPa.
        return !(cuKpa > 0)
            ? Basarisiz(Diagnostics.Pick("Zemin çivisi τbu (αu): cu > 0 olmalı.", "Soil nail τbu (αu): cu must be > 0."))
            : !(alfaU >= AlfaUMin - 1e-12) || !(alfaU <= AlfaUMaks + 1e-12)
                ? Basarisiz(string.Format(Diagnostics.Pick("α_u={0} — önerilen 0,25–0,75 aralığı dışında.", "α_u={0} — outside the recommended 0.25–0.75 range."), alfaU))
                : new TauTuretmeSonucu
                {
                    Gecerli = true,
                    TauBuKpa = alfaU * cuKpa,
                    Kaynak = QsKaynagi.ToplamGerilme,
                    KaynakNotu = string.Format(Diagnostics.Pick("τ_bu = α_u × c_u = {0:0.##} × {1:0.##} = {2:0.##} kPa.", "τ_bu = α_u × c_u = {0:0.##} × {1:0.##} = {2:0.##} kPa."), alfaU, cuKpa, alfaU * cuKpa)
                };
    }

    /// <summary>Efektif gerilme modu — τbu = σ′_v · (tanδ/tanφ) · tanφ.</summary>
    public static TauTuretmeSonucu Efektif(double sigmaVKpa, double phiDerece, double tanDeltaOrani)
    {
        // σ′v = 0 is accepted and gives τbu = 0; negative, NaN and infinite stresses are rejected.
        if (sigmaVKpa < 0 || double.IsNaN(sigmaVKpa) || double.IsInfinity(sigmaVKpa))
            return Basarisiz(Diagnostics.Pick("σ′_v efektif düşey gerilme girilmeli (≥ 0).", "Effective vertical stress σ′_v must be entered (≥ 0)."));
        if (!(phiDerece > 0.0))
            return Basarisiz(Diagnostics.Pick("φ > 0 olmalı.", "φ must be > 0."));
        // The ratio is checked against [0.75, 1.0] with a 1e-12 tolerance; NaN fails the negated
        // tests.
        if (!(tanDeltaOrani >= TanDeltaOraniMin - 1e-12) || !(tanDeltaOrani <= TanDeltaOraniMaks + 1e-12))
            return Basarisiz(string.Format(Diagnostics.Pick("tan δ / tan φ oranı {0} — [0,75–1,00] aralığı dışında.", "tan δ / tan φ ratio {0} — outside [0.75–1.00]."), tanDeltaOrani));
        // The ratio times tanφ is tanδ; degrees are converted to radians first. Example: φ=30°,
        // ratio 0.8 gives 0.8·0.5774 = 0.4619, so σ′v=100 kPa gives τbu ≈ 46.19 kPa.
        double oran = tanDeltaOrani * Math.Tan(phiDerece * Math.PI / 180.0);
        double tau = sigmaVKpa * oran;
        return new TauTuretmeSonucu
        {
            Gecerli = true,
            TauBuKpa = tau,
            Kaynak = QsKaynagi.EfektifGerilme,
            KaynakNotu = string.Format(
                Diagnostics.Pick(
                    "τbu = σ′_v · (tan δ / tan φ) · tan φ = {0:0.##} · {1:0.###} · tan {2:0.#}° = {3:0.##} kPa.",
                    "τbu = σ′_v · (tan δ / tan φ) · tan φ = {0:0.##} · {1:0.###} · tan {2:0.#}° = {3:0.##} kPa."),
                sigmaVKpa, tanDeltaOrani, phiDerece, tau)
        };
    }

    /// <summary>Kaya üst sınırı (kütüphane kaya sınırı).</summary>
    public static double KayaTavani(double ucsKpa) => ZeminCivisiCeperKutuphanesi.KayaSiniri(ucsKpa);

    /// <summary>τbu değerini kaya tavanı ile sınırlar: τbu = min(τbu, KayaTavani(UCS)).</summary>
    public static TauTuretmeSonucu KayaSinirla(double tauBuKpa, double ucsKpa, QsKaynagi kaynak = QsKaynagi.Kutuphane)
    {
        // UCS must be positive; NaN is rejected by the negated test. The incoming τbu is not
        // checked here.
        if (!(ucsKpa > 0.0))
            return Basarisiz(Diagnostics.Pick("UCS > 0 olmalı (kaya τbu sınırı).", "UCS must be > 0 (rock τbu limit)."));
        double tavan = KayaTavani(ucsKpa);
        // The result is the lower of τbu and the rock ceiling from the library; the note gets the
        // "limit applied" suffix only when the cap lowered τbu by more than 1e-9.
        double tauSinirli = Math.Min(tauBuKpa, tavan);
        return new TauTuretmeSonucu
        {
            Gecerli = true,
            TauBuKpa = tauSinirli,
            Kaynak = kaynak,
            KaynakNotu = string.Format(
                Diagnostics.Pick(
                    "Kaya σucs={0:0.##} kPa → τbu(kaya) = min(τbu, {1:0.##}) = {2:0.##} kPa{3}",
                    "Rock σucs={0:0.##} kPa → τbu(rock) = min(τbu, {1:0.##}) = {2:0.##} kPa{3}"),
                ucsKpa, tavan, tauSinirli,
                tauSinirli < tauBuKpa - 1e-9 ? Diagnostics.Pick(" — KAYA SINIRI UYGULANDI.", " — ROCK LIMIT APPLIED.") : string.Empty)
        };
    }

    /// <summary>Çivinin verilen tabaka içinde kalan kısmının orta noktasındaki efektif düşey gerilme (kPa);
    /// çivi tabakayı kesmiyorsa NaN.</summary>
    public static double CiviOrtasindaEfektifGerilme(ZeminCivisiDuvari duvar, CiviSirasi sira, SlopeModel taban, int tabakaIndeksi)
    {
        // A nail of zero length or a model with no layers cannot cross any layer, so NaN is
        // returned.
        if (sira.BoyM <= 0.0 || taban.Layers.Count == 0) return double.NaN;
        KaziYonu yonu = duvar.YonuCoz();
        // The nail starts on the wall face at the head elevation.
        double yuzX   = duvar.YuzXKotta(sira.BaslikKotu);
        double ang    = sira.EgimDerece * Math.PI / 180.0;
        // The direction points from the face into the retained soil: x decreases when the
        // excavation is on the right (Sagda). dirY is negative, so a positive inclination runs
        // downward.
        double dirX   = (yonu == KaziYonu.Sagda ? -1.0 : 1.0) * Math.Cos(ang);
        double dirY   = -Math.Sin(ang);
        const int N = 200;
        double ilk = double.NaN, son = double.NaN;
        for (int i = 0; i < N; i++)
        {
            // Samples the midpoints of 200 equal segments along the nail; for BoyM=10 m they fall
            // at 0.025, 0.075 … 9.975 m. ilk and son keep the first and last samples inside the
            // layer.
            double s = (i + 0.5) * sira.BoyM / N;
            if (taban.LayerIndexAt(yuzX + s * dirX, sira.BaslikKotu + s * dirY) == tabakaIndeksi)
            { if (double.IsNaN(ilk)) ilk = s; son = s; }
        }
        // No sample fell inside the layer, so the nail does not cross it.
        if (double.IsNaN(ilk)) return double.NaN;
        // The point used is halfway between the first and last hits. If the nail leaves the layer
        // and enters it again, this point can lie in the gap.
        double sm = 0.5 * (ilk + son);
        return EfektifDuseyGerilme(taban, yuzX + sm * dirX, sira.BaslikKotu + sm * dirY);
    }

    /// <summary>(x, y) noktasındaki efektif düşey gerilme σ′_v (kPa). Zemin yüzeyinin üstünde 0.</summary>
    public static double EfektifDuseyGerilme(SlopeModel taban, double x, double y)
    {
        // Yüzeyden noktaya toplam gerilme 200 basamakta toplanır, boşluk suyu basıncı düşülür.
        double top = taban.GroundSurface.YAt(x);
        // Points above the ground surface carry no overburden.
        if (y > top) return 0;
        bool suVar = taban.Water.Enabled && taban.Water.Level.Count > 0;
        // With no water line, su is −∞, so no slice counts as submerged and pore pressure stays
        // zero.
        double su = suVar ? taban.Water.Level.YAt(x) : double.NegativeInfinity;
        const int N = 200;
        double yer = (top - y) / N;
        double topla = 0.0;
        for (int i = 0; i < N; i++)
        {
            // Each slice is weighted by the unit weight at its midpoint: saturated weight below
            // the water line, moist weight above it.
            double z = top - (i + 0.5) * yer;
            int tab = taban.LayerIndexAt(x, z);
            // Slices where LayerIndexAt returns a negative index add no weight.
            if (tab >= 0)
            {
                SoilLayer l = taban.Layers[tab];
                topla += (z < su ? l.SaturatedUnitWeight : l.UnitWeight) * yer;
            }
        }
        double suBasinci = (suVar && y < su) ? taban.Water.WaterUnitWeight * (su - y) : 0.0;
        // Clamped at zero. Example: surface at 10, point at 0, water at 5, γ=18, γsat=20, γw=9.81.
        // The total is 5·18 + 5·20 = 190, u = 49.05, so σ′v ≈ 140.95 kPa.
        return Math.Max(0.0, topla - suBasinci);
    }

    /// <summary>SPT N160 ve zemin sınıfına göre tablo kapasitesinden (kip/ft) τbu = T / (π·d).</summary>
    public static TauTuretmeSonucu Spt(SptZeminSinifi sinif, double n160, double delgiCapiM)
    {
        // IsFinite rejects both NaN and infinity.
        if (!double.IsFinite(n160))
            return Basarisiz(Diagnostics.Pick("SPT N değeri sayısal olmalı.", "SPT N value must be numeric."));
        if (!(delgiCapiM > 0.0))
            return Basarisiz(Diagnostics.Pick("Delgi çapı d > 0 olmalı.", "Borehole diameter d must be > 0."));
        double? kselect = null; string kaynakTr = string.Empty, kaynakEn = string.Empty;
        // This class has only two bands, [10, 21) and [21, 40]; any other N160 leaves kselect
        // null.
        if (sinif == SptZeminSinifi.DusukPlastisiteliSiltKil)
        {
            if (n160 >= 10.0 && n160 < 21.0) { kselect = 2.0; kaynakTr = "Tablo 4.1.11 düşük plastisiteli silt/kil, 10 ≤ N160 < 21"; kaynakEn = "Table 4.1.11 low-plasticity silt/clay, 10 ≤ N160 < 21"; }
            else if (n160 >= 21.0 && n160 <= 40.0) { kselect = 4.0; kaynakTr = "Tablo 4.1.11 düşük plastisiteli silt/kil, 21 ≤ N160 ≤ 40"; kaynakEn = "Table 4.1.11 low-plasticity silt/clay, 21 ≤ N160 ≤ 40"; }
        }
        else
        {
            // Every other class uses three bands, [4, 11), [11, 31) and [31, 50]; the tuple gives
            // the kip/ft capacity for each band in that order.
            var oneriTablo = (sinif switch
            {
                SptZeminSinifi.KumCakil => (10.0, 15.0, 20.0),
                SptZeminSinifi.Kum => (7.0, 10.0, 13.0),
                _ => (5.0, 7.0, 9.0), // KumSilt ve diğer sınıflar
            });
            double k41, k350, k400;
            (k41, k350, k400) = oneriTablo;
            if (n160 >= 4.0 && n160 < 11.0) { kselect = k41; kaynakTr = "Tablo 4.1.11, 4 ≤ N160 < 11"; kaynakEn = "Table 4.1.11, 4 ≤ N160 < 11"; }
            else if (n160 >= 11.0 && n160 < 31.0) { kselect = k350; kaynakTr = "Tablo 4.1.11, 11 ≤ N160 < 31"; kaynakEn = "Table 4.1.11, 11 ≤ N160 < 31"; }
            else if (n160 >= 31.0 && n160 <= 50.0) { kselect = k400; kaynakTr = "Tablo 4.1.11, 31 ≤ N160 ≤ 50"; kaynakEn = "Table 4.1.11, 31 ≤ N160 ≤ 50"; }
        }
        // N160 outside every band for its class fails; for example, 3 or 55 for sand.
        if (kselect is null)
            return Basarisiz(string.Format(Diagnostics.Pick("SPT N160 = {0} tablo aralığı dışında (Tablo 4.1.11).", "SPT N160 = {0} is outside the table range (Table 4.1.11)."), n160));
        double cekKip = kselect.Value * KipFtKnM; // kip/ft → kN/m
        // Divides by the borehole perimeter. Example: Kum with N160=15 gives 10 kip/ft = 145.94
        // kN/m; with d=0.15 m, τbu = 145.94/0.4712 ≈ 309.7 kPa.
        double tau    = cekKip / (Math.PI * delgiCapiM); // kPa = kN/m²
        return new TauTuretmeSonucu
        {
            Gecerli = true,
            TauBuKpa = tau,
            Kaynak = QsKaynagi.Kutuphane,
            KaynakNotu = string.Format(
                Diagnostics.Pick(
                    "{0}, {1}: N160={2:0.#} → {3:0.#} kip/ft = {4:0.#} kN/m, d={5:0.###} m → τbu = {4:0.#} / (π·{5:0.###}) = {6:0.##} kPa.",
                    "{0}, {1}: N160={2:0.#} → {3:0.#} kip/ft = {4:0.#} kN/m, d={5:0.###} m → τbu = {4:0.#} / (π·{5:0.###}) = {6:0.##} kPa."),
                SptSinifAdi(sinif), Diagnostics.Pick(kaynakTr, kaynakEn), n160, kselect.Value, cekKip, delgiCapiM, tau)
        };
    }

    /// <summary>
    /// The default branch names DusukPlastisiteliSiltKil and any class not listed.
    /// </summary>
    public static string SptSinifAdi(SptZeminSinifi s) => s switch
    {
        SptZeminSinifi.KumCakil => Diagnostics.Pick("SPT kum/çakıl", "SPT sand/gravel"),
        SptZeminSinifi.Kum => Diagnostics.Pick("SPT kum", "SPT sand"),
        SptZeminSinifi.KumSilt => Diagnostics.Pick("SPT kum/silt", "SPT sand/silt"),
        _ => Diagnostics.Pick("SPT kil/siltli kil", "SPT clay/silty clay"),
    };

    /// <summary>
    /// Shared failure constructor; it leaves TauBuKpa as NaN and Kaynak at its default.
    /// </summary>
    private static TauTuretmeSonucu Basarisiz(string hata) => new()
    {
        Gecerli = false,
        Hata = hata
    };
}
