/*
 * Computes the internal stability of a reinforced-soil wall one reinforcement row at a time.
 * Hesapla takes the strips from the wall geometry and orders them top down. For each row it
 * derives the depth, the tributary vertical spacing, the lateral stress and Tmax, then checks
 * rupture against Ta and pullout against the resistance over the length behind the active zone. It
 * returns the worst ratios, the needed length and the compound-stability result in one object.
 * BilesikHedefi and BilesikHedefGerekcesi supply the compound target and its reason, and Teshis
 * turns the ratios into a short diagnosis.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Toprakarme (MSE) duvarın iç stabilitesi, FHWA basitleştirilmiş yöntemi: her donatı sırasında
/// σH = (K/Ka)·Ka·σv, Tmax = σH·Svt·Sh; kopma Tmax/Ta, sıyrılma Tmax/Pr (Pr = F*·α·σv·2·Le·b).
/// Şerit ve hasır çelik için Rankine doğrusal olmayan (iki doğrulu) kopma yüzeyi, geosentetik
/// için Rankine düzlemi. Sıralar alttan numaralanır (en üst sıra N), DXF şerit etiketleriyle aynı. Depremde AASHTO ek itkisi (Pi = kh·WA) sıralara Le oranında dağıtılır.
/// </summary>
public static class RetainingMseIc
{
    /// <summary>Bileşik (donatıyı kesen) stabilite için hedef güvenlik sayısı.</summary>
    public static double BilesikHedefi(RetainingWallAlternative wall) => wall.MseYapiTasiyor ? 1.5 : 1.3;

    /// <summary>
    /// The seismic text takes precedence over the structure-support choice; OrtakDil.Sec picks the
    /// Turkish or English wording.
    /// </summary>
    public static string BilesikHedefGerekcesi(RetainingWallAlternative wall, bool sismik)
    {
        if (sismik)
            return OrtakDil.Sec("Depremde bileşik stabilite hedefi 1,10 (AASHTO 11.6.5).", "Seismic compound stability target 1.10 (AASHTO 11.6.5).");
        return wall.MseYapiTasiyor
            ? OrtakDil.Sec("Duvar bir yapıyı taşıdığı için hedef 1,50 (FHWA-NHI-10-024).", "The wall supports a structure, so the target is 1.50 (FHWA-NHI-10-024).")
            : OrtakDil.Sec("Hedef 1,30 (FHWA-NHI-10-024).", "Target 1.30 (FHWA-NHI-10-024).");
    }

    /// <summary>Kopma ve sıyrılma oranlarına ve donatı boyuna göre kısa teşhis.</summary>
    public static string Teshis(double kopma, double siyrilma, double gerekliL, double mevcutL)
    {
        // Each failed check adds one phrase, and the tolerances keep values exactly at the limit
        // from being reported. Example: kopma 1.05, siyrilma 0.80, needed 4.20 m against 4.00 m
        // gives two phrases joined by "; ".
        var parca = new List<string>();
        if (kopma > 1.0 + 1e-9)
            parca.Add(OrtakDil.K("kopma oranı {0:0.00} > 1 — donatı kesiti/dayanımı artırılmalı ya da düşey aralık sıklaştırılmalı", kopma));
        if (siyrilma > 1.0 + 1e-9)
            parca.Add(OrtakDil.K("sıyrılma oranı {0:0.00} > 1 — donatı boyu artırılmalı", siyrilma));
        if (gerekliL > mevcutL + 1e-6)
            parca.Add(OrtakDil.K("gerekli boy {0:0.00} m > mevcut {1:0.00} m", gerekliL, mevcutL));
        return parca.Count == 0 ? OrtakDil.Sec("kopma ve sıyrılma sağlanıyor", "rupture and pullout satisfied") : string.Join("; ", parca);
    }

    /// <summary>
    /// For a wall that is not reinforced soil, or one with no strips or a polygon of fewer than
    /// three points, it returns a result with success false and no rows.
    /// </summary>
    public static RetainingMseIcSonucu Hesapla(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        var notlar = new List<string>();
        if (wall.WallType != RetainingWallType.ReinforcedSoil)
            return new RetainingMseIcSonucu(false, OrtakDil.Sec("Duvar toprakarme değil.", "The wall is not reinforced soil."), 0, 0, 0, Array.Empty<RetainingMseSira>(), notlar);
        var seritler = RetainingGeometry.BuildMseStrips(wall);
        if (seritler.Count == 0 || wall.WallPolygon.Count < 3)
            return new RetainingMseIcSonucu(false, OrtakDil.Sec("Donatı sırası yok.", "No reinforcement rows."), 0, 0, 0, Array.Empty<RetainingMseSira>(), notlar);

        // H is at least 0.1 m and φ is clamped to 20–45°. Ka = tan²(45 − φ/2), so φ = 30 gives
        // 0.333.
        var (_, _, y0, y1) = RetainingGeometry.WallBounds(wall);
        double topY = RetainingGeometry.WallTopY(wall);
        double H = Math.Max(0.1, y1 - y0);
        double phiR = Math.Clamp(settings.MseDolguPhi, 20, 45);
        double gammaR = Math.Max(0.1, settings.ReinforcedFillUnitWeight);
        double ka = Math.Pow(Math.Tan((45 - phiR / 2) * Math.PI / 180.0), 2);
        // Only infinite surcharges count toward σv, and negative values are ignored.
        double q = wall.Surcharges.Where(s => s.Type == RetainingLoadType.Infinite).Sum(s => Math.Max(0, s.Value));
        double sh = Math.Clamp(wall.MseStripHorizontalSpacing, 0.2, 3.0);
        double L = Math.Max(0.6, wall.MseStripLength);
        bool geo = wall.MseDonatiTipi == RetainingMseDonati.Geosentetik;
        bool hasir = wall.MseDonatiTipi == RetainingMseDonati.CelikHasir;
        bool lrfd = wall.MseYontem == RetainingMseYontem.LRFD;
        // LRFD uses 1 for both factors; otherwise the settings' factors apply, each at least 1.
        double gKop = lrfd ? 1.0 : Math.Max(1.0, settings.MseGammaKopma);
        double gSiy = lrfd ? 1.0 : Math.Max(1.0, settings.MseGammaSiyrilma);

        // Allowable tensile force per reinforcement element (t), per metre width for geosynthetics.
        double tNet = Math.Max(0.1, wall.MseSeritKalinligi - 2 * Math.Max(0, wall.MseKorozyonPayi));
        // tNet removes the corrosion allowance from both faces and is at least 0.1.
        double acNet, ta, tult = 0, rf = 1;
        if (geo)
        {
            tult = Math.Max(0, wall.MseGeoTult);
            rf = Math.Max(1, wall.MseRFid) * Math.Max(1, wall.MseRFcr) * Math.Max(1, wall.MseRFd);
            acNet = 0;
            // Tult in kN/m is converted to t, divided by the reduction product and gKop, and
            // multiplied by sh. Example: Tult 50, rf 2, gKop 1.5, sh 1 gives 50/9.807/2/1.5 ≈ 1.70
            // t.
            ta = tult / 9.807 / rf / gKop * (lrfd ? 0.9 : 1.0) * sh; // kN/m → t per sh strip
        }
        else if (hasir)
        {
            double d = Math.Max(1, wall.MseHasirTelCapi - 2 * Math.Max(0, wall.MseKorozyonPayi));
            // The wire count is the strip width in mm over the transverse spacing (at least 50),
            // rounded, plus one. A 0.1 m width at 150 spacing gives 1 + 1 = 2 wires.
            int tel = Math.Max(1, (int)Math.Round(wall.MseSeritGenisligi * 1000 / Math.Max(50, wall.MseHasirEnineAralik)) + 1);
            acNet = tel * Math.PI * d * d / 4.0; // mm²
            // Outside LRFD the divisor gKop/1.5 leaves Ta unchanged when gKop is 1.5.
            ta = settings.MseCelikCalismaOrani * wall.MseCelikFy * acNet / 9807.0 / (lrfd ? 1.0 : gKop / 1.5);
        }
        else
        {
            acNet = wall.MseSeritGenisligi * 1000 * tNet; // mm²
            ta = settings.MseCelikCalismaOrani * wall.MseCelikFy * acNet / 9807.0 / (lrfd ? 1.0 : gKop / 1.5);
        }

        // Seismic terms apply only when Kh > 0. am = (1.45 − Kh)·Kh, so Kh 0.2 gives 0.25, and Pi
        // = am·WA with WA = γ·H·0.3H.
        var seismic = RetainingAnalysisService.Seismic(wall.Sds, wall.R);
        bool sismik = seismic.Kh > 1e-9;
        double kav = 0, pi = 0, wa = 0;
        if (sismik)
        {
            double am = (1.45 - seismic.Kh) * seismic.Kh;
            kav = geo ? 1.0 : (hasir ? 1.0 : 1.0);
            wa = gammaR * H * (H * (geo ? 0.3 : 0.3));
            pi = am * wa;
        }

        var siralar = new List<RetainingMseSira>();
        // Sorting by descending Y puts the top row at i = 0.
        var sirali = seritler.OrderByDescending(s => s.Item1).ToList();
        int n = sirali.Count;
        double leToplam = 0;
        var ara = new List<(double Z, double ZUst, double ZAlt, double Svt, double La, double Le, double K, double SigmaV, double SigmaH, double Tmax)>();
        for (int i = 0; i < n; i++)
        {
            double y = sirali[i].Item1;
            double z = Math.Max(0, topY - y);
            // Each row's band runs between the midpoints to its neighbours, from the surface for
            // the top row and down to H for the bottom row. For depths 0.4, 1.15 and 1.9, the
            // middle row gets 0.775–1.525, so Svt is 0.75.
            double zUst = i == 0 ? 0 : (z + (topY - sirali[i - 1].Item1)) / 2;
            double zAlt = i == n - 1 ? H : (z + (topY - sirali[i + 1].Item1)) / 2;
            double svt = Math.Max(0.05, zAlt - zUst);
            // K/Ka is 1 for geosynthetics, falls from 2.5 for mesh or 1.7 for strips at the
            // surface to 1.2 at 6 m. A strip at z = 3 gets 1.45.
            double kOran = geo ? 1.0 : (hasir ? Math.Max(1.2, 2.5 - 1.3 * Math.Min(z, 6) / 6) : Math.Max(1.2, 1.7 - 0.5 * Math.Min(z, 6) / 6));
            // σv includes the surcharge, and Tmax = σH·Svt·Sh.
            double sigmaV = gammaR * z + q;
            double sigmaH = kOran * ka * sigmaV;
            double tmax = sigmaH * svt * sh;
            // Active zone width: bilinear (0.3H above H/2) for inextensible, Rankine plane for geosynthetics.
            double la = geo ? (H - z) * Math.Tan((45 - phiR / 2) * Math.PI / 180.0)
                            : (z <= H / 2 ? 0.3 * H : 0.6 * (H - z));
            // Le is never negative. leToplam sums every row's Le for the seismic share.
            double le = Math.Max(0, L - la);
            leToplam += le;
            ara.Add((z, zUst, zAlt, svt, la, le, kOran, sigmaV, sigmaH, tmax));
        }

        double enKop = 0, enSiy = 0, gerekliL = 0, enSisKop = 0, enSisSiy = 0, enBag = 0;
        for (int i = 0; i < ara.Count; i++)
        {
            var r = ara[i];
            // The pullout stress leaves out the surcharge.
            double sigmaVPr = gammaR * r.Z;
            // F* is the input factor times tanφ for geosynthetics, at least 0.2. For mesh it runs
            // from 20 to 10 times d/St over the top 6 m, at least 0.3. For strips it runs from 1.2
            // + log10(Cu) down to tanφ and never drops below tanφ.
            double fYildiz = geo ? Math.Max(0.2, settings.MseDolguPhi > 0 ? wall.MseGeoFYildizCarpani * Math.Tan(phiR * Math.PI / 180.0) : 0.67)
                                 : (hasir ? Math.Max(0.3, 20 * (Math.Max(0.1, wall.MseHasirTelCapi) / Math.Max(50, wall.MseHasirEnineAralik)) * (1 - Math.Min(r.Z, 6) / 6) + 10 * (Math.Max(0.1, wall.MseHasirTelCapi) / Math.Max(50, wall.MseHasirEnineAralik)) * Math.Min(r.Z, 6) / 6)
                                        : Math.Max(Math.Tan(phiR * Math.PI / 180.0), (1.2 + Math.Log10(Math.Max(1, wall.MseCu))) * (1 - Math.Min(r.Z, 6) / 6) + Math.Tan(phiR * Math.PI / 180.0) * Math.Min(r.Z, 6) / 6));
            double alfa = geo ? Math.Clamp(wall.MseGeoAlfa, 0.6, 1.0) : 1.0;
            double genislik = geo ? sh : Math.Max(0.01, wall.MseSeritGenisligi);
            double pr = fYildiz * alfa * Math.Max(sigmaVPr, 1e-6) * 2 * r.Le * genislik / gSiy;
            // A zero capacity gives the ratio 999.
            double kop = ta > 1e-9 ? r.Tmax / ta : 999;
            double siy = pr > 1e-9 ? r.Tmax / pr : 999;
            // Pi is shared in proportion Le/ΣLe, times sh for steel. The seismic ratios allow 1.33
            // times the capacity.
            double tmd = sismik && leToplam > 1e-9 ? pi * r.Le / leToplam * (geo ? 1 : sh) : 0;
            double sisKop = sismik && ta > 1e-9 ? (r.Tmax + tmd) / (ta * 1.33) : 0;
            double sisSiy = sismik && pr > 1e-9 ? (r.Tmax + tmd) / (pr * 1.33) : 0;
            // The connection strength is converted to t, per sh for geosynthetics; the ratio is 0
            // when no strength is given.
            double bagOran = wall.MseBaglantiDayanimi > 1e-9 ? r.Tmax / (wall.MseBaglantiDayanimi / 9.807 * (geo ? sh : 1)) : 0;
            // Length needed for pullout: Le with Pr = Tmax, plus the active zone.
            double leGerekli = r.Tmax / Math.Max(1e-9, fYildiz * alfa * Math.Max(sigmaVPr, 1e-6) * 2 * genislik / gSiy);
            // The needed length is the largest over all rows of 0.7H or La plus at least 0.9 m of
            // the pullout Le.
            gerekliL = Math.Max(gerekliL, Math.Max(0.7 * H, r.La + Math.Max(0.9, leGerekli)));
            enKop = Math.Max(enKop, kop); enSiy = Math.Max(enSiy, siy);
            enSisKop = Math.Max(enSisKop, sisKop); enSisSiy = Math.Max(enSisSiy, sisSiy); enBag = Math.Max(enBag, bagOran);
            // ara.Count − i numbers the bottom row 1, so the top row is N, as in the DXF labels.
            siralar.Add(new RetainingMseSira(ara.Count - i, r.Z, r.SigmaV, r.K, r.SigmaH, r.Tmax, ta, kop, r.La, r.Le, fYildiz, pr, siy,
                Tmd: tmd, SismikKopmaOrani: sisKop, SismikSiyrilmaOrani: sisSiy, BaglantiOrani: bagOran,
                SigmaVPr: sigmaVPr, Y: topY - r.Z, ZUst: r.ZUst, ZAlt: r.ZAlt, Svt: r.Svt,
                SigmaHUst: r.K * ka * (gammaR * r.ZUst + q), SigmaHAlt: r.K * ka * (gammaR * r.ZAlt + q), SigmaHOrt: r.SigmaH,
                Alfa: alfa, Genislik: genislik));
        }
        // Only adds a note; the checks above still run.
        if (L < 0.7 * H - 1e-6)
            notlar.Add(OrtakDil.K("Donatı boyu L = {0:0.00} m, 0,7·H = {1:0.00} m asgarisinin altında.", L, 0.7 * H));

        // !geo marks inextensible reinforcement for the compound check.
        var bilesik = RetainingMseBilesik.Hesapla(wall, siralar, kav, q, !geo, sh, gammaR, phiR, BilesikHedefi(wall));
        var ayrinti = new RetainingMseHesapAyrintisi(H, H, L, wall.MseStripVerticalSpacing, sh, phiR, gammaR, ka, q, 0, lrfd, geo,
            hasir, wall.MseDonatiTipi, ta, settings.MseCelikCalismaOrani, wall.MseCelikFy, acNet, tNet, rf, tult, gKop, gSiy, phiR, double.NaN,
            false, sismik, kav, wa, pi, n, ara.Count > 0 ? ara[0].K : 1, ara.Count > 0 ? ara[^1].K : 1, false, false,
            wall.MseBaglantiDayanimi, Math.Tan((45 - phiR / 2) * Math.PI / 180.0));
        return new RetainingMseIcSonucu(true, OrtakDil.Sec("Hesaplandı.", "Computed."), enKop, enSiy, gerekliL, siralar, notlar,
            enSisKop, enSisSiy, enBag, sismik, bilesik.Fs, bilesik.FsSismik, bilesik.Hedef, bilesik.Hesaplandi, bilesik.KesilenDonati, ayrinti);
    }
}
