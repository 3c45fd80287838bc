using rc = ZeminIyilestirme.Properties.Resources;

namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>SPT eğrisi adları ve zemin sınıfından eğri seçimi.</summary>
public static class SptEgrisiAdlari
{
    /// <summary>Eğrinin görünen adı.</summary>
    public static string Ad(this SptEgrisi e) => e switch
    {
        SptEgrisi.Kumlu => ZiDil.C(rc.SptKumlu),
        SptEgrisi.Siltli => ZiDil.C(rc.SptSiltli),
        SptEgrisi.Killi => ZiDil.C(rc.SptKilli),
        SptEgrisi.Cakilli => ZiDil.C(rc.SptCakilli),
        _ => e.ToString()
    };

    /// <summary>Zemin sınıfına göre SPT eğrisi seçimi. Dolgu → Siltli, kaya → Cakilli, diğerleri → Kumlu.</summary>
    public static SptEgrisi Egri(this ZeminSinifi s) => s switch
    {
        ZeminSinifi.Kum => SptEgrisi.Kumlu,
        ZeminSinifi.Silt => SptEgrisi.Siltli,
        ZeminSinifi.Kil => SptEgrisi.Killi,
        ZeminSinifi.Cakil => SptEgrisi.Cakilli,
        ZeminSinifi.Dolgu => SptEgrisi.Siltli,
        ZeminSinifi.Kaya => SptEgrisi.Cakilli,
        _ => SptEgrisi.Kumlu
    };
}

/// <summary>
/// <para><b>Bustamante SPT tablosu.</b></para>
/// <para><b>Ne işe yarar:</b> SPT değerinden <b>çeper sürtünmesi</b> (τ·N) ve <b>uç direnci</b> (pl·N·κ) hesaplar;
/// katsayılar <see cref="SptEgrisi"/> eğrisine (kum/silt/kil/çakıl) göre seçilir. SPT değeri üst sınırla kırpılır.</para>
/// </summary>
public sealed class BustamanteSptTablosu
{
    /// <summary>Hesapta kullanılan SPT üst sınırı (bu değerin üstü bununla kırpılır).</summary>
    public double SptUstSiniri { get; set; } = 80;

    /// <summary>τ çarpanı (kumlu zemin). τ × SPT = çeper sürtünmesi.</summary>
    public double TauKumlu { get; set; } = 0.00375;
    /// <summary>
    /// Same role as TauKumlu, for the silty, clayey and gravelly curves.
    /// </summary>
    public double TauSiltli { get; set; } = 0.00275;
    public double TauKilli { get; set; } = 0.001875;
    public double TauCakilli { get; set; } = 0.005;

    /// <summary>Uç direnci çarpanı (kumlu zemin). pl × SPT = uç direnci.</summary>
    public double PlKumlu { get; set; } = 0.05625;
    /// <summary>
    /// Same role as PlKumlu, for the silty, clayey and gravelly curves.
    /// </summary>
    public double PlSiltli { get; set; } = 0.04375;
    public double PlKilli { get; set; } = 0.021875;
    public double PlCakilli { get; set; } = 0.1125;
    /// <summary>Uç katsayısı κ; uç direncine çarpan olarak uygulanır (negatifse 0 alınır).</summary>
    public double UcKatsayisi { get; set; } = 1.0;

    /// <summary>Spt değerini sınırla ve bunun üstüyle kırpılıp kırpılmadığını da döndür.</summary>
    public (double Spt, bool Kirpildi) HesapSpt(double spt)
    {
        var s = Math.Max(0, spt);
        // A negative SPT becomes 0 without setting Kirpildi; only values above the limit count as
        // clipped.
        return s > SptUstSiniri ? (SptUstSiniri, true) : (s, false);
    }

    /// <summary>
    /// Çeper sürtünmesi (kPa) ve hesap açıklaması (SPT kırpma bilgisiyle birlikte).
    /// </summary>
    public (double IsletmeKpa, string Tebligat) CeperKpa(SptEgrisi egri, double spt)
    {
        var (s, k) = HesapSpt(spt);
        // Unlisted curves fall back to the sand coefficient.
        var tau = egri switch { SptEgrisi.Kumlu => TauKumlu, SptEgrisi.Siltli => TauSiltli, SptEgrisi.Killi => TauKilli, SptEgrisi.Cakilli => TauCakilli, _ => TauKumlu };
        var ham = tau * s;
        var tebligat = $"τ={tau.ToString(R.S2)}×{s.ToString(R.S)}={ham.ToString(R.S0)} (τ: SPT eğrisi = {SptEgrisiAdlari.Ad(egri)}";
        if(k) tebligat += ZiDil.K(R.TbSptKirp, spt, SptUstSiniri);
        // τ × SPT is in units of 1000 kPa, hence the ×1000, while the text shows the raw product.
        // Example: Kumlu, SPT 20 gives 0.075, returned as 75 kPa. The clipping note quotes the
        // unclipped input.
        return (ham * 1000, tebligat);
    }

    public (double IsletmeKpa, string Tebligat) UcKpa(SptEgrisi egri, double spt)
    {
        var (s, k) = HesapSpt(spt);
        // Uç direnci = pl·SPT·κ
        var pl = egri switch { SptEgrisi.Kumlu => PlKumlu, SptEgrisi.Siltli => PlSiltli, SptEgrisi.Killi => PlKilli, SptEgrisi.Cakilli => PlCakilli, _ => PlKumlu };
        // A negative κ is taken as 0, so end bearing is never negative. Example: Cakilli, SPT 100
        // is clipped to 80, giving 0.1125×80 = 9, returned as 9000 kPa.
        var ham = pl * s * Math.Max(0, UcKatsayisi);
        var tebligat = $"pl={pl.ToString(R.S2)}×{s.ToString(R.S)}={(pl * s).ToString(R.S0)} (pl: SPT eğrisi = {SptEgrisiAdlari.Ad(egri)}";
        // The κ step is reported only when κ differs from 1 by more than 1e-9; otherwise pl·SPT
        // already equals the result.
        if(Math.Abs(UcKatsayisi - 1.0) > 1e-9) tebligat += $", Scale(AΩ)={UcKatsayisi.ToString(R.S0)}→{ham.ToString(R.S0)}";
        if(k) tebligat += ZiDil.K(R.TbSptKirp, spt, SptUstSiniri);
        return (ham * 1000, tebligat);
    }

    /// <summary>
    /// All properties are doubles, so a member-wise copy is fully independent.
    /// </summary>
    public BustamanteSptTablosu Kopyala() => (BustamanteSptTablosu)MemberwiseClone();
}
