/*
 * Checks whether a bored pile wall section is long enough and whether its horizontal displacement
 * stays within limits, using Winkler springs on the excavation side. Hesapla first rejects
 * sections it cannot evaluate and returns a result with a localized reason. Otherwise it derives
 * pile EI and an averaged subgrade modulus from BornozelYayInce, and refines the characteristic
 * length l0 from them. It then sets the required length to h1 + π·l0 and the displacement limit to
 * h1/250.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public sealed class KazikBoyuSonucu
{
    public bool UygulanabilirMi { get; init; } = true;
    public string UygulanmamaNedeni { get; init; } = string.Empty;

    public double EiKnm2 { get; init; }
    public double CapM { get; init; }
    public double KhKnM3 { get; init; }
    public double LoM { get; init; }
    public double H1M { get; init; }
    public double LminM { get; init; }
    public double MevcutBoyM { get; init; }
    public double MevcutGommeM { get; init; }
    /// <summary>
    /// The 1e-9 tolerance lets an existing length exactly equal to the minimum count as sufficient.
    /// </summary>
    public bool BoyYeterli => MevcutBoyM + 1e-9 >= LminM;
    public double EtkiliGenislikM { get; init; }

    public double DeplasmanMaksMm { get; init; }
    public double DeplasmanSinirMm { get; init; }
    public bool DeplasmanSaglandi => DeplasmanMaksMm <= DeplasmanSinirMm + 1e-9;
    public List<string> Notlar { get; } = [];
}

/// <summary>
/// Fore kazıklı perdede, kazı tarafındaki Winkler zemin yaylarına göre en küçük
/// kazık boyu ile yatay deplasman sınırının kontrolü.
/// </summary>
public static class KazikBoyuKontrolu
{
    /// <summary>
    /// The displacement limit is h1 divided by this value; for example, h1 = 5 m gives 5 / 250 ×
    /// 1000 = 20 mm.
    /// </summary>
    public const double DeplasmanPayda = 250.0;

    public static KazikBoyuSonucu Hesapla(
        ProjectModel project,
        ShoringSection section,
        InitialStressAnalysisResult analiz)
    {
        if (section.WallType != WallType.BoredPileWall)
        {
            return new KazikBoyuSonucu { UygulanabilirMi = false, UygulanmamaNedeni = Dil.C("kazik_boy.hesap.iksa_tipi") };
        }

        if (analiz == null || analiz.ExcavationSide.Count == 0)
        {
            return new KazikBoyuSonucu { UygulanabilirMi = false, UygulanmamaNedeni = Dil.C("kazik_boy.hesap.analiz_yok") };
        }

        double exT = Math.Max(0, section.Excavation.Height);
        double exeH = section.Wall.Height;
        double balD = Math.Max(0.1, section.Wall.PileDiameter);
        // Spacing is never below the diameter, so the EI per pile is the per-metre rigidity times
        // at least one diameter of width.
        double spacing = Math.Max(balD, section.Wall.PileSpacing);

        // The excavation must be at least 0.3 m deep and the embedment at least 0.1 m.
        if (exT < 0.3 || exeH - exT < 0.1)
        {
            return new KazikBoyuSonucu { UygulanabilirMi = false, UygulanmamaNedeni = Dil.C("kazik_boy.hesap.ozel_boyut") };
        }

        double ei = analiz.WallSection.FlexuralRigidityPerMeter * spacing;
        if (ei <= 1e-9)
        {
            return new KazikBoyuSonucu { UygulanabilirMi = false, UygulanmamaNedeni = Dil.C("kazik_boy.hesap.ei_sifir") };
        }

        // Yay bölgesi kazı tabanından (ya da kazı tarafı zemin yüzeyinden) başlar.
        double ustM = analiz.ExcavationSideSurfaceDepth > 0 ? analiz.ExcavationSideSurfaceDepth : exT;
        // The first kh is averaged over the full embedment length, measured down from the top of
        // the spring zone.
        double kh = BornozelYayInce(analiz, ustM, ustM + (exeH - exT));
        if (kh <= 1e-9)
        {
            return new KazikBoyuSonucu { UygulanabilirMi = false, UygulanmamaNedeni = Dil.C("kazik_boy.hesap.kh_sifir") };
        }

        // l0 = (4·EI / (kh·D))^0.25. With EI = 100000, kh = 20000 and D = 0.8: 400000 / 16000 =
        // 25, so l0 ≈ 2.236 m.
        double l0 = Math.Pow(4.0 * ei / (kh * balD), 0.25);

        // kh, tabandan l0 derinliğine kadar ortalanır; l0 değiştikçe birkaç kez yenilenir.
        for (int iter = 0; iter < 3; iter++)
        {
            // The loop runs a fixed three times. If no spring falls within the new range, the
            // previous kh and l0 are kept.
            double newKh = BornozelYayInce(analiz, ustM, ustM + l0);
            if (newKh <= 1e-9)
            {
                break;
            }
            kh = newKh;
            l0 = Math.Pow(4.0 * ei / (kh * balD), 0.25);
        }

        // Only non-passive anchors and struts lying more than 0.05 m above the excavation base
        // count as supports.
        var askiNoktalari = section.Anchors.Where(a => !a.Passive).Select(a => a.Depth)
            .Concat(section.Struts.Select(s => s.Depth))
            .Where(d => d < exT - 0.05)
            .ToList();

        // h1 runs from the deepest support to the excavation base. Example: exT = 8 with supports
        // at 2 and 5 gives h1 = 3. With no supports, h1 is the whole excavation height.
        double h1 = askiNoktalari.Count > 0
            ? exT - askiNoktalari.Max()
            : exT;

        // Example: h1 = 3 and l0 = 2.236 give 3 + π·2.236 ≈ 10.02 m.
        double lMin = h1 + Math.PI * l0;
        // The largest absolute node displacement is used. If there are no nodes, the stored
        // maximum is used instead. The value is scaled by 1000 to millimetres below.
        double maxDisp = analiz.WallSpringSolution.Nodes.Count > 0
            ? analiz.WallSpringSolution.Nodes.Max(n => Math.Abs(n.HorizontalDisplacement))
            : analiz.WallSpringSolution.MaximumDisplacement;

        // Because spacing ≥ diameter, the effective width reduces to min(spacing, 3·D); for
        // example, spacing 3 and D = 0.8 give 2.4 m.
        var sonuc = new KazikBoyuSonucu
        {
            EiKnm2 = ei,
            CapM = balD,
            KhKnM3 = kh,
            LoM = l0,
            H1M = h1,
            LminM = lMin,
            MevcutBoyM = exeH,
            MevcutGommeM = exeH - exT,
            EtkiliGenislikM = Math.Min(Math.Max(0, spacing - balD) + balD, 3.0 * balD),
            DeplasmanMaksMm = maxDisp * 1000.0,
            DeplasmanSinirMm = h1 / DeplasmanPayda * 1000.0
        };
        sonuc.Notlar.Add(Dil.C("kazik_boy.hesap.not_bornozel"));
        if (askiNoktalari.Count > 0)
        {
            sonuc.Notlar.Add(Dil.C("kazik_boy.hesap.not_h1"));
        }

        return sonuc;
    }

    /// <summary>
    /// Kazı tarafında verilen derinlik aralığındaki düğümlerin seçilmiş yatak katsayılarının
    /// ortalaması; uygun düğüm yoksa 0.
    /// </summary>
    internal static double BornozelYayInce(InitialStressAnalysisResult b, double ustM, double altM)
    {
        // Both depth bounds are inclusive within 1e-9. Nodes with no selected modulus, or a
        // non-positive one, are skipped.
        var degerler = b.ExcavationSide
            .Where(n => n.Depth >= ustM - 1e-9 && n.Depth <= altM + 1e-9 && n.SelectedSubgradeModulus is > 0)
            .Select(n => n.SelectedSubgradeModulus!.Value)
            .ToList();
        // A result of 0 makes Hesapla either reject the section or stop refining l0.
        return degerler.Count != 0 ? degerler.Average() : 0;
    }
}
