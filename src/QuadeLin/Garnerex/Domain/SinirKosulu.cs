using System.Text.Json.Serialization;

namespace QuadeLin.Garnerex.Domain;

/// <summary>
/// Bir bölge kenarına uygulanan sınır koşulu. <c>Aciklama</c> hangi tarafa uygulandığını taşır.
/// </summary>
public sealed class SinirKosulu
{
    /// <summary>
    /// Used whenever YuzeyEmmeSiniriM is null, NaN, zero or positive.
    /// </summary>
    public const double VarsayilanYuzeyEmmeSiniriM = -1000d;

    public int BolgeIndeksi { get; set; }
    public int KenarIndeksi { get; set; }
    /// <summary>
    /// Only SabitYuk conditions can be matched by a water-level program.
    /// </summary>
    public SinirTuru Tur { get; set; } = SinirTuru.SabitYuk;
    /// <summary>
    /// Constant rate, used only while YagisSerisi is null.
    /// </summary>
    public double Deger { get; set; }
    /// <summary>
    /// SuSeviyesiProgrami.Uyar identifies its conditions by this text, so editing it breaks that
    /// match.
    /// </summary>
    public string Aciklama { get; set; } = string.Empty;

    /// <summary>Varsayılan false (normal davranış).</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool GollenmeKapali { get; set; }

    /// <summary>Zamanla değişen yağış serisi (bkz. <see cref="YagisSerisiHesap.Deger"/>); null ise <c>Deger</c> sabit kullanılır.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<YagisNoktasi>? YagisSerisi { get; set; }

    /// <summary>Buharlaşma oranı; null ise 0 kullanılır.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? EvaporasyonMs { get; set; }

    /// <summary>Yüzey emme sınırı (m); null, NaN veya negatif değilse <see cref="VarsayilanYuzeyEmmeSiniriM"/> kullanılır.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? YuzeyEmmeSiniriM { get; set; }

    /// <summary>Varsayılan -1000.</summary>
    [JsonIgnore]
    public double EtkinYuzeyEmmeSiniriM => YuzeyEmmeSiniriM is { } e && e < 0 && !double.IsNaN(e) ? e : VarsayilanYuzeyEmmeSiniriM;

    /// <summary>Varsayılan 0; yalnız pozitif değerler kullanılır.</summary>
    [JsonIgnore]
    public double EtkinEvaporasyonMs => EvaporasyonMs is { } e && e > 0 && !double.IsNaN(e) ? e : 0.0;
}

/// <summary>Zamanla değişen, lineer enterpole edilen yağış noktası.</summary>
public sealed class YagisNoktasi
{
    public double ZamanGun { get; set; }
    public double QMs { get; set; }
}
