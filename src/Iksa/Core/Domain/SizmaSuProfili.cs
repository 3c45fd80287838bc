using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace Iksa.Core.Domain;

/// <summary>
/// Bloğa özel sızma suyu profili; her hesap aşaması için arka ve ön cephe piezometre listelerini tutar.
/// </summary>
public sealed class SizmaSuProfili
{
    /// <summary>true ise blok bu profili kullanır.</summary>
    public bool Kullan { get; set; }
    /// <summary>Profilin damgası; bilinmiyorsa boş bırakılır.</summary>
    public string Damga { get; set; } = "";
    /// <summary>Profilin kaynağını belirten metin (izlenebilirlik için).</summary>
    public string Kaynak { get; set; } = "";
    /// <summary>
    /// Derived and not serialized. It is true only when some stage has at least two back-side Z
    /// points. Empty Asamalar, single-point profiles, the front-side arrays and Kullan do not make
    /// it true. Because only ArkaZ is checked, a matching ArkaU length is not verified here.
    /// </summary>
    [JsonIgnore]
    public bool Var => Asamalar.Any(a => a.ArkaZ.Length > 1);
    /// <summary>Profilin aktarım zaman damgası.</summary>
    public DateTime AktarimZamani { get; set; }
    /// <summary>Aşama bazında sızma suyu profilleri.</summary>
    public List<SizmaSuAsamasi> Asamalar { get; set; } = new();
    /// <summary>Aktarımda gelen sızma raporu özeti; yoksa null.</summary>
    public QuadeLin.Ortak.SizmaRaporOzeti? Rapor { get; set; }
}

/// <summary>
/// Tek bir hesap aşamasına ait piezometre profili: düşey mesafe (m) ve o derinlikteki
/// piezometrik yükseklik (m) listeleri. Z/U boyları eşit olmalı.
/// </summary>
public sealed class SizmaSuAsamasi
{
    /// <summary>Aşama adı etiketi.</summary>
    public string Ad { get; set; } = "";
    /// <summary>Kazı derinliği (m).</summary>
    public double KaziDerinligiM { get; set; }
    /// <summary>Arka cephedeki düşey mesafe listesi (m).</summary>
    public double[] ArkaZ { get; set; } = Array.Empty<double>();
    /// <summary>Arka cephedeki piezometrik yükseklik listesi (m). Z ile eş uzunlukta olmalı.</summary>
    public double[] ArkaU { get; set; } = Array.Empty<double>();
    /// <summary>Ön cephedeki düşey mesafe listesi (m).</summary>
    public double[] OnZ { get; set; } = Array.Empty<double>();
    /// <summary>Ön cephedeki piezometrik yükseklik listesi (m). Z ile eş uzunlukta olmalı.</summary>
    public double[] OnU { get; set; } = Array.Empty<double>();
}
