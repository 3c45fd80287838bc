namespace Renvefen.Core;

/// <summary>
/// Çekme çatlağı: derinliği (elle ya da gelişen dayanımdan, z0 = 2·cm/(γ·√Ka,m)), dolu çatlağın
/// su itkisi (½·γw·z²) ve kuru çatlak uyarısı.
/// </summary>
public static class CekmeCatlagi
{
    /// <summary>
    /// Mobilize dayanımla çatlak derinliği: cm = c/f, tanφm = tanφ/f, Ka = tan²(45° − φm/2),
    /// z0 = 2·cm/(γ·√Ka). Drenajsız zeminde z0 = 2·cu/(f·γ). γ ≤ 0 ise 0.
    /// </summary>
    public static double GelisenDerinlik(SoilLayer layer, double f)
    {
        if (layer == null || !(layer.UnitWeight > 0)) return 0.0;
        double fs = f > 0 && double.IsFinite(f) ? f : 1.0;
        double c = Math.Max(0.0, layer.EffectiveCohesion) / fs;
        if (c <= 0) return 0.0;
        double phi = Math.Max(0.0, layer.EffectiveFrictionAngle) * Math.PI / 180.0;
        double phiM = Math.Atan(Math.Tan(phi) / fs);
        double ka = Math.Pow(Math.Tan(Math.PI / 4.0 - phiM / 2.0), 2);
        return 2.0 * c / (layer.UnitWeight * Math.Sqrt(Math.Max(ka, 1e-12)));
    }

    /// <summary>
    /// Modelin çatlak derinliği: elle kipte ayardaki değer; gelişen dayanım ya da hesaplanan kipte
    /// en yüksek zemin noktasının altındaki malzemeden <see cref="GelisenDerinlik"/> (kısmi katsayı
    /// esasında zemin direnci katsayısı, en az 1; aksi halde statik gerekli güvenlik sayısı); öbür
    /// kiplerde 0.
    /// </summary>
    public static double Derinlik(SlopeModel model)
    {
        var s = model.Settings;
        switch (s.CekmeCatlagi)
        {
            case CekmeCatlagiKipi.Elle:
            case CekmeCatlagiKipi.SabitDerinlik:
                return Math.Max(0.0, s.CekmeCatlagiDerinligiM);
            case CekmeCatlagiKipi.GelisenDayanim:
            case CekmeCatlagiKipi.Hesaplanan:
            case CekmeCatlagiKipi.Kritik:
            {
                if (model.GroundSurface.Count == 0) return 0.0;
                var tepe = model.GroundSurface.Points.OrderByDescending(p => p.Y).First();
                int mi = model.Profile.MaterialAt(tepe.X, tepe.Y - 0.05);
                if (mi < 0 || mi >= model.Profile.Materials.Count) return 0.0;
                double f = s.Basis == DesignBasis.PartialFactors
                    ? Math.Max(s.Factors.EarthResistance, 1.0)
                    : s.RequiredFactorFor(AnalysisCase.Static);
                return GelisenDerinlik(model.Profile.Materials[mi], f);
            }
            default:
                return 0.0;
        }
    }

    /// <summary>Su dolu çatlağın yatay itkisi (kN/m): ½·γw·z².</summary>
    public static double SuItkisi(double derinlik, double suBirimAgirligi) =>
        derinlik > 0 ? 0.5 * Math.Max(0.0, suBirimAgirligi) * derinlik * derinlik : 0.0;

    /// <summary>
    /// Çatlak kuru kabul edildiyse ve kritik yüzey tepeye yakın çıkıyorsa, suyla dolması halinde
    /// güvenliğin düşeceğini hatırlatan not; çatlak su dolu kabul edildiyse null.
    /// </summary>
    public static string? KuruCatlakSuUyarisi(SlopeModel model, double tepeX, double kritikX, double derinlik)
    {
        if (model.Settings.CekmeCatlagiSuDolu || !(derinlik > 0)) return null;
        double itki = SuItkisi(derinlik, model.Water.WaterUnitWeight);
        return Ceviri.C("The tension crack ({0:F2} m) is assumed dry at x = {1:F2} (crest x = {2:F2}); if it fills with water, a horizontal thrust of {3:F1} kN/m acts and the factor of safety falls.",
            derinlik, kritikX, tepeX, itki);
    }
}

/// <summary>Kohezyon teriminin klasik Bishop biçimiyle karşılaştırma bilgisi.</summary>
public static class KohezyonTerimiBilgisi
{
    public static string KlasikBishopAd => Diagnostics.Pick("Bishop (klasik kohezyon terimi)", "Bishop (classic cohesion term)");

    public static string KlasikBishopNot => Diagnostics.Pick("Yalnız karşılaştırma içindir; tasarımda kullanılmaz.", "For comparison only; not used for design.");

    /// <summary>Dairesel (tam daire yaylı) yüzey mi.</summary>
    public static bool Dairesel(SlipSurface surface) =>
        surface != null && (surface.Kind == SurfaceKind.Circular || surface.Kind == SurfaceKind.CircularField);

    /// <summary>Dairesel yüzeyde klasik Bishop kohezyon terimiyle güvenlik sayısı; öbür yüzeylerde NaN.</summary>
    public static double KlasikBishopGk(SlopeModel model, SlipSurface surface, SliceSet set, AnalysisCase analysisCase)
    {
        if (model == null || set == null || !set.IsValid || !Dairesel(surface)) return double.NaN;
        var r = Tbdy2018Solver.Solve(model, surface, set, analysisCase, CohezyonTerimi.KlasikBishop);
        return r.IsValid ? r.FactorOfSafety : double.NaN;
    }

    /// <summary>Seçilen kohezyon terimi ile yüzey türü uyuşmuyorsa uyarı; aksi halde boş.</summary>
    public static string Uyari(SliceSet set, SlipSurface surface, CohezyonTerimi terim)
    {
        if (terim == CohezyonTerimi.KlasikBishop && !Dairesel(surface))
            return Diagnostics.Pick("Klasik Bishop kohezyon terimi yalnız dairesel yüzeyler için tanımlıdır; bu yüzeyde TBDY 2018 terimi kullanıldı.",
                "The classic Bishop cohesion term is defined for circular surfaces only; the TBDY 2018 term was used for this surface.");
        if (terim == CohezyonTerimi.KlasikBishop)
            return Diagnostics.Pick("Kohezyon terimi klasik Bishop biçimindedir; TBDY 2018 biçimine göre farklı sonuç verebilir.",
                "The cohesion term uses the classic Bishop form; it may differ from the TBDY 2018 form.");
        return string.Empty;
    }
}
