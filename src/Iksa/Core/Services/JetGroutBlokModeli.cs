using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// §15 jet grout bloğu: kazı yüzeyinin altında blok derinliği içindeki tabakanın kohezyonu ve drenajsız
/// kayma dayanımı, jet bloğu dayanımıyla (<c>η·qu/2</c>) alan oranı × geometrik örtüşme oranında; elastisite
/// ve ödometre modülleri ise jet modülüyle alan oranında harmanlanır. Dönüşüm YALNIZ <see cref="Etkin"/>
/// iken yapılır; aksi hâlde tabaka aynen döner.
/// </summary>
public static class JetGroutBlokModeli
{
    /// <summary>Etkin mi: blok var, derinlik ve genişlik pozitif VE duvar fore kazıklı perde ya da diyafram.</summary>
    public static bool Etkin(ShoringSection s)
    {
        var b = s.JetBlok;
        var e = b is { Var: true, DerinlikM: > 1e-6, GenislikM: > 1e-6 };
        return e && s.WallType is WallType.BoredPileWall or WallType.DiaphragmWall;
    }

    /// <summary>
    /// Gerekirse tabakanın dönüştürülmüş kopyasını verir; orijinal tabaka değiştirilmez.
    /// </summary>
    public static SoilLayer Uygula(ShoringSection section, SoilLayer layer, double depth, double kaziYuzeyiDerinligi, ISet<string> warnings)
    {
        // The same instance is returned, not a copy, when the block is inactive or outside the
        // band.
        if (!Etkin(section)) return layer;
        var jet = section.JetBlok;
        // The band includes both ends: from the excavation base down to base + block depth.
        if (depth < kaziYuzeyiDerinligi - 1e-9 || depth > kaziYuzeyiDerinligi + jet.DerinlikM + 1e-9)
            return layer; // yalnız kazı yüzeyinin altındaki blok derinliği

        var alanOrani = Math.Clamp(jet.AlanOrani, 0.0, 1.0);
        var eta = Math.Clamp(jet.Eta, 0.05, 1.0);
        // Example: η 0.5, qu 2000 kPa → 500 kPa.
        var qu = eta * Math.Max(0.0, jet.QuKpa) / 2.0;
        // Geometrik örtüşme: blok derinliği × tan(45+φ'/2) blok genişliğini aşarsa örtüşme oranı düşer.
        var hakim = Math.Clamp(layer.FrictionAngle, 0.0, 60.0);
        // Example: 4 m depth, φ 30° → 4 × tan 60° ≈ 6.93 m. A 5 m width gives overlap 0.72, and
        // area ratio 0.6 gives 0.43.
        var halkaYariApex = jet.DerinlikM * Math.Tan((45.0 + hakim / 2.0) * Math.PI / 180.0);
        var ortusme = halkaYariApex > jet.GenislikM ? jet.GenislikM / halkaYariApex : 1.0;
        var oran = alanOrani * ortusme;

        var sonuc = layer.Kopya();
        sonuc.Name = layer.Name + "jet.tabanAdiEki";
        sonuc.EffectiveCohesion = oran * qu + (1.0 - oran) * layer.EffectiveCohesion;
        sonuc.UndrainedShearStrength = oran * qu + (1.0 - oran) * layer.UndrainedShearStrength;
        // Stiffness blends by area ratio alone; overlap reduces only strength.
        sonuc.YoungModulus = alanOrani * Math.Max(0.0, jet.EJetKpa) + (1.0 - alanOrani) * layer.YoungModulus;
        sonuc.OedometricModulus = alanOrani * Math.Max(0.0, jet.EJetKpa) + (1.0 - alanOrani) * layer.OedometricModulus;

        // warnings is a set, so the same message from repeated depths is kept once.
        warnings.Add(Dil.C("jet.uygulandi", jet.DerinlikM, jet.GenislikM, alanOrani, eta, jet.QuKpa));
        if (ortusme < 0.999999999)
            warnings.Add(Dil.C("jet.ortusmeSıkı", halkaYariApex, jet.GenislikM, ortusme));
        return sonuc;
    }
}
