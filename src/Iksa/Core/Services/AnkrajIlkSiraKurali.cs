using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// En üst ankraj kuralı: en üst aktif ankrajın free + root/2 noktası en az
/// <see cref="GroutOrtaNoktasiEnAzM"/> m derinlikte olmalı; kama payı ve plan aralığı da denetlenir.
/// Ankraj kökleri arasındaki açıklık ise <see cref="KokArasiPayOrani"/> × (en büyük kök çapı) ile karşılaştırılır.
/// </summary>
public static class AnkrajIlkSiraKurali
{
    /// <summary>En üst ankrajın free + root/2 noktasının asgari derinliği (m).</summary>
    public const double GroutOrtaNoktasiEnAzM = 4.5;

    /// <summary>En üst ankrajın plan aralığı bu değeri aşmalıdır (m).</summary>
    public const double PlanAraligiEnAzM = 1.2;

    /// <summary>
    /// Kökler arasında gerekli net açıklığın en büyük kök (grout) çapına oranı.
    /// </summary>
    public const double KokArasiPayOrani = 0.5;

    /// <summary>
    /// Gerekli kama payı: kazı derinliğinin %20'si, en az 2 m.
    /// </summary>
    public static double Ki(double kaziDerinligiM) => Math.Max(2.0, 0.2 * Math.Max(0, kaziDerinligiM));

    /// <summary>
    /// En üst aktif ankraj için grout orta derinliği, kama payı ve plan aralığı denetiminin özeti.
    /// </summary>
    public static Durum EnUstAnkraj(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);

        // Only active anchors count, and the shallowest one is taken as the top anchor.
        var anchor = section.Anchors.Where(a => !a.Passive).OrderBy(a => a.Depth).FirstOrDefault();
        if (anchor == null)
        {
            // Ankraj yoksa güvenli durum: şu an için uyarı verilmez (veri henüz eksik olabilir).
            return new Durum(Uygulanabilir: false, AnkrajNo: 0, 0, GroutOrtaNoktasiEnAzM, 0, 0, 0, Saglaniyor: true,
                Ozet: aya.bcb.s());
        }

        var kaziDerinligi = Math.Max(0, section.Excavation.Height);
        // Example: 8 m gives the 2 m floor and 15 m gives 3 m.
        var kazi = Ki(kaziDerinligi);

        var inclRad = anchor.Inclination * Math.PI / 180d;
        // Grout mid-point depth is the head depth plus the vertical drop of the free length and
        // half the root. Example: depth 2 m, free 6 m, root 8 m at 15° gives 2 + 10·sin15° ≈ 4.59
        // m, which meets 4.5 m.
        var groutOrtaDerinlik = anchor.Depth + (anchor.FreeLength + anchor.RootLength / 2d) * Math.Sin(inclRad);
        var kazikPenetrasyonu = anchor.Depth + anchor.FreeLength * Math.Sin(inclRad);
        var kazikFreeYatay = anchor.FreeLength * Math.Cos(inclRad);

        // Friction is averaged from the end of the free length, capped at the excavation depth,
        // down to the base.
        var kazImalatFriksiyon = SettlementCalculator.WeightedAverageFrictionAngle(project, section, Math.Min(kazikPenetrasyonu, kaziDerinligi), kaziDerinligi);
        // Wedge width at the depth where the free length ends, using 45° − φ/2. It is zero when
        // that point is at or below the base. Example: H 10 m, that depth 3.55 m, φ 30° gives
        // 6.45·tan30° ≈ 3.72 m. The margin is then 6·cos15° − 3.72 ≈ 2.07 m against 2 m.
        var imalatYatay = Math.Max(0, kaziDerinligi - kazikPenetrasyonu) * Math.Tan((45d - kazImalatFriksiyon / 2d) * Math.PI / 180d);
        var kalanKaziPayiHesap = kazikFreeYatay - imalatYatay;

        // The 1e-6 tolerance lets a value equal to the limit pass despite rounding.
        var groutUygun = groutOrtaDerinlik >= GroutOrtaNoktasiEnAzM - 1e-6;
        var kazPayUygun = kalanKaziPayiHesap >= kazi - 1e-6;
        // This comparison is strict with no tolerance, so a spacing of exactly 1.2 m fails, unlike
        // the two depth checks.
        var aralikUygun = anchor.Spacing > PlanAraligiEnAzM;
        var saglandi = groutUygun && kazPayUygun && aralikUygun;

        var kusurlar = new List<string>();
        if (!groutUygun) kusurlar.Add(Dil.C(aya.bcb.V(), groutOrtaDerinlik, GroutOrtaNoktasiEnAzM));
        if (!kazPayUygun) kusurlar.Add(Dil.C(aya.bcb.v(), kalanKaziPayiHesap, kazi));
        if (!aralikUygun) kusurlar.Add(Dil.C(aya.bcb.W(), anchor.Spacing, PlanAraligiEnAzM));

        var ozet = saglandi
            ? Dil.C(aya.bcb.Y(), anchor.Number, groutOrtaDerinlik, GroutOrtaNoktasiEnAzM, kalanKaziPayiHesap, kazi, anchor.Spacing, PlanAraligiEnAzM)
            : Dil.C(aya.bcb.w(), anchor.Number) + string.Join(aya.bcb.X(), kusurlar) + aya.bcb.x();

        return new Durum(true, anchor.Number, groutOrtaDerinlik, GroutOrtaNoktasiEnAzM, kalanKaziPayiHesap, kazi, anchor.Spacing, saglandi, ozet);
    }

    /// <summary>Ankraj kökleri arasındaki açıklık kontrolünün sonucu.</summary>
    /// <param name="PlanNetM">Plan aralığından kök çapı düşülerek bulunan en küçük net açıklık.</param>
    /// <param name="SiraNetM">Ardışık ankraj sıraları arasındaki en küçük net açıklık; tek sırada NaN.</param>
    /// <param name="GerekliM">Gerekli asgari net açıklık (<see cref="KokArasiPayOrani"/> × en büyük kök çapı).</param>
    public readonly record struct KokAcikligi(double PlanNetM, double SiraNetM, double GerekliM, bool Saglaniyor, string Ozet);

    /// <summary>Aktif ankrajların kök (grout) gövdeleri arasındaki açıklık kontrolü.</summary>
    public static KokAcikligi KokAralikDurumu(ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(section);

        var list = section.Anchors.Where(a => !a.Passive).OrderBy(a => a.Depth).ToList();
        if (list.Count == 0)
        {
            return new KokAcikligi(0, 0, 0, true, Dil.C(aya.bcb.s()));
        }

        var maxGroutCap = list.Max(a => Math.Max(0.0, a.RootDiameter));
        var gerekli = KokArasiPayOrani * maxGroutCap;

        // Each anchor's spacing minus its own root diameter; the smallest value over all anchors
        // is checked.
        var netPlan = list.Min(a => Math.Max(0.0, a.Spacing) - Math.Max(0.0, a.RootDiameter));
        var planYeter = netPlan >= gerekli - 1e-9;

        var minSiraNet = double.PositiveInfinity;
        for (int i = 1; i < list.Count; i++)
        {
            var a0 = list[i - 1];
            var a1 = list[i];
            var intervalHorizontal = Math.Abs(a1.Depth - a0.Depth);
            var intervalAngleDeg = (a0.Inclination + a1.Inclination) / 2.0;
            var intervalAngleRad = intervalAngleDeg * Math.PI / 180.0;
            // The depth difference of consecutive rows times the cosine of their mean inclination
            // gives the distance across the bodies. Example: rows at 2 m and 4.5 m at 15° give
            // 2.5·cos15° ≈ 2.41 m, minus a 0.15 m root ≈ 2.26 m.
            var kesitCap = intervalHorizontal * Math.Cos(intervalAngleRad);
            var yerlesimNet = kesitCap - Math.Max(a0.RootDiameter, a1.RootDiameter);
            minSiraNet = Math.Min(minSiraNet, yerlesimNet);
        }
        // With one anchor there is no row pair, so NaN marks this case and counts as passing
        // below.
        if (double.IsPositiveInfinity(minSiraNet)) minSiraNet = double.NaN;
        var siraYeter = double.IsNaN(minSiraNet) || minSiraNet >= gerekli - 1e-9;

        var saglandi = planYeter && siraYeter;
        var siraStr = double.IsNaN(minSiraNet) ? aya.bcb.t() : minSiraNet.ToString(aya.bcb.K()) + aya.bcb.T();
        var ozet = saglandi
            ? Dil.C(aya.bcb.u(), netPlan, siraStr, gerekli)
            : Dil.C(aya.bcb.U(), netPlan, siraStr, gerekli);

        return new KokAcikligi(netPlan, minSiraNet, gerekli, saglandi, ozet);
    }

    public readonly record struct Durum(bool Uygulanabilir, int AnkrajNo, double GroutOrtaDerinlikM, double GerekliGroutDerinlikM,
        double KamaPayiM, double GerekliKamaPayiM, double PlanAraligiM, bool Saglaniyor, string Ozet);
}
