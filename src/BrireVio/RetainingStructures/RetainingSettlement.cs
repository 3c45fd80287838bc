/*
 * Computes the settlement under a retaining wall's base from the static base pressure and also
 * builds a Δσ field for plotting. Hesapla takes the static trapezoid or triangle from StatikTaban
 * and subtracts the overburden to get a net pressure on 24 equal strips. It then superposes the
 * strip stress under three points and sums strain over 0.1 m slices down to a cutoff depth,
 * recording each layer's contribution. DeltaSigmaHaritasi repeats the same pressure and strip
 * steps on an x–z grid. HesabaGirenTabakalar and TabakaBul share the same depth-to-layer lookup.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// İksa tabanı elastik ve konsolidasyon oturması. Boussinesq şerit yayılımı,
/// kapalı-form formül:
///     Δσ(x,z) = Σᵢ qᵢ/π·[(θᵢ − θᵢ₊₁) + ½·(sin2θᵢ − sin2θᵢ₊₁)]
///     s = ∫₀^∞ (Δσ/E)·dz
/// Girdi: statik taban trapezi; net basınçtan ön örtü düşülür (yarmada
/// konsolidasyon için eski örtü de dikkate alınır). Şeritler 24 adet.
/// İntegral 0,1 m adım Riemann; kesme eşiği: merkezdeki Δσ, ortalama net
/// basıncın %10'u (B/2 derinliğinden sonra), üst sınır 4B.
/// </summary>
public static class RetainingSettlement
{
    public static RetainingOturmaSonucu Hesapla(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // Collects the user-facing notes; every return path hands this list back, including the
        // early exits.
        var uyarilar = new List<string>();

        var statik = RetainingAnalysisService.StatikTaban(wall, settings);
        double B = RetainingGeometry.BaseWidthFromPolygon(wall);
        // A QMax above 9000 or a non-positive vertical net load ends the calculation with a failed
        // result and zero settlements, before any geometry below is read.
        if (statik.QMax > 9000 || statik.VerticalNet <= 1e-9)
            return new RetainingOturmaSonucu(false, "Statik durumda taban teması kurulamıyor — oturma hesaplanamaz.",
                0, 0, 0, 0, Array.Empty<RetainingOturmaKatki>(), uyarilar, 0, null, null);

        double e = statik.Eccentricity;
        double Hp = RetainingGeometry.TemelTabanDerinligi(wall);
        double onYuzey = RetainingGeometry.PassiveSurfaceDepth(wall);
        var su = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);

        // calcSigma is the front overburden from the passive surface down to the base; it is the
        // deduction for the elastic net pressure.
        double calcSigma = CalcOnOrtuAl();
        double konsOrtuDus = calcSigma;
        // For a cut site, the consolidation deduction becomes the larger of the front overburden
        // and the soil once above the base, measured from the retained surface. A fill site keeps
        // calcSigma for both deductions.
        if (wall.SahaTarihcesi == RetainingSahaTarihcesi.Yarma)
        {
            double eski = 0, ds = 0.05;
            for (double z = Math.Max(0, wall.RetainedSurfaceDepth); z < Hp - 1e-9; z += ds)
            {
                var t = TabakaBul(wall, z + ds / 2);
                // Below the water level the buoyant weight is used, floored at 0.05 so a slice
                // never adds zero or negative weight.
                bool satB = wall.HasGroundwater && z + ds / 2 >= su.Item1;
                eski += (satB ? Math.Max(0.05, t.GammaSat - settings.GammaWater) : t.Gamma) * ds;
            }
            konsOrtuDus = Math.Max(calcSigma, eski);
            uyarilar.Add(OrtakDil.K("Yarma: konsolidasyonda eski örtü {0:0.00} t/m² düşülür (duvarın yerini aldığı zemin).", eski));
        }
        else
            uyarilar.Add("Dolgu: eski yüzey ön kottaydı; konsolidasyon da ön örtüyle netleşir.");
        uyarilar.Add(OrtakDil.K("Net basınç (elastik): taban trapezinden ön örtü ({0:0.00} t/m²) düşüldü.", calcSigma));

        // ---- Faz A: 24 şerit ----
        double db = B / 24.0;
        var qx = new double[24];
        var qxKons = new double[24];
        for (int i = 0; i < 24; i++)
        {
            // Each strip takes the gross pressure at its midpoint. Negative net values are clipped
            // to zero, so strips under the uplifted part of a triangular distribution contribute
            // nothing.
            double wn = Qx((i + 0.5) * db);
            qx[i] = Math.Max(0.0, wn - calcSigma);
            qxKons[i] = Math.Max(0.0, wn - konsOrtuDus);
        }
        double ortQNet = qx.Average();
        // When the average net pressure is about zero, the result is a success with zero
        // settlement, but the base pressure profile is still returned for display.
        if (ortQNet <= 1e-6)
        {
            uyarilar.Add("Net basınç ≈ 0: gömme, taban basıncını karşılıyor (oturma pratikte elastik geri sıkışma düzeyinde).");
            return new RetainingOturmaSonucu(true, "Net basınç sıfıra yakın — oturma ihmal düzeyinde.",
                0, 0, 0, 0, Array.Empty<RetainingOturmaKatki>(), uyarilar, 0, TabanSeridi(Qx, B, 24),
                null);
        }

        double tabStrat = wall.RetainedSoils.Count > 0 ? wall.RetainedSoils.Max(s => s.BottomDepth) : Hp;
        // The integration depth reaches the bottom of the deepest layer, is at least 0.5 m and is
        // at most 4B. Example: deepest bottom 12 m, Hp 2 m, B 2 m gives min(max(0.5, 10), 8) = 8
        // m.
        double hMax = Math.Min(Math.Max(0.5, tabStrat - Hp), 4.0 * B);

        // Settlement is evaluated at the heel side, the centre and the toe side, 2% of B in from
        // each edge. Index 1 is the centre.
        var veri = new[] { 0.02 * B, 0.50 * B, 0.98 * B };
        var topla = new double[3];
        var katkilar = new List<RetainingOturmaKatki>();
        var eksik = new HashSet<string>();
        var aselikli = new List<string>();
        string? aktifAd = null;
        // Running totals for the layer being crossed; KatkiEkle writes them out and resets them.
        double kUst = 0, kSigma = 0, kElas = 0, kKons = 0; int kSay = 0;
        double gercekMax = hMax;

        // ---- Faz B: integral + katkı kayıtları ----
        for (double z = 0; z < hMax - 1e-9; z += 0.1)
        {
            double zMid = z + 0.05;
            var cur = TabakaBul(wall, Hp + zMid);
            // A layer change first writes out the previous layer from kUst down to z, then starts
            // a new range.
            if (cur.Name != aktifAd)
            {
                KatkiEkle(z);
                aktifAd = cur.Name;
                kUst = z;
            }
            // Es is scaled by 1000/9.807 before Δσ is divided by it. A zero value marks the layer
            // as having no elastic contribution.
            double egrc = cur.Es * 1000.0 / 9.807;
            double mv = cur.Mv * 0.1;

            // Kesme eşiği: o derinlikte duvar merkezindeki Δσ.
            double atX = Delta_Sigma(veri[1], zMid, qx);
            // The cutoff tests only the centre Δσ and is active only below B/2. The last slice is
            // not added, and gercekMax records where integration stopped.
            if (atX < 0.10 * ortQNet && z > B / 2)
            {
                gercekMax = z;
                break;
            }
            kSigma += atX; kSay++;
            for (int i = 0; i < 3; i++)
            {
                double dSig = Delta_Sigma(veri[i], zMid, qx);
                double dSigKons = Delta_Sigma(veri[i], zMid, qxKons);
                double elasD = 0;
                if (egrc > 1e-6)
                    elasD = dSig / egrc * 0.1;
                else
                    eksik.Add(cur.Name);
                // Layers with neither stiffness nor mv are listed separately from those missing
                // only Es.
                if (egrc <= 1e-6 && mv <= 1e-9 && !aselikli.Contains(cur.Name))
                    aselikli.Add(cur.Name);
                // Consolidation uses the pressure net of konsOrtuDus, so on a cut site it can be
                // smaller than the elastic term.
                double konsD = mv > 1e-9 ? mv * dSigKons * 0.1 : 0;
                topla[i] += elasD + konsD;

                // Only the centre point feeds the per-layer records.
                if (i == 1)
                {
                    if (egrc > 1e-6) kElas += dSig / egrc * 0.1;
                    if (mv > 1e-9) kKons += mv * dSigKons * 0.1;
                }
            }
        }
        // Writes out the last open layer down to the cutoff or the full depth.
        KatkiEkle(gercekMax);
        uyarilar.Add(OrtakDil.K("Derinlik: taban altı {0:0.0} m'de kesildi (Δσ < %10·qnet ya da profil sonu; üst sınır 4B).", gercekMax));
        foreach (var ad in eksik)
            uyarilar.Add(OrtakDil.K("UYARI: \"{0}\" tabakasına Es girilmedi — elastik katkısı HESABA GİRMEDİ.", ad));

        // The two outer points are 0.96B apart, so this is the settlement difference per unit
        // width. Example: 12 and 8 with B = 2 gives 4/1.92 ≈ 2.08.
        double toplam = (topla[2] - topla[0]) / (0.96 * B);

        return new RetainingOturmaSonucu(true, "Oturma hesaplandı (statik trapez, Boussinesq şerit yayılımı).",
            topla[0] * 1000, topla[1] * 1000, topla[2] * 1000, toplam, katkilar, uyarilar, ortQNet,
            TabanSeridi(Qx, B, 24), aselikli);

        double Qx(double x)
        {
            // Within the middle third (|e| ≤ B/6) the pressure varies linearly across the whole
            // base. For e ≥ 0, QMax is at x = 0 and QMin is at x = B.
            if (Math.Abs(e) <= B / 6.0 + 1e-12)
            {
                double qUz = e >= 0 ? statik.QMax : statik.QMin;
                double qAlt = e >= 0 ? statik.QMin : statik.QMax;
                return qUz + (qAlt - qUz) * x / B;
            }
            // Outside the middle third the contact is triangular over a length w = 3(B/2 − |e|).
            // Example: B = 3 and e = 0.75 give w = 2.25, with QMax at x = 0 falling to zero at
            // 2.25. For e < 0 the triangle is mirrored to the x = B edge.
            double w = 3.0 * (B / 2.0 - Math.Abs(e));
            if (e >= 0) return x <= w ? statik.QMax * (1 - x / w) : 0.0;
            return x >= B - w ? statik.QMax * (1 - (B - x) / w) : 0.0;
        }

        double CalcOnOrtuAl()
        {
            double ortu = 0, adim = 0.05;
            // Integrates unit weight in 0.05 m slices sampled at slice midpoints, from the passive
            // surface to the base depth.
            for (double z = onYuzey; z < Hp - 1e-9; z += adim)
            {
                var t = TabakaBul(wall, z + adim / 2);
                bool satB = wall.HasGroundwater && z + adim / 2 >= su.Item2;
                ortu += (satB ? Math.Max(0.05, t.GammaSat - settings.GammaWater) : t.Gamma) * adim;
            }
            return ortu;
        }

        double Delta_Sigma(double x, double z, double[] dizi)
        {
            // z is clamped to a small positive value so the atan ratios stay finite at the base
            // level.
            if (z < 1e-6) z = 1e-6;
            double a = 0;
            for (int k = 0; k < 24; k++)
            {
                double x1 = k * db, x2 = x1 + db;
                double t1 = Math.Atan((x - x1) / z), t2 = Math.Atan((x - x2) / z);
                // Closed-form stress from one uniform strip between x1 and x2 for the point (x,
                // z). The 24 strips are superposed, and a negative total is clipped to zero.
                a += dizi[k] / Math.PI * (t1 - t2 + 0.5 * (Math.Sin(2 * t1) - Math.Sin(2 * t2)));
            }
            return Math.Max(0.0, a);
        }

        void KatkiEkle(double altZ)
        {
            // Nothing is recorded before the first layer is seen. The layer's top and bottom are
            // stored as depths including Hp, and the stress is the average centre Δσ over its
            // slices.
            if (aktifAd == null) return;
            katkilar.Add(new RetainingOturmaKatki(aktifAd, Hp + kUst, Hp + altZ,
                kSay > 0 ? kSigma / kSay : 0, kElas * 1000, kKons * 1000));
            kSigma = 0; kElas = 0; kKons = 0; kSay = 0;
        }
    }

    /// <summary>Taban basıncı: x = 0, 24 şeridin ortaları ve x = B.</summary>
    static IReadOnlyList<(double x, double q)> TabanSeridi(Func<double, double> qx, double B, int n)
    {
        // Returns n + 2 points: both edges plus every strip midpoint, in increasing x.
        var xs = new List<(double, double)>(n + 2);
        xs.Add((0.0, qx(0.0)));
        for (int k = 0; k < n; k++) { double x = (k + 0.5) * (B / n); xs.Add((x, qx(x))); }
        xs.Add((B, qx(B)));
        return xs;
    }

    /// <summary>
    /// Δσ(x,z) haritası ve enine şerit noktaları.
    /// Statik/raporlama; oturma modülünün sayısal çıktısını değiştirmez.
    /// </summary>
    public static DeltaSigmaAlani? DeltaSigmaHaritasi(RetainingWallAlternative wall, RetainingModuleSettings settings,
        int nx = 60, int nz = 40)
    {
        var statik = RetainingAnalysisService.StatikTaban(wall, settings);
        double B = RetainingGeometry.BaseWidthFromPolygon(wall);
        // Returns null instead of a failed result, and also when B is about zero.
        if (statik.QMax > 9000 || statik.VerticalNet <= 1e-9 || B <= 1e-6) return null;

        double e = statik.Eccentricity;
        double Hp = RetainingGeometry.TemelTabanDerinligi(wall);
        double onYuzey = RetainingGeometry.PassiveSurfaceDepth(wall);
        var su = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);
        double ortu = 0;
        // Same overburden integral as CalcOnOrtuAl. Only this value is deducted here; the cut-site
        // deduction plays no part.
        for (double z = onYuzey; z < Hp - 1e-9; z += 0.05)
        {
            var t = TabakaBul(wall, z + 0.025);
            bool satB = wall.HasGroundwater && z + 0.025 >= su.Item2;
            ortu += (satB ? Math.Max(0.05, t.GammaSat - settings.GammaWater) : t.Gamma) * 0.05;
        }

        double db = B / 24.0;
        var seritQ = new double[24];
        var seritX = new double[24];
        double Qx(double x)
        {
            if (Math.Abs(e) <= B / 6.0 + 1e-12)
            {
                double qUz = e >= 0 ? statik.QMax : statik.QMin;
                double qAlt = e >= 0 ? statik.QMin : statik.QMax;
                return qUz + (qAlt - qUz) * x / B;
            }
            double w = 3.0 * (B / 2.0 - Math.Abs(e));
            if (e >= 0) return x <= w ? statik.QMax * (1 - x / w) : 0.0;
            return x >= B - w ? statik.QMax * (1 - (B - x) / w) : 0.0;
        }
        double DeltaSigmaAlan(double x, double z)
        {
            if (z < 1e-6) z = 1e-6;
            double a = 0;
            for (int i = 0; i < 24; i++)
            {
                double teta1 = i * db, teta2 = teta1 + db;
                double t1 = Math.Atan((x - teta1) / z), t2 = Math.Atan((x - teta2) / z);
                a += seritQ[i] / Math.PI * (t1 - t2 + 0.5 * (Math.Sin(2 * t1) - Math.Sin(2 * t2)));
            }
            return Math.Max(0.0, a);
        }
        for (int i = 0; i < 24; i++)
        {
            seritX[i] = (i + 0.5) * db;
            // seritQ must be filled before DeltaSigmaAlan is called, because that function reads
            // the array.
            seritQ[i] = Math.Max(0.0, Qx(seritX[i]) - ortu);
        }
        double ortQNet = seritQ.Average();
        double tabStrat = wall.RetainedSoils.Count > 0 ? wall.RetainedSoils.Max(s => s.BottomDepth) : Hp;
        double hMax = Math.Min(Math.Max(0.5, tabStrat - Hp), 4.0 * B);
        // The plot depth is at least 1.5B even when the settlement depth hMax is shorter. hMax is
        // returned as KesmeZ for drawing the cutoff.
        double zMax = Math.Max(hMax, 1.5 * B);

        var xs = new double[nx]; var zs = new double[nz]; var ds = new double[nx, nz];
        // x runs from −B to 2B, so the base occupies the middle third of the plot. nx and nz must
        // be at least 2, since they are divided by (nx − 1) and (nz − 1).
        for (int i = 0; i < nx; i++) xs[i] = -B + 3.0 * B * i / (nx - 1);
        for (int j = 0; j < nz; j++) zs[j] = 0.05 + (zMax - 0.05) * j / (nz - 1);
        for (int i = 0; i < nx; i++)
            for (int j = 0; j < nz; j++)
                ds[i, j] = DeltaSigmaAlan(xs[i], zs[j]);

        return new DeltaSigmaAlani(B, Hp, ortQNet, ortu, xs, zs, ds, seritX, seritQ, hMax);
    }

    public sealed record DeltaSigmaAlani(double B, double Hp, double QNetOrt, double Ortu,
        double[] X, double[] Z, double[,] DeltaSigma, double[] SeritX, double[] SeritQNet, double KesmeZ);

    /// <summary>Taban altında, en çok 4B derinliğe kadar hesaba giren tabakalar.</summary>
    public static IReadOnlyList<RetainingSoil> HesabaGirenTabakalar(RetainingWallAlternative wall)
    {
        var sonuc = new List<RetainingSoil>();
        if (wall.RetainedSoils.Count == 0) return sonuc;

        double B = RetainingGeometry.BaseWidthFromPolygon(wall);
        double Hp = RetainingGeometry.TemelTabanDerinligi(wall);
        double tabStrat = wall.RetainedSoils.Max(s => s.BottomDepth);
        double hMax = Math.Min(Math.Max(0.5, tabStrat - Hp), 4.0 * B);
        // Uses the same 0.1 m grid and 4B limit as Hesapla but not the Δσ cutoff, so it can list
        // layers below where integration actually stops.
        for (double z = 0; z < hMax - 1e-9; z += 0.1)
        {
            var cur = TabakaBul(wall, Hp + z + 0.05);
            // Keeps layers in first-seen order, with one entry per layer as judged by
            // List.Contains.
            if (!sonuc.Contains(cur)) sonuc.Add(cur);
        }
        return sonuc;
    }

    static RetainingSoil TabakaBul(RetainingWallAlternative wall, double derinlik)
    {
        var katlar = wall.RetainedSoils;
        // With no layers, a default RetainingSoil is returned, so callers always get a soil
        // object.
        if (katlar.Count == 0) return new RetainingSoil();
        foreach (var s in katlar)
            if (derinlik <= s.BottomDepth + 1e-9) return s;
        return katlar[katlar.Count - 1];
    }
}
