using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Sığ temel taşıma gücü — Meyerhof/Hansen taşıma gücü denklemi.
///
/// FORMÜL (<c>phi_k</c> üzerinden):
/// <code>
///   qf = c·Nc·Sc·Dc + q·Nq·Sq·Dq + ½·γ·B·Nγ·Sγ·Dγ
///   Nq = e^(π·tanφ)·tan²(45° + φ/2)     Nc = (Nq − 1)/tanφ     Nγ = 2·(Nq + 1)·tanφ
///   Hansen şekil/derinlik çarpanları  (φ ≈ 0'da Nc = 5.14, Nq = 1, Nγ = 0)
///   qtasarım = qf / γRv,           KullanimOrani = taban / qtasarım  →  ≤1.0 = sağlandı
/// </code>
///
/// SINIRLAR (rapor metninde de belirtilir):
/// <list type="bullet">
/// <item><b>φ ≈ 0 (drenajsız)</b>: Nq → 1, Nγ → 0, Nc → 5.14 sınırı uygulanır; formülün tanφ → 0 iken
///   tanımsız kalması engellenir.</item>
/// <item><b>Pasif/aktif basınç ≠ taşıma gücü</b> — bu hesap <i>yalnız yüzeysel temel zeminin kapasitesi</i>.
///   Yapının duvar kamasının içinde olup olmadığı ayrıca raporlanır.</item>
/// </list>
/// </summary>
public static class SigTemelTasimaGucu
{
    /// <summary>
    /// Kısmi güvenlik katsayısı <c>γRv</c>; sabit <b>1.4</b>, girdi olarak alınmaz.
    /// </summary>
    public const double GammaRv = 1.4;

    /// <summary>Drenajsız kohezyon sınırı <c>Nc(φ=0) = 5.14</c> (Bowles/Terzaghi).</summary>
    public const double NcDrenajsiz = 5.14;

    /// <summary>φ_k katsayılarını üretir. φ(derece) → Nc/Nq/Nγ + Hansen çarpanları.</summary>
    public static TasimaGucuKatsayilari Katsayilar(double phiDerece, double bM, double lM, double dfM)
    {
        // φ is clamped to 0–50° before use, so negative or very large inputs give the 0° or 50°
        // factors rather than failing.
        var phi = Math.Clamp(phiDerece, 0.0, 50.0) * Math.PI / 180.0;
        var tanPhi = Math.Tan(phi);
        var sinPhi = Math.Sin(phi);

        double nq, nc, nGamma;
        if (phi < 1e-6)
        {
            nq = 1.0;
            nc = NcDrenajsiz;
            nGamma = 0.0;
        }
        else
        {
            // Worked example: φ = 30° gives Nq ≈ 3 · 6.13 ≈ 18.40, then Nc ≈ 17.40 / 0.577 ≈ 30.14
            // and Nγ ≈ 2 · 19.40 · 0.577 ≈ 22.40.
            nq = Math.Pow(Math.Tan(Math.PI / 4.0 + phi / 2.0), 2.0) * Math.Exp(Math.PI * tanPhi);
            nc = (nq - 1.0) / tanPhi;
            nGamma = 2.0 * (nq + 1.0) * tanPhi;
        }

        // B/L is capped at 1. A length of zero or less means a strip footing (aspect 0), which
        // makes Sc, Sq and Sγ all equal 1.
        var aspect = lM > 1e-9 ? Math.Clamp(bM / lM, 0.0, 1.0) : 0.0;
        var sc = nc > 1e-9 ? 1.0 + aspect * nq / nc : 1.0;
        var sq = 1.0 + aspect * tanPhi;
        var sGamma = Math.Max(0.6, 1.0 - 0.4 * aspect);
        // A width of zero would divide Df by zero, so the depth factor falls back to 1.
        var dq = bM > 1e-9 ? 1.0 + 2.0 * tanPhi * Math.Pow(1.0 - sinPhi, 2.0) * Math.Atan(dfM / bM) : 1.0;
        // For φ = 0, Dc uses the 0.4·atan(Df/B) form. For φ > 0 it comes from Dq, and there
        // nc·tanφ = Nq − 1 is above zero, so the division is defined.
        var dc = phi < 1e-6
            ? 1.0 + 0.4 * (bM > 1e-9 ? Math.Atan(dfM / bM) : 0.0)
            : dq - (1.0 - dq) / (nc * tanPhi);
        var dGamma = 1.0; // Hansen: dγ = 1
        return new TasimaGucuKatsayilari(nq, nc, nGamma, sq, sc, sGamma, dq, dc, dGamma);
    }

    /// <summary>Meyerhof taşıma gücü denklemi → karakteristik ultimat kapasite qf (kPa).</summary>
    public static double KarakteristikKapasite(
        double cKpa,
        double phiDerece,
        double gammaKnM3,
        double bM,
        double lM,
        double dfM,
        double ortuYukuKpa)
    {
        var k = Katsayilar(phiDerece, bM, lM, dfM);
        return cKpa * k.Nc * k.Sc * k.Dc
               + ortuYukuKpa * k.Nq * k.Sq * k.Dq
               + 0.5 * gammaKnM3 * bM * k.NGamma * k.SGamma * k.DGamma;
    }

    /// <summary>
    /// Yüzeysel temel (<c>section.Surcharges</c> içinde etkin ve <c>YapiMi = true</c> olanlar) için kapasite/kullanım dökümü.
    /// </summary>
    public static List<TemelTasimaGucuSonucu> Hesapla(ProjectModel project, ShoringSection section)
    {
        var result = new List<TemelTasimaGucuSonucu>();
        var yapilar = section.Surcharges
            .Where(s => s.Active && s.YapiMi)
            .OrderBy(s => s.DistanceFromWall)
            .ToList();
        // Returns before the wedge is built, so sections without active structures never need a
        // wedge solution.
        if (yapilar.Count == 0)
        {
            return result;
        }

        // Duvar kaması; yapının kamanın içinde olup olmadığı rapor notu içindir.
        var wedgeRun = AnchorFreeZoneCalculator.Build(project, section);

        foreach (var yapi in yapilar)
        {
            var b = yapi.Width;
            var df = yapi.DepthFromTop;
            // A width near zero cannot be used in B·Nγ or Df/B, so the row is reported as not
            // applicable.
            if (b <= 1e-6)
            {
                result.Add(new TemelTasimaGucuSonucu { UygulanabilirMi = false, YapiAdi = yapi.Name, UygulanmamaNedeni = aya.bcb.aUQ() });
                continue;
            }

            // Temel zemini: df'in hemen altındaki katman.
            var soil = BulTemelZemini(project, section, df + 0.01);
            if (soil is null)
            {
                result.Add(new TemelTasimaGucuSonucu { UygulanabilirMi = false, YapiAdi = yapi.Name, UygulanmamaNedeni = Dil.C(aya.bcb.aUq(), df) });
                continue;
            }

            var drained = soil.StressState == StressState.Undrained;
            var cZemin = drained ? soil.UndrainedShearStrength : soil.EffectiveCohesion;
            var phiZemin = drained ? 0.0 : soil.FrictionAngle;
            var gamma = soil.NaturalUnitWeight;
            // Overburden is the thickness-weighted mean unit weight times Df. Example: 1 m at 18
            // kN/m³ over 1 m at 20 kN/m³ with Df = 2 m gives 19 · 2 = 38 kPa.
            var ortu = OrtuYukuOrtalamaKpa(project, section, df) * df;
            // Length 0 is passed on purpose, so every structure is treated as a strip footing.
            var katsayilar = Katsayilar(phiZemin, b, 0.0, df);
            var qf = KarakteristikKapasite(cZemin, phiZemin, gamma, b, 0.0, df, ortu);
            var qTasarim = qf / GammaRv;
            var taban = yapi.Load;
            var kama = wedgeRun.WedgeAngleDegrees * Math.PI / 180.0;
            // Horizontal reach of the wedge at ground level is H / tan(angle). Example: H = 6 m at
            // 60° gives about 3.46 m.
            var kamaYatay = section.Excavation.Height / Math.Tan(kama);
            // The comparison is strict, so a structure exactly at the wedge edge counts as
            // outside.
            var kamaIcinde = yapi.DistanceFromWall < kamaYatay;

            var sonuc = new TemelTasimaGucuSonucu
            {
                YapiAdi = yapi.Name,
                GenislikBM = b,
                DerinlikDfM = df,
                DuvaraUzaklikM = yapi.DistanceFromWall,
                KohezyonKpa = cZemin,
                SurtunmeAcisiDerece = phiZemin,
                BirimAgirlikKnM3 = gamma,
                OrtuYukuKpa = ortu,
                Katsayilar = katsayilar,
                KarakteristikKapasiteKpa = qf,
                TasarimKapasiteKpa = qTasarim,
                GammaRv = GammaRv,
                TabanGerilmesiKpa = taban,
                KullanimOrani = qTasarim > 1e-9 ? taban / qTasarim : double.PositiveInfinity,
                Saglandi = taban <= qTasarim + 1e-9,
                KamaIcinde = kamaIcinde,
            };
            if (drained)
            {
                sonuc.Notlar.Add(Dil.C(aya.bcb.aUR(), NcDrenajsiz, cZemin));
            }
            if (kamaIcinde)
            {
                sonuc.Notlar.Add(Dil.C(aya.bcb.aUr(), yapi.DistanceFromWall, kamaYatay));
            }
            sonuc.Notlar.Add(aya.bcb.aUS());
            result.Add(sonuc);
        }

        return result;
    }

    /// <summary>Belirtilen derinliği içeren ilk zemin katmanı.</summary>
    private static SoilLayer? BulTemelZemini(ProjectModel project, ShoringSection section, double depthM)
    {
        var layers = project.SoilFor(section).OrderBy(l => l.Number).ToList();
        double elapsed = 0.0;
        foreach (var l in layers)
        {
            var next = elapsed + l.Thickness;
            // Uses <=, so a depth equal to a layer's bottom belongs to that layer. Returns null
            // when the depth is below all layers.
            if (depthM <= next)
            {
                return l;
            }
            elapsed = next;
        }
        return null;
    }

    private static double OrtuYukuOrtalamaKpa(ProjectModel project, ShoringSection section, double depthM)
    {
        // Guards the division by depthM at the end. A surface footing carries no overburden.
        if (depthM <= 1e-9)
        {
            return 0.0;
        }
        var layers = project.SoilFor(section).OrderBy(l => l.Number).ToList();
        double elapsed = 0.0;
        double sum = 0.0;
        foreach (var l in layers)
        {
            var next = elapsed + l.Thickness;
            // Only the part of each layer above depthM counts. A layer entirely below it
            // contributes zero.
            var hInLayer = Math.Max(0.0, Math.Min(next, depthM) - elapsed);
            sum += l.NaturalUnitWeight * hInLayer;
            elapsed = next;
            if (elapsed >= depthM)
            {
                break;
            }
        }
        return sum / depthM;
    }
}
