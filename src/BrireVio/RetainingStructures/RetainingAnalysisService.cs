/*
 * Computes retaining-wall earth-pressure and seismic inputs and runs the load cases built on them.
 * Seismic turns Sds and R into kh, kv and two inclination angles. ActiveCoefficient and
 * PassiveCoefficient evaluate Coulomb-type coefficients, returning NaN where the expression is
 * undefined. AnalyzeAll runs one static case and then two seismic cases with opposite kv signs,
 * passing the static vertical and horizontal loads into them when the settings ask for it.
 * Governing picks the lowest-scoring result, and the remaining helpers report base-layer and
 * undrained-cohesion state or build localized text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;

namespace BrireVio.RetainingStructures;

public static partial class RetainingAnalysisService
{
    /// <summary>
    /// Multiplying by this converts degrees to radians; dividing by it converts radians back to
    /// degrees.
    /// </summary>
    private const double Deg = Math.PI / 180.0;

    /// <summary>"Arka yüz eğimi ψ, θ+δ'dan küçük — M-O tanımsız" sabit gerekçe metni.</summary>
    public const string MoTanimsizGerekce = "arka yüz eğimi ψ, θ+δ'dan küçük — M-O tanımsız";

    /// <summary>"Kp tanımsız (16.25 köşeli parantez ≤ 0)" sabit gerekçe metni.</summary>
    public const string KpTanimsizGerekce = "Kp tanımsız (16.25 köşeli parantez ≤ 0)";

    /// <summary>Kuvvet/moment kolu hesabında çok noktalı sınıra uygulanan yansıma çarpanı.</summary>
    public const double YansimaCarpani = 1.0;

    public static RetainingSeismic Seismic(double sds, double r)
    {
        // R is floored at 0.1 so the division below never hits zero or a negative value; a
        // negative Sds is treated as zero. For example, Sds=1.0 and R=2 give kh=0.2 and kv=0.1, so
        // mo=atan(0.2/0.9)≈12.53° and li=atan(0.2/1.1)≈10.30°.
        r = Math.Max(0.1, r);
        double kh = 0.4 * Math.Max(0, sds) / r;
        double kv = 0.5 * kh;
        // The 1−kv denominator is floored at 1e-6 so that kv≥1 cannot divide by zero or flip the
        // sign.
        double mo = Math.Atan(kh / Math.Max(1e-6, 1 - kv)) / Deg;
        double li = Math.Atan(kh / (1 + kv)) / Deg;
        return new RetainingSeismic(kh, kv, mo, li);
    }

    public static double ActiveCoefficient(double phiDeg, double deltaDeg, double betaDeg, double thetaDeg, double psiDeg = 90.0)
    {
        double phi = ClampAngle(phiDeg) * Deg;
        double delta = ClampAngle(deltaDeg) * Deg;
        double beta = Math.Clamp(betaDeg, -45, 45) * Deg;
        double theta = Math.Clamp(thetaDeg, -45, 45) * Deg;
        double psi = Math.Clamp(psiDeg, 45, 135) * Deg;
        // This NaN corresponds to the MoTanimsizGerekce case. The check uses clamped angles, so ψ
        // below 45° is evaluated as 45°.
        if (psi - theta - delta <= 1e-9) return double.NaN; // ψ < θ+δ — ham payda kırpılmasın
        double sinPsiPhiTheta = Math.Pow(Math.Sin(psi + phi - theta), 2);
        double denom = Math.Cos(theta) * Math.Pow(Math.Sin(psi), 2) * SafeSin(psi - theta - delta);
        // This compares the raw degree inputs, not the clamped ones. When β exceeds φ−θ, the root
        // term is dropped and the result is sin²(ψ+φ−θ) divided by the bare denominator. Check:
        // φ=30, δ=β=θ=0, ψ=90 gives 0.75/(1·1.5²)=0.333.
        if (betaDeg <= phiDeg - thetaDeg)
        {
            double under = SafeRatio(Math.Sin(phi + delta) * Math.Sin(phi - beta - theta), SafeSin(psi - theta - delta) * SafeSin(psi + beta));
            double sq = 1 + Math.Sqrt(Math.Max(0, under));
            return SafePositive(sinPsiPhiTheta / (denom * sq * sq));
        }
        return SafePositive(sinPsiPhiTheta / denom);
    }

    public static double PassiveCoefficient(double phiDeg, double betaDeg, double thetaDeg, double psiDeg = 90.0)
    {
        double phi = ClampAngle(phiDeg) * Deg;
        double beta = Math.Clamp(betaDeg, -45.0, 45.0) * Deg;
        double theta = Math.Clamp(thetaDeg, -45.0, 45.0) * Deg;
        double psi = Math.Clamp(psiDeg, 45.0, 135.0) * Deg;
        double sinPsiPhiTheta = Math.Pow(Math.Sin(psi + phi - theta), 2);
        double denom = Math.Cos(theta) * Math.Pow(Math.Sin(psi), 2) * SafeSin(psi + theta);
        double under = SafeRatio(Math.Sin(phi) * Math.Sin(phi + beta - theta), SafeSin(psi + theta) * SafeSin(psi + beta));
        // Wall friction does not appear here. Check: φ=30, β=θ=0, ψ=90 gives under=0.25, root=0.5
        // and Kp=0.75/0.25=3.
        double root = 1 - Math.Sqrt(Math.Max(0, under));
        // This NaN corresponds to the KpTanimsizGerekce case.
        if (root <= 1e-9) return double.NaN; // Coulomb: 1−√(…)=0 tekilliği
        return SafePositive(sinPsiPhiTheta / (denom * root * root));
    }

    /// <summary>Taban tabakası (taban düzleminin hemen altı) bilgisi: (isim, üstTabanDerinliği,
    /// altTabanDerinliği, H).</summary>
    public static (string Ad, double Ust, double Alt, double H) TabanTabakasiBilgisi(RetainingWallAlternative wall)
    {
        double H = Math.Max(0.1, wall.Height);
        // b is the larger of the height and the vertical span from the wall top down to the lowest
        // polygon point. An empty polygon falls back to H.
        double b = Math.Max(H, wall.WallPolygon.Count > 0 ? (RetainingGeometry.WallTopY(wall) - wall.WallPolygon.Min(p => p.Y)) : H);
        RetainingSoil taban = TabanZemini(wall, b);
        // Top and bottom depths are reordered with Min and Max, so the result is ordered even if
        // the layer stores them reversed.
        return (taban.Name ?? string.Empty, Math.Min(taban.TopDepth, taban.BottomDepth), Math.Max(taban.TopDepth, taban.BottomDepth), b);
    }

    /// <summary>Drenajsız-Cu kilitlemesinin girdisi: (etkin?, taban kohezyonu sıfırdan farklı mı?,
    /// taban tabakası adı, taban tabakası kohezyonu).</summary>
    public static (bool Etkin, bool TbdyFarkli, string TabanTabakaAdi, double TabanTabakaCu) DrenajsizCuDurumu(RetainingWallAlternative wall)
    {
        // Only an undrained base activates the lock; every other drainage setting returns inactive
        // with empty values.
        if (wall.TabanDrenaji != RetainingTabanDrenaji.Drenajsiz) return (false, false, string.Empty, 0);
        double H = Math.Max(0.1, wall.Height);
        double b = Math.Max(H, wall.WallPolygon.Count > 0 ? (RetainingGeometry.WallTopY(wall) - wall.WallPolygon.Min(p => p.Y)) : H);
        RetainingSoil taban = TabanZemini(wall, b);
        // A base layer that already has a positive Cu needs no lock. Note that the cohesion field
        // is returned here, not Cu.
        if (taban.Cu > 1e-9) return (false, false, taban.Name, taban.Cohesion);
        bool farkli = taban.Cohesion > 1e-9;
        // With Cu≈0, the lock stays active unless the user has confirmed Cu=c and the layer has
        // nonzero cohesion. With zero cohesion it is always active.
        return (!(wall.DrenajsizCuEsitCOnay && farkli), farkli, taban.Name, taban.Cohesion);
    }

    /// <summary>e için "(arka/topuk tarafına)"/"(ön/burun tarafına)"/"(ortada)" etiketli
    /// metin üretir. <paramref name="bicim"/> yalnız e'nin mutlak değerinin biçimidir.</summary>
    public static string EksantrisiteYonlu(double e, string bicim = "0.000")
    {
        // Values under 0.0005 in magnitude read as centred, which matches what rounds to 0.000 in
        // the default format. A negative e points to the heel and a positive e to the toe.
        string yon = Math.Abs(e) < 0.0005 ? QuadeLin.Ortak.OrtakDil.Sec("(ortada)", "(centred)")
            : e < 0 ? QuadeLin.Ortak.OrtakDil.Sec("(arka/topuk tarafına)", "(toward the back/heel)")
            : QuadeLin.Ortak.OrtakDil.Sec("(ön/burun tarafına)", "(toward the front/toe)");
        return "e = " + Math.Abs(e).ToString(bicim) + " m " + yon;
    }

    /// <summary>" • " ile ayrılmış açıklama metnini parça parça etkin dile çevirir;
    /// "UYARI: " ve "Not: " önekleri ayrıca çevrilir.</summary>
    public static string MesajDilde(string mesaj)
    {
        // The message is only processed in English mode; otherwise it is returned unchanged, with
        // null becoming empty.
        if (string.IsNullOrEmpty(mesaj) || !QuadeLin.Ortak.OrtakDil.IngilizceMi) return mesaj ?? string.Empty;
        string[] esitler = mesaj.Split("  •  ", StringSplitOptions.None);
        for (int i = 0; i < esitler.Length; i++)
        {
            string parca = esitler[i];
            if (parca.Length == 0) continue;
            // Pieces that are not detected as Turkish only pass through Metin and skip prefix
            // handling.
            if (!QuadeLin.Ortak.OrtakDil.TurkceMi(parca))
            {
                esitler[i] = QuadeLin.Ortak.OrtakDil.Metin(parca);
                continue;
            }
            string onEk = "";
            string[,] onEkler = new[,] { { "UYARI: ", "WARNING: " }, { "Not: ", "Note: " } };
            for (int k = 0; k < onEkler.GetLength(0); k++)
            {
                string tr = onEkler[k, 0], en = onEkler[k, 1];
                // The prefix is stripped only when translating the whole piece still leaves
                // Turkish text, so a whole-piece translation keeps its own prefix.
                if (parca.StartsWith(tr, StringComparison.Ordinal) && QuadeLin.Ortak.OrtakDil.TurkceMi(QuadeLin.Ortak.OrtakDil.Metin(parca)))
                {
                    onEk = en;
                    parca = parca[tr.Length..];
                    break;
                }
            }
            string govde = QuadeLin.Ortak.OrtakDil.Metin(parca);
            if (QuadeLin.Ortak.OrtakDil.TurkceMi(govde))
            {
                // If the bare body is not translated, it is retried with the separator prepended,
                // and the separator is then removed from the translated result.
                string birlesik = QuadeLin.Ortak.OrtakDil.Metin("  •  " + parca);
                if (!QuadeLin.Ortak.OrtakDil.TurkceMi(birlesik))
                {
                    string cevirisi = (birlesik.StartsWith("  •  ", StringComparison.Ordinal)
                        ? birlesik["  •  ".Length..]
                        : birlesik.TrimStart(' ', '•'));
                    govde = cevirisi;
                }
            }
            esitler[i] = onEk + govde;
        }
        return string.Join("  •  ", esitler);
    }

    public static IReadOnlyList<RetainingAnalysisResult> AnalyzeAll(RetainingWallAlternative wall, RetainingModuleSettings settings, bool derzTaramasi = true)
    {
        // Kuyu temelde gömme derinliği kuyu temel yüksekliğine eşitlenir.
        if ((wall.KuyuDepremKapali(settings) && wall.Sds > 1e-9) ||
            (wall.Template == RetainingTemplate.KuyuTemel && Math.Abs(wall.Embedment - wall.KuyuTemelYuksekligi) > 1e-9))
        {
            // The wall is cloned before Sds or Embedment is changed, so the caller's object is not
            // modified.
            wall = wall.DeepClone();
            // With Sds set to zero, both seismic cases below run with kh=kv=0.
            if (wall.KuyuDepremKapali(settings)) wall.Sds = 0; // deprem tamamen devre-dışı
            if (wall.Template == RetainingTemplate.KuyuTemel) wall.Embedment = wall.KuyuTemelYuksekligi;
        }
        RetainingSeismic s = Seismic(wall.Sds, wall.R);
        // The static case runs first because its VerticalNet and HorizontalDemand feed both
        // seismic cases when TasimaEgiklikStatikYuklerle is set.
        RetainingAnalysisResult statik = Analyze(wall, settings, "STATİK", 0, 0, null, null, derzTaramasi);
        double? hedefStatik = settings.TasimaEgiklikStatikYuklerle ? statik.VerticalNet : null;
        double? yatayStatik = settings.TasimaEgiklikStatikYuklerle ? statik.HorizontalDemand : null;
        return new[]
        {
            statik,
            Analyze(wall, settings, "DEPREM +kv / θ(1−kv)", s.Kh, s.Kv, hedefStatik, yatayStatik, derzTaramasi),
            Analyze(wall, settings, "DEPREM −kv / θ(1+kv)", s.Kh, -s.Kv, hedefStatik, yatayStatik, derzTaramasi)
        };
    }

    public static RetainingAnalysisResult StatikTaban(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // The wall is used as given, without the seismic-off or embedment adjustments that
        // AnalyzeAll makes, and the joint scan is off.
        return Analyze(wall, settings, "STATİK", 0, 0, null, null, false);
    }

    /// <summary>Tüm senaryolar içinden en düşük güvenlik oranını veren senaryoyu döndürür.</summary>
    public static RetainingAnalysisResult Governing(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        return AnalyzeAll(wall, settings).OrderBy(r =>
            {
                double gamma = r.CaseName.Contains("DEPREM") ? settings.GammaRDev : settings.GammaRDevStatic;
                // The score is the smallest of overturning divided by its partial factor, sliding,
                // and the inverse of bearing utilization. For example, 3.0/1.5=2.0, sliding 1.8
                // and utilization 0.8 (giving 1.25) score 1.25. OrderBy is stable, so on a tie the
                // earlier case (static first) is chosen.
                return Math.Min(r.OverturningRatio / Math.Max(1e-6, gamma),
                       Math.Min(r.SlidingRatio, 1.0 / Math.Max(1e-6, r.BearingUtilization)));
            }).First();
    }
}
